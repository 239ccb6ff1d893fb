/*
 * Shows a dialog for picking a remote file whose name matches a set of extensions. Init opens the
 * folder that holds the initial path. Each folder opening clears the list and starts a
 * FolderRequest, which lists the parent, the subfolders and the matching files on a thread-pool
 * thread and hands each item back through the UI marshalling helper. Only the newest request may
 * add rows. Selecting a file enables OK and records its path, and double-clicking a file confirms
 * the dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;
using garvito.ngp.BusinessLayer;
using System.Threading;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls
{
    public class FileBrowser : Dialog
    {
        private const string BACKWARD_ITEM_TEXT = "..";

        public string FileName { get; private set; }

        private ScrollPanel _panel = new ScrollPanel();
        private ItemList _fileList = new ItemList(false) { Image = "Button.ItemsBackgroundLight" };
        private Images.WidgetResourceImage _folderImage = new Images.WidgetResourceImage("FileBrowser.Folder");
        private Images.WidgetResourceImage _fileImage = new Images.WidgetResourceImage("FileBrowser.File");

        /// <summary>
        /// Built once from the extensions and shared by every FolderRequest this dialog creates.
        /// </summary>
        private Regex _fileFilter;
        /// <summary>
        /// The request whose results are being shown, or null after cancellation.
        /// </summary>
        private FolderRequest _request;

        public FileBrowser(IEnumerable<string> extensions)
        {
            _fileFilter = new Regex(FileFilterHelper.FileBrowserFilterExpression(extensions));
        }

        protected override void Create()
        {
            base.Create();

            _panel.Content = _fileList;
            Table.Add(_panel, 0, 0, 2, 1);
            BackgroundImage = _fileList.BackgroundImage;
            _fileList.ItemDoubleClick += onItemDoubleClick;
            _fileList.SelectionChanged += onSelectionChanged;
            OkButton.IsEnabled = false;
        }

        public void Init(RemoteFolder fs, string initPath)
        {
            RemoteFile lastPlayedFile = fs.GetFileBy(initPath);
            // An unknown path gives a null folder, so the browser falls back to the root passed in
            // as fs.
            RemoteFolder folder = lastPlayedFile != null ? lastPlayedFile.GetParent() : null;

            openFolder(folder ?? fs);
        }

        private void openFolder(RemoteFolder folder)
        {
            if (folder != null)
            {
                cancelRequest();
                // The identity check drops callbacks from a cancelled request that were already
                // queued for the UI before a newer folder was opened. The parent entry is shown as
                // ".." with the folder icon.
                _request = new FolderRequest(folder, _fileFilter, (request, item, isParent) =>
                {
                    if (request == _request)
                    {
                        _fileList.Add(isParent ? BACKWARD_ITEM_TEXT : item.GetName(), item).Panel.SetIconDirect(item is RemoteFile ? _fileImage : _folderImage, Alignment.LEFT);
                    }
                });
                // Clearing before Browse queues the work keeps the old rows from mixing with the
                // new request's rows.
                _fileList.Clear();
                _request.Browse();
            }
        }

        private void cancelRequest()
        {
            if (_request != null)
            {
                _request.Cancel();
                _request = null;
            }
        }

        protected override void OnResult(bool ok)
        {
            base.OnResult(ok);
            // Stops any running enumeration whether the dialog was confirmed or dismissed.
            cancelRequest();
        }

        private void onItemDoubleClick(object sender, EventArgs e)
        {
            ListItem item = sender as ListItem;
            var folder = item.Data as RemoteFolder;

            if (item.Data is RemoteFile)
            {
                OnResult(true);
            }
            else
            {
                // For data that is not a RemoteFolder, folder is null and openFolder does nothing.
                openFolder(folder);
            }
        }

        private void onSelectionChanged(object sender, EventArgs e)
        {
            var file = _fileList.SelectedData as RemoteFile;
            if (file != null)
            {
                // For example "dir/song.mp3" becomes "dir\song.mp3". Selecting a folder leaves the
                // previous FileName in place but disables OK.
                FileName = file.Path.Replace("/", "\\");
            }
            OkButton.IsEnabled = file != null;
        }

        private class FolderRequest
        {
            private RemoteFolder _folder;
            private Action<FolderRequest, RemoteFileSystemObject, bool> _onFileFound;
            private Regex _fileFilter;
            /// <summary>
            /// Cancel clears this flag. The loops test it only between items, so an item already
            /// passed to report can still arrive, which is why the dialog's callback compares
            /// requests.
            /// </summary>
            private bool _working = true;

            public FolderRequest(RemoteFolder folder, Regex fileFilter, Action<FolderRequest, RemoteFileSystemObject, bool> onFileFound)
            {
                _folder = folder;
                _onFileFound = onFileFound;
                _fileFilter = fileFilter;
            }

            public void Cancel()
            {
                _working = false;
            }

            public void Browse()
            {
                ThreadPool.QueueUserWorkItem(browse);
            }

            private void browse(object o)
            {
                try
                {
                    // Items are reported in order: the parent (if any), then every subfolder, then
                    // only files whose Name matches the filter. Any exception ends the listing
                    // silently, leaving whatever rows were already added.
                    if (_working && _folder.IsAlive())
                    {
                        RemoteFolder parentFolder = _folder.GetParent();
                        if (parentFolder != null)
                        {
                            report(parentFolder, true);
                        }

                        foreach (var folder in _folder.Folders)
                        {
                            if (!_working)
                            {
                                return;
                            }

                            report(folder, false);
                        }

                        foreach (var file in _folder.Files.Where(f => _fileFilter.IsMatch(f.Name)))
                        {
                            if (!_working)
                            {
                                return;
                            }

                            report(file, false);
                        }
                    }
                }
                catch (Exception)
                {
                }
            }

            private void report(RemoteFileSystemObject item, bool parent)
            {
                // The callback touches the item list, so it runs on the UI thread rather than the
                // pool thread.
                CallHelper.AsyncMarshalToUiIfRequired(() =>
                {
                    _onFileFound(this, item, parent);
                });
            }
        }
    }
}
