/*
 * Drop-down picker whose content depends on the kind of data source it is given. A
 * free-root-folders source produces a LocalRootFolderListView, and a remote file system produces
 * an SmbShareEditor. DataSource records which kind was given. For a local source, it also holds
 * the source's Connect handle until that handle is replaced, cleared or disposed.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Norvivio.Bl.Config;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;

namespace DRAREREX.Framework.UI.WinFormControls.Pickers
{
    public class RootFolderPicker : PickerBase<FileInfo, BaseDropDownPickerView>
    {
        #region ctor

        public RootFolderPicker()
        {
            Appearance = PickerAppearance.DropDownButton;
        }

        #endregion

        #region Properties

        public object DataSource
        {
            set
            {
                // The local type is tested first, so a value that implements both interfaces is
                // treated as local.
                var localRootFolders = value as IFreeRootFoldersDataSource;
                if(localRootFolders != null)
                {
                    _folderType = RootFolderType.Local;
                    _localRootFolders = localRootFolders;
                    // Any earlier connection is released before the new source is connected.
                    _cleanup?.Dispose();
                    _cleanup = _localRootFolders.Connect();
                    return;
                }
                var smbShare = value as INodeRemoteFileSystem;
                if (smbShare != null)
                {
                    _folderType = RootFolderType.SmbShare;
                    _fileSystem = smbShare;
                    return;
                }
                // Any other value, including null, clears both sources and the connection.
                _localRootFolders = null;
                _fileSystem = null;
                _cleanup?.Dispose();
                _cleanup = null;
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// A new view is built each time this method is called. It returns null when the recorded
        /// type matches neither case.
        /// </summary>
        protected override BaseDropDownPickerView CreateDropDownControl()
        {
            BaseDropDownPickerView res = null;
            switch (_folderType)
            {
                case RootFolderType.Local:
                    _localFoldersView = new LocalRootFolderListView {LocalRootFolders = _localRootFolders};
                    res = _localFoldersView;
                    break;
                case RootFolderType.SmbShare:
                    res = new SmbShareEditor {FileSystem = _fileSystem};
                    break;
                default:
                    break;
            }
            return res;
        }

        protected override void Dispose(bool disposing)
        {
            // The connection is released before base disposal, whatever the disposing flag is.
            _cleanup?.Dispose();
            base.Dispose(disposing);
        }
        #endregion

        #region Members

        private RootFolderType _folderType;
        private INodeRemoteFileSystem _fileSystem;
        private IFreeRootFoldersDataSource _localRootFolders;
        private LocalRootFolderListView _localFoldersView;
        private IDisposable _cleanup;
        #endregion
    }
}
