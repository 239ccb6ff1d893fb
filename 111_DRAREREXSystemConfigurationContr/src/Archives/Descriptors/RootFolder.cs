/*
 * Wraps a folder FileInfo as a descriptor and caches its SpaceInfo. Setting SpaceInfo writes the
 * new value through to the folder and then raises a change notification.
 */
using Norvivio.Bl.Config;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

using FileInfo = Norvivio.Bl.Config.FileInfo;

namespace DRAREREX.System.Configuration.Controllers.Archives.Descriptors
{
    public class RootFolder : BaseObjectDescriptor, IRootFolder
    {
        private SpaceInfo _spaceInfo;

        public RootFolder(FileInfo folder) : base(false, folder)
        {
            Folder = folder;
            _spaceInfo = folder.SpaceInfo;
        }

        public FileInfo Folder { get; }

        public SpaceInfo SpaceInfo
        {
            get => _spaceInfo;
            set
            {
                // The folder is written first, so Folder.SpaceInfo already holds the new value
                // when SetAndRaise runs.
                Folder.SpaceInfo = value;
                SetAndRaise(ref _spaceInfo, value);
            }
        }
    }
}
