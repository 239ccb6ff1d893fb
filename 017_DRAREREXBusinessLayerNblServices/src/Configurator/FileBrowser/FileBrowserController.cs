/*
 * Drives a file-browser view against a remote node file system. RunAsync resolves the starting
 * folder and preselected item from the current value, builds the filter list and shows the folder
 * contents. Only after that does it subscribe to the navigation and filter events. Folder listings
 * use the current verify expression for files, with a ".." entry when the navigation strategy
 * reports a parent. GetSelectedFileAsync and GetSelectedFolderAsync turn the typed selection text
 * into a FileInfo, retrying with a default extension and, if the view allows it, building a
 * new-item template. CurrentFolder, _verifyExpression and the SmbShare credentials are shared by
 * every listing and lookup.
 */
using Norvivio.Bl.Config;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.FileBrowser;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Google.Protobuf.Collections;
using System.Threading.Tasks;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.FileBrowser
{
    /// <summary>
    /// Провайдер браузера файлов.
    /// </summary>
    public class FileBrowserController
    {
        /// <summary>
        /// Порядок описания и фильтрации должен совпадать
        /// </summary>
        private const char SPLIT_SYMBOL = '|';

        private static readonly ILogger Log = Framework.BaseUtils.Logging.Log.WithContext<FileBrowserController>();
        

        /// <summary>
        /// Description for the single "all files" entry, which the short constructor pairs with the
        /// "^.*$" expression.
        /// </summary>
        private static readonly string _allFilesFilterDescription =
            FileFilterHelper.GetFilterDescription(new Dictionary<string, string[]> {{StringResources.FilterName_AllFiles, new[] {"*"}}});
                          
        private readonly IFileBrowserView _view;
        /// <summary>
        /// Starts empty, so without a current value setNamePattern finds no extension and does not
        /// pick a filter by it.
        /// </summary>
        private string _itemName = "";
        /// <summary>
        /// Expression passed to ListDirectoryAsync for files; it is set by setNamePattern and
        /// replaced by view_CurrentFilterChanged.
        /// </summary>
        private string _verifyExpression;
        /// <summary>
        /// Starting folder. It is null when the lookup fails or the current file has no ParentPath,
        /// and RunAsync then substitutes an empty FileInfo.
        /// </summary>
        private Norvivio.Bl.Config.FileInfo _rootFolder;
        private readonly INodeRemoteFileSystem _fileSystem;
        private readonly object _currentValue;
        private readonly string _filterDescription;
        private readonly string _filterExpression;

        /// <summary>
        /// Конструктор.
        /// Фильтр: всё
        /// </summary>
        /// <param name="view"> Контрол. </param>
        /// <param name="currentValue"> Текущий файл, который нужно показать. Может быть null. </param>
        /// <param name="fileSystem"></param>
        public FileBrowserController(IFileBrowserView view, object currentValue, INodeRemoteFileSystem fileSystem)
            : this(view, currentValue, fileSystem, _allFilesFilterDescription, "^.*$")
        {
        }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="view"> Контрол. </param>
        /// <param name="currentValue"> Текущий файл, который нужно показать. Может быть null. </param>
        /// <param name="fileSystem"></param>
        /// <param name="filterDescription"> Варианты фильтра. </param>
        /// <param name="filterExpression"> Выражения, описывающие фильтры. </param>
        public FileBrowserController(IFileBrowserView view,
                                     object currentValue,
                                     INodeRemoteFileSystem fileSystem,
                                     string filterDescription,
                                     string filterExpression)
        {
            _view = Guard.ArgumentNotNull(view, nameof(view));
            Guard.ArgumentNotNullOrEmpty(filterDescription, nameof(filterDescription));
            Guard.ArgumentNotNullOrEmpty(filterExpression, nameof(filterExpression));

            _fileSystem = fileSystem;
            _currentValue = currentValue;
            _filterDescription = filterDescription;
            _filterExpression = filterExpression;

            // Attached here, while the navigation and filter events are attached only at the end
            // of RunAsync.
            _view.SelectedFileChanged += view_SelectedFileChanged;
            // Default rule accepts only non-null file entries, so selecting a folder leaves the
            // selection text unchanged.
            CanSelect = file => file != null && file.IsFile;
            // The default strategy allows climbing to the root; assign another, such as
            // LimitedNavigationStrategy, before RunAsync to restrict it.
            NavigationStrategy = new UnlimitedNavigationStrategy(_fileSystem);
        }

        public Func<Norvivio.Bl.Config.FileInfo, bool> CanSelect { get; set; }

        public IFileBrowserNavigationStrategy NavigationStrategy { get; set; }

        /// <summary>
        /// Optional credentials; when unset, the user identity and password are passed as null to
        /// every file-system call.
        /// </summary>
        public SmbShare SmbShare { get; set; }

        public async Task RunAsync()
        {
            // The finally block guarantees EndUpdate even if resolving or listing throws.
            _view.BeginUpdate();
            try
            {
                await setItemNameAndRootFolderAsync();
                setNamePattern();
                // Guarantees initializeAndShowContentOf always receives a folder, even when the
                // root lookup failed.
                _rootFolder ??= new Norvivio.Bl.Config.FileInfo();
                await initializeAndShowContentOf(_rootFolder);
                _view.SelectFileBrowserItem(_itemName);
                // Handlers are attached only after the first listing, so no navigation or filter
                // request is handled before CurrentFolder is set.
                _view.BackwardRequested += view_BackwardRequested;
                _view.CurrentFilterChanged += view_CurrentFilterChanged;
                _view.OpenFolderRequested += view_OpenFolderRequested;
            }
            finally
            {
                _view.EndUpdate();
            }
           
        }

        private void view_SelectedFileChanged(object sender, DataEventArgs<Norvivio.Bl.Config.FileInfo> e)
        {
            var file = e.Data;
            if (file == null)
            {
                return;
            }

            // A null CanSelect accepts any file.
            if ((CanSelect == null) || CanSelect(file))
            {
                _view.SelectedFileText = file.Name;
            }
        }

        private async Task setItemNameAndRootFolderAsync()
        {
            try
            {
                Norvivio.Bl.Config.FileInfo currentValueAsFile = null;

                // The current value may be a path string or a FileInfo. Null, empty strings and
                // any other type leave currentValueAsFile null, so the root path "" is opened.
                switch (_currentValue)
                {
                    case string currentValue when currentValue.IsNullOrEmpty():
                        break;

                    case string stringValue:
                        currentValueAsFile = await getFileSafeAsync(stringValue).ConfigureAwait(false);
                        break;

                    case Norvivio.Bl.Config.FileInfo patchFile:
                        currentValueAsFile = patchFile;
                        break;
                }

                if (currentValueAsFile != null)
                {
                    _itemName = currentValueAsFile.Name;
                    // The browser opens in the current file's parent folder, and _itemName is
                    // preselected there.
                    _rootFolder = currentValueAsFile.ParentPath == null
                                          ? null
                                          : await getFileSafeAsync(currentValueAsFile.ParentPath).ConfigureAwait(false);
                }
                else
                {
                    _rootFolder = await getFileSafeAsync(@"").ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so RunAsync continues with whatever was set,
                // falling back to an empty root.
                Log.Error(ex, nameof(setItemNameAndRootFolderAsync));
            }
        }

        private Task<Norvivio.Bl.Config.FileInfo> getFileSafeAsync(string path)
        {
            // Every path lookup in this class goes through here, so the SmbShare credentials are
            // applied the same way each time.
            return _fileSystem.GetFileSafeAsync(path, SmbShare?.UserIdentity, SmbShare?.Password);
        }

        /// <summary>
        /// "Паттерн" имени файла в текстовом формате.
        /// </summary>
        private void setNamePattern()
        {
            // Descriptions and expressions are parallel '|'-separated lists paired by position.
            // For example, descriptions "A|B" with expressions "x|y" give the filters (x, A) and
            // (y, B), keyed by expression.
            var filterDescriptions = _filterDescription.Split(SPLIT_SYMBOL);
            if (filterDescriptions.Length > 1)
            {
                var filterExpressions = _filterExpression.Split(SPLIT_SYMBOL);
                // When the counts differ, no filters are set and _verifyExpression keeps its
                // previous value.
                if (filterDescriptions.Count() == filterExpressions.Count())
                {
                    var filters = new List<KeyValuePair<string, string>>();
                    for (var i = 0; i < filterDescriptions.Count(); i++)
                    {
                        filters.Add(new KeyValuePair<string, string>(filterExpressions[i], filterDescriptions[i]));
                    }
                    _view.FileFilters = filters.ToArray();
                    var currentExtension = Path.GetExtension(_itemName);
                    if (!string.IsNullOrEmpty(currentExtension))
                    {
                        // Matches the extension case-insensitively as a substring. The first filter
                        // is used if no expression contains the extension.
                        var currentFilter = filterExpressions.FirstOrDefault(
                            o => o.ToUpper().Contains(currentExtension.ToUpper())) ?? filterExpressions.First();
                        _verifyExpression = currentFilter;
                        // The view's current filter is the index of the chosen expression within
                        // the split array.
                        _view.CurrentFilter = Array.IndexOf(filterExpressions, currentFilter);
                    }
                    else
                    {
                        // Without an extension the first expression is used, and the view's
                        // CurrentFilter is left untouched.
                        _verifyExpression = filterExpressions.First();
                    }
                }
            }
            else
            {
                // With a single description, the whole expression string is the only filter, even
                // if it contains '|'.
                _view.FileFilters = new[] {new KeyValuePair<string, string>(_filterExpression, _filterDescription)};
                _verifyExpression = _filterExpression;
            }
        }

        public Norvivio.Bl.Config.FileInfo CurrentFolder { get; private set; } = null;

        /// <summary>
        /// The folder selected in the view wins; otherwise the folder being shown is used.
        /// </summary>
        public Norvivio.Bl.Config.FileInfo GetSelectedFolder() => _view.SelectedFolder ?? CurrentFolder;

        /// <summary>
        /// Resolves the typed text using the directory type for any new-item template; a null
        /// result falls back to GetSelectedFolder.
        /// </summary>
        public async Task<Norvivio.Bl.Config.FileInfo> GetSelectedFolderAsync() => 
            await getSelectedFileAsync(EFileType.Ftdirectory)
                  ?? GetSelectedFolder();

        public async Task<Norvivio.Bl.Config.FileInfo> GetSelectedFileAsync() => 
            await getSelectedFileAsync();

        private async Task<Norvivio.Bl.Config.FileInfo> getSelectedFileAsync(
             EFileType fileType = EFileType.Ftfile
        ) {
            // Blank text means nothing is selected and gives null.
            var fileName = _view.SelectedFileText.Trim();
            if (string.IsNullOrEmpty(fileName))
            {
                return null;
            }
            var file = await getFileAsync(fileName);

            // Retries only if the first lookup failed and appending the default extension changed
            // the name. For example, "report" with default "txt" becomes "report.txt", while
            // "report.csv" stays unchanged.
            if (file == null && !DefaultFileExtension.IsNullOrEmpty())
            {
                var temp = appendExtensionIfMissed(fileName, DefaultFileExtension);
                if (temp != fileName)
                {
                    fileName = temp;
                    file = await getFileAsync(fileName);
                }
            }

            // An existing item is returned as it is; a missing one gives null unless the view
            // allows creating new files.
            if (file != null || !_view.CanCreateNewFile)
            {
                return file;
            }

            try
            {
                // Builds a template for a not-yet-existing item in CurrentFolder, using the
                // extended name if the retry changed it.
                file = Norvivio.Bl.Config.FileInfo.CreateFileTemplate(fileName, CurrentFolder.Path, CurrentFolder.IsSmbShare, null, null, fileType);
            }
            catch (Exception ex)
            {
                // Failure is logged, shown in the view and reported as null.
                Log.Error(ex, "Can't create new file.");
                _view.SetErrorMessage(StringResources.FileBrowser_FileCreationError);
                return null;
            }

            return file;
        }

        private async Task<Norvivio.Bl.Config.FileInfo> getFileAsync(string fileName)
        {
            // Names are resolved relative to CurrentFolder and joined according to whether it is
            // an SMB share, so RunAsync must have set CurrentFolder first.
            var fullName = PathUtility.Combine(CurrentFolder.IsSmbShare, CurrentFolder.Path, fileName);
            return await getFileSafeAsync(fullName).ConfigureAwait(false);
        }

        /// <summary>
        /// Extension appended to typed names that have none; null or empty disables the retry.
        /// </summary>
        public string DefaultFileExtension { get; set; } = null;


        private async Task initializeAndShowContentOf(Norvivio.Bl.Config.FileInfo folder)
        {
            Log.Debug($"Show contents of folder '{folder.Name}', path '{folder.Path}'");
            // Set before listing, because getContentOfCurrentFolder reads CurrentFolder.
            CurrentFolder = folder;
            _view.BeginUpdate();
            try
            {
                var fileList = await getContentOfCurrentFolder();
                _view.Reinitialize(fileList);
            }
            finally
            {
                _view.EndUpdate();
            }
        }

        private async Task<List<Norvivio.Bl.Config.FileInfo>> getContentOfCurrentFolder()
        {
            var fileList = new List<Norvivio.Bl.Config.FileInfo>();
            // The ".." entry is added only when the strategy finds a parent. It is marked
            // IsBackward and carries the current folder's path, not the parent's.
            if (await NavigationStrategy.GetParentFolderAsync(CurrentFolder).ConfigureAwait(false) != null)
            {
                var up = new Norvivio.Bl.Config.FileInfo { Name = "..", Path = CurrentFolder.Path, Type = EFileType.Ftdirectory, IsBackward = true };
                fileList.Add(up);
            }
            else
            {
                Log.Debug($"Can't get parent of folder '{CurrentFolder.Name}'");
            }

            // Directories (unfiltered) and files (filtered by _verifyExpression) are listed
            // concurrently and appended into the same list under a lock. After "..", the order
            // between the two kinds is therefore not fixed.
            await Task.WhenAll(
            new[]
            {
                _fileSystem.ListDirectoryAsync(CurrentFolder.Path, SmbShare?.UserIdentity, SmbShare?.Password, EFileType.Ftdirectory, ""),
                _fileSystem.ListDirectoryAsync(CurrentFolder.Path, SmbShare?.UserIdentity, SmbShare?.Password, EFileType.Ftfile, _verifyExpression),
            }
            .Select(listDirectory => listDirectory.ForEachAsync(files => { lock (fileList) { fileList.AddRange(files); } })))
            .ConfigureAwait(false);

            return fileList;
        }

        private static string appendExtensionIfMissed(string currentFile, string defaultFileExtension)
        {
            currentFile = currentFile.Trim();
            // Empty names and names that already have any extension are returned unchanged.
            if (string.IsNullOrEmpty(currentFile) || Path.HasExtension(currentFile))
            {
                return currentFile;
            }

            currentFile = Path.ChangeExtension(currentFile, defaultFileExtension);
            return currentFile;
        }

        private void view_OpenFolderRequested(object sender, DataEventArgs<Norvivio.Bl.Config.FileInfo> e)
        {
            // The listing is started without being awaited, so the handler returns before the new
            // contents are shown.
            initializeAndShowContentOf(e.Data).ConfigureAwait(false);
        }

        private async void view_BackwardRequested(object sender, EventArgs e)
        {
            // At the top, where the strategy returns null, the request is ignored.
            var parent = await NavigationStrategy.GetParentFolderAsync(CurrentFolder);
            if (parent != null)
            {
                initializeAndShowContentOf(parent).ConfigureAwait(false);
            }
        }

        private void view_CurrentFilterChanged(object sender, DataEventArgs<string> e)
        {
            // The event data must be a filter expression, since FileFilters are keyed by
            // expression.
            var filterKey = Guard.ArgumentNotNullOrEmpty(e.Data, "filterKey");
            if (_view.FileFilters == null)
            {
                return;
            }
            // An unknown key is logged and ignored; a known key becomes the file filter and the
            // current folder is listed again.
            if (!_view.FileFilters.ToDictionary(o => o.Key).ContainsKey(filterKey))
            {
                Log.Error("CurrentFilterChanged, current collection not contain requested filter key.");
                return;
            }
            _verifyExpression = filterKey;
            initializeAndShowContentOf(CurrentFolder).ConfigureAwait(false);
        }
    }
}
