/*
 * Lets a view browse a remote folder tree through a flat list of entries, limited to files whose
 * names match a regex filter. The constructor turns the filter descriptions and expressions into
 * the view's filter list and picks the starting regex. It then lists the root folder and only
 * after that subscribes to the view's events. Opening a folder, going back and changing the filter
 * all rebuild the list through initalizeAndShowContentOf, which resets the shared entity list and
 * the current folder. GetSelectedFile resolves the view's selected name against the current folder
 * and may move the current folder deeper. If nothing matches it tries the default extension, then
 * a new file template.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.FileBrowser;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using System.IO;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.Framework.UI.WinFormControls.FileBrowser
{
	public class FileBrowserController : IFileBrowserController
	{
		private const string BACKWARD_ITEM_TEXT = "..";
		/// <summary>
		/// Accepts any name, so with the default single filter every file with a non-empty name is
		/// listed.
		/// </summary>
		internal const string DEFAULT_FILE_FILTER = @"^.*$";//Mono can't match "^." it's incorrect regex. It's 'WORKARROUND'
		private readonly DRAREREX.Framework.UI.Contracts.WinFormsControls.FileBrowser.Older.IFileBrowserView _view;
		private RemoteFolder _currentFolder;
		private readonly IList<FileBrowserEntity> _fileBrowserEntities;
		/// <summary>
		/// Stays null when the descriptions split into several parts but the expression count
		/// differs; addChildFilesFrom then lists no files.
		/// </summary>
		private Regex _verifyExpression;
		private readonly RemoteFolder _rootFolder;
		private readonly IFileBrowserNavigationStrategy _navigationStrategy;

		public FileBrowserController(DRAREREX.Framework.UI.Contracts.WinFormsControls.FileBrowser.Older.IFileBrowserView view, RemoteFolder rootFolder, string fileBrowserItemName, bool canCreateNewFile, IFileBrowserNavigationStrategy navigationStrategy)
			: this(view, rootFolder, fileBrowserItemName, canCreateNewFile, navigationStrategy, StringResources.FileBrowser_DefaultFIleFilterDescription, DEFAULT_FILE_FILTER)
		{
		}

		public FileBrowserController(DRAREREX.Framework.UI.Contracts.WinFormsControls.FileBrowser.Older.IFileBrowserView view, RemoteFolder rootFolder,	string fileBrowserItemName, bool canCreateNewFile, IFileBrowserNavigationStrategy navigationStrategy, 
			string filterDescription, string filterExpression)
		{
			_view = Guard.ArgumentNotNull(view, "view");
			Guard.ArgumentNotNullOrEmpty(filterDescription, "filterDescription");
			Guard.ArgumentNotNullOrEmpty(filterExpression, "filterExpression");
			
			_rootFolder = Guard.ArgumentNotNull(rootFolder, "rootFolder");
			_navigationStrategy = Guard.ArgumentNotNull(navigationStrategy, "NavigationStrategy");
			_fileBrowserEntities = new List<FileBrowserEntity>();

			// Example: "Text|All" with "\.txt$|^.*$" gives two pairs keyed by expression, with the
			// description as value. A single description uses the whole expression, even if it
			// contains '|'.
			var filterDescrs = filterDescription.Split('|');
			if(filterDescrs.Count() > 1)
			{
				var filterExpressions = filterExpression.Split('|');

				if (filterDescrs.Count() == filterExpressions.Count())
				{
					var filtersToSet = new List<KeyValuePair<string, string>>();
					for(int i = 0; i < filterDescrs.Count(); i++)
						filtersToSet.Add(new KeyValuePair<string, string>(filterExpressions[i], filterDescrs[i]));
					view.FileFilters = filtersToSet.ToArray();
					// Устанавливаем текущий фильтр в соответствии с расширением текущего файла
					string currentExtension = Path.GetExtension(fileBrowserItemName);
					if (!string.IsNullOrEmpty(currentExtension))
					{
						// The match is a case-insensitive substring test: for "data.txt", ".TXT"
						// finds "\.txt$". If no expression contains the extension, the first one
						// is used.
						string currentFilter = filterExpressions.FirstOrDefault(o => o.ToUpper().Contains(currentExtension.ToUpper())) ?? filterExpressions.First();
						_verifyExpression = new Regex(currentFilter);
						// The view's current filter is only set here; with no extension it is left
						// as the view has it.
						_view.CurrentFilter = Array.IndexOf(filterExpressions, currentFilter);
					}
					else
						_verifyExpression = new Regex(filterExpressions.First()); // Если текущего файла нет, берем первый фильтр по умолчанию.
				}
			}
			else
			{
				view.FileFilters = new[] { new KeyValuePair<string, string>(filterExpression, filterDescription) };
				_verifyExpression = new Regex(filterExpression);
			}

			// The item is selected after the listing exists, and the handlers are attached after
			// the first listing is built.
			initalizeAndShowContentOf(rootFolder);
			_view.SelectFileBrowserItem(fileBrowserItemName);
			_view.CanCreateNewFile = canCreateNewFile;
			_view.BackwardRequested += view_BackwardRequested;
			_view.CurrentFilterChanged += view_CurrentFilterChanged;
			_view.OpenFolderRequested += view_OpenFolderRequested;
		}

		public RemoteFolder CurrentFolder
		{
			get { return _currentFolder; }
		}

		public RemoteFolder GetSelectedFolder()
		{
			// Falls back to the current folder when the selected name is not a child folder.
			return _currentFolder.GetFolder(_view.SelectedFolder) ?? _currentFolder;
		}

		public RemoteFile GetSelectedFile()
		{
			string selectedFileName = _view.SelectedFile;
            // For a name like "a/x/c.txt", the loop walks every segment but the last, moving
            // _currentFolder into each folder it finds. It drops that leading segment and stops at
            // the first missing or failing one. If "a" exists but "x" does not, the current folder
            // becomes "a" and the name becomes "x/c.txt". The view's listing is not refreshed
            // here.
            if (selectedFileName.Contains(Path.DirectorySeparatorChar))
            {
                var tmpArr = selectedFileName.Split(Path.DirectorySeparatorChar).Where(n => !string.IsNullOrWhiteSpace(n)).ToArray();
                var tmpList = tmpArr.ToList();

                for (int index = 0; index != tmpArr.Count() - 1; index++)
                {
                    RemoteFolder folder = null;
                    try
                    {
                        folder = _currentFolder.GetFolder(tmpArr[index]);
                        if (folder == null)
                            break;
                        else
                            _currentFolder = folder;
                    }
                    catch
                    {
                        break;
                    }
                    tmpList.RemoveAt(0);
                }

                selectedFileName = String.Join(Path.DirectorySeparatorChar.ToString(), tmpList.ToArray());
            }

			RemoteFile selectedFile = _currentFolder.GetFileBy(selectedFileName);

			// Retries with DefaultFileExtension when the name has none. Path.ChangeExtension turns
			// "report" with "txt" into "report.txt".
			if (selectedFile == null)
			{
				selectedFileName = appendExtensionIfMissed(selectedFileName, DefaultFileExtension);
				selectedFile = _currentFolder.GetFileBy(selectedFileName);
			}

			// A template is only made when the view allows new files. An empty name yields null. A
			// failing construction reports an error to the view and returns null.
			if (selectedFile == null && _view.CanCreateNewFile)
			{
				try
				{
					selectedFile = !string.IsNullOrEmpty(selectedFileName)
						               ? new RemoteFileTemplate(selectedFileName, _currentFolder)
						               : null;
				}
				catch (Exception e)
				{							
					Guard.RegisterException(e, "[FileBrowserController]: Can't create new file.");
					_view.SetErrorMessage(StringResources.FileBrowser_FileCreationError);
					return null;
				}
			}
			return selectedFile;
		}
        /// <summary>
        /// Сохраняет расширение по умолчанию
        /// </summary>
		public string DefaultFileExtension { get; set; }

		private void initalizeAndShowContentOf(RemoteFolder folder)
		{
            Log.Debug("[FileBrowserController]: Show contents of folder '{0}'", folder.GetName());
			// Entries are always rebuilt in this order: the backward item, then folders, then
			// matching files.
			_fileBrowserEntities.Clear();
			_currentFolder = folder;

			//If we can not get parent folder for single root folder view than we should not add Backward item for better view
			if (_navigationStrategy.GetParentFolder(_currentFolder) != null)
				addBackwardItem();
			else
				Log.Debug("[FileBrowserController]: Can't get parent of folder '{0}'", folder.GetName());

			addChildFoldersFrom(_currentFolder);
			addChildFilesFrom(_currentFolder);
			_view.Reinitialize(_fileBrowserEntities);
		}

		private void addBackwardItem()
		{
			_fileBrowserEntities.Add(new FileBrowserEntity(BACKWARD_ITEM_TEXT, 0, FileBrowserEntityType.Backward));
		}

		/// <summary>
		/// Returns an empty string when Name throws, so that file is dropped by the name check in
		/// addChildFilesFrom.
		/// </summary>
		public static string getFileName(RemoteFileSystemObject fileSystemObject)
		{
			try
			{
				return fileSystemObject.Name;
			}
            catch (Exception exception)
            {
                Log.Error(exception, "[RemoteFileSystemExtensions]: Swallow Exception from garvito.ngp.BusinessLayer.RemoteFileSystemObject.Name property. Empty value will be used.");
            }
			return String.Empty;
		}
		private void addChildFilesFrom(RemoteFolder folder)
		{
			// No regex means no files are listed, though folders still are.
			if (_verifyExpression == null)
				return;

			if (folder.Files != null)
			{
				// Files are matched by name against the current regex, sorted by name and given
				// their size in kilobytes. ToArray runs the query inside the try, so a failing
				// listing adds no files.
				try
				{
					var filteredEntities = (from @file in folder.GetFiles(true)
					                        let fileName = getFileName(@file)
					                        where !string.IsNullOrEmpty(fileName) && _verifyExpression.IsMatch(fileName)
					                        orderby fileName
					                        select new {@file, fileName}
						                       into a
						                       let filteredFiles = new {a.file, a.fileName}
						                       let fileSizeInKylobyte = filteredFiles.file.GetSizeInKilobytes(false)
						                       select new {filteredFiles, fileSizeInKylobyte}
						                       into a
						                       select new FileBrowserEntity(a.filteredFiles.fileName, a.fileSizeInKylobyte, FileBrowserEntityType.LeafNode)).ToArray
						();

					// Entities are added only after the whole query succeeded.
					foreach (var entity in filteredEntities)
						_fileBrowserEntities.Add(entity);
				}
				catch (Exception ex)
				{
					Guard.RegisterException(ex, String.Format("[FileBrowserController]: Can't get files from folder {0}", folder.GetName()));
				}
			}
		}

		private void addChildFoldersFrom(RemoteFolder parentFolder)
		{
			if (parentFolder.Folders != null)
			{
				try
				{
					// If enumeration fails partway, folders added before the failure stay in the
					// list.
					foreach (var folder in parentFolder.GetFolders(true))
					{
						_fileBrowserEntities.Add(new FileBrowserEntity(folder.GetName(), 0, FileBrowserEntityType.Folder));
					}
				}
				catch (Exception ex)
				{
				    Guard.RegisterException(ex, String.Format("[FileBrowserController]: Can't get child forlders for {0}", 
					                          parentFolder.GetName()));
				}
			}
		}

		private static string appendExtensionIfMissed(string currentFile, string defaultFileExtension)
		{
			// Whitespace is trimmed before the extension check, so " report " becomes "report.txt"
			// rather than keeping the spaces.
			currentFile = currentFile.Trim();
			if (string.IsNullOrEmpty(currentFile) || Path.HasExtension(currentFile))
				return currentFile;

			currentFile = Path.ChangeExtension(currentFile, defaultFileExtension);

			return currentFile;
		}

		private void view_OpenFolderRequested(object sender, DataEventArgs<string> e)
		{
			// The name is looked up only among the current folder's children. An unknown name is
			// reported through LogAndFail and leaves the listing unchanged.
			var requestedFolder = _currentFolder.GetFolderBy(e.Data);
			if (requestedFolder != null)
			{
				initalizeAndShowContentOf(requestedFolder);
			}
			else
			{
				Guard.LogAndFail("[FileBrowserController.OpenFolderRequested] Parent folder not contain requested folder.");
			}
		}

		private void view_BackwardRequested(object sender, EventArgs e)
		{
			// Without a parent nothing happens; this matches the backward item only being listed
			// when a parent exists.
			var parent = _navigationStrategy.GetParentFolder(_currentFolder);
			if (parent != null)
			{
				initalizeAndShowContentOf(parent);
			}
		}

		private void view_CurrentFilterChanged(object sender, DataEventArgs<string> e)
		{
			var newFilterKey = Guard.ArgumentNotNullOrEmpty(e.Data, "filterKey");
			var availableGilters = _view.FileFilters;

			if (availableGilters != null)
			{
				// The key is the regex expression, not its description. Filters with the same
				// expression make ToDictionary throw, because the keys must be unique.
				if (!availableGilters.ToDictionary(o => o.Key, o => o.Value).ContainsKey(newFilterKey))
				{
					Guard.LogAndFail("[FileBrowserController.CurrentFilterChanged] Current collection not contain requested filter key.");
					return;
				}
				// The requested expression replaces the current filter, and the current folder is
				// relisted with it.
				_verifyExpression = new Regex(newFilterKey);

				initalizeAndShowContentOf(CurrentFolder);
			}
		}
	}
}
