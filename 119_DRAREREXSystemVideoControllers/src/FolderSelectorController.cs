/*
 * Keeps a folder selector view's item list in step with the business layer's folder cache, and
 * re-raises the view's selection and drop-down visibility changes as its own events. Start
 * subscribes to the view and builds a DynamicData pipeline that maps each folder to a tree item,
 * sorts the items by text and applies add, update and remove changes to View.Items on the main
 * thread. Stop unhooks the view and disposes the pipeline. After each batch of changes the
 * previous selection is restored, falling back to an item of the same domain and then to the main
 * domain's item. StorageChangeResumed switches the selection to a folder from another domain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using DynamicData;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.Folder;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Controllers;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controls.FolderSelector;

namespace DRAREREX.System.Video.Controllers
{
  public class FolderSelectorController : IDropDownPanelController
  {
    #region Fields

    private bool _isStarted;
    private readonly IBusinessLayerProvider _businessLayerProvider;
    private CompositeDisposable _cleanup;
    /// <summary>
    /// Read once in the constructor and readonly, so a permission change only affects controllers
    /// created afterwards; it decides whether tree items get nested child folders.
    /// </summary>
    private readonly bool _allowGroups;

    #endregion

    #region Ctor

    public FolderSelectorController(IFolderSelectorView selectorView, IBusinessLayerProvider businessLayerProvider)
    {
      View = Guard.ArgumentNotNull(selectorView, "selectorView");

      _businessLayerProvider = businessLayerProvider;
      _allowGroups = SecurityPermissionChecker.CheckFeatureAccessForMainDomain(Norvivio.Bl.Security.EFeatureAccess.GroupsAssignToUsers);
    }

    #endregion

    #region BusinessLayer Properties

    public IFolder SelectedFolder
    {
      get { return View.SelectedFolder; }
    }

    #endregion

    #region IDropDownPanelController Members

    public IFolderSelectorView View { get; }

    #endregion

    #region Events

    public event EventHandler SelectedFolderChanged;
    public event DataEventHandler<bool> DropDownPanelVisibleChanged;
    #endregion

    #region Public

    public void Start()
    {
      // A second Start is a no-op; any leftover disposables are disposed before a new container is
      // made, so repeated Start/Stop cycles do not stack pipelines.
      if (_isStarted)
      {
        return;
      }

      _cleanup?.Dispose();
      _cleanup = new CompositeDisposable();

      View.SelectedFolderChanged += view_SelectedFolderChanged;

      bindFolders(_businessLayerProvider.Folders);

      View.DropDownVisibleChanged += folderSelector_DropDownVisibleChanged;
      _isStarted = true;
    }

    public void Stop()
    {
      if (!_isStarted)
      {
        return;
      }

      View.SelectedFolderChanged -= view_SelectedFolderChanged;
      View.DropDownVisibleChanged -= folderSelector_DropDownVisibleChanged;

      _cleanup.Dispose();
      _isStarted = false;
    }

    private void view_SelectedFolderChanged(object sender, EventArgs e)
    {
      CallHelper.Call(this, SelectedFolderChanged);
    }

    private void folderSelector_DropDownVisibleChanged(object sender, EventArgs e)
    {
      onDropDownPanelVisibleChanged(View.IsFolderSelectorDroppedDown);
    }

    private void onDropDownPanelVisibleChanged(bool isVisible)
    {
      DropDownPanelVisibleChanged.Call(this, isVisible);
    }

    #endregion

    public void StorageChangeResumed(IFolder selectedFolder)
    {
      // A null folder, or one in the same domain as the current selection, is ignored. For
      // example, with a folder of domain A selected, passing another folder of domain A leaves the
      // selection unchanged.
      if (selectedFolder == null || selectedFolder.Domain == SelectedFolder?.Domain)
      {
        return;
      }
      selectFolder(selectedFolder);
    }

    private void bindFolders(IObservableCache<IFolder, string> rootFolders)
    {
      // The first stage builds one TreeItemDescription per folder, keyed by the folder key, and
      // DisposeMany disposes items that are removed or replaced. AsObservableCache materialises
      // the result so the sorting stage can connect to it, and adding it to _cleanup lets Stop
      // dispose it.
      var obsCache = rootFolders
        .Connect()
        .Transform<TreeItemDescription, IFolder, string>(getTreeNodeFor)
        .DisposeMany()
        .AsObservableCache();
      _cleanup.Add(obsCache);

      _cleanup.Add(
                   obsCache
                     .Connect()
                     .Sort(Comparer<TreeItemDescription>.Create((x, y) => x.Text.CompareTo(y.Text)), SortOptimisations.None, 100)
                     .ObserveOnMain()
                     .Subscribe(changes =>
                     {
                       // The current selection is remembered and the view handler detached while
                       // Items is edited, so the individual inserts and removals do not each raise
                       // SelectedFolderChanged; finally reattaches it even if an edit throws.
                       var previousSelectedFolder = View.SelectedFolder;
                       View.SelectedFolderChanged -= view_SelectedFolderChanged;

                       try
                       {
                         foreach (var change in changes)
                         {
                           switch (change.Reason)
                           {
                             case ChangeReason.Add:
                               // The indexes come from the sorted change set, so they match
                               // positions in View.Items only as long as nothing else edits that
                               // list.
                               View.Items.Insert(change.CurrentIndex, change.Current);
                               break;

                             case ChangeReason.Update:
                               // An update is applied as a removal at the old index and an
                               // insertion at the new one, which also covers a renamed folder
                               // moving to a new sorted position.
                               View.Items.RemoveAt(change.PreviousIndex);
                               View.Items.Insert(change.CurrentIndex, change.Current);
                               break;

                             case ChangeReason.Remove:
                               View.Items.RemoveAt(change.CurrentIndex);
                               break;
                           }
                         }
                       }
                       finally
                       {
                         View.SelectedFolderChanged += view_SelectedFolderChanged;
                       }

                       // After the batch, SelectedFolderChanged is raised once if nothing was
                       // selected before or the selection differs. For example, if the previously
                       // selected folder was removed, selectFolder falls back to the main domain's
                       // item and the event fires.
                       selectFolder(previousSelectedFolder);
                       if (previousSelectedFolder == null || previousSelectedFolder != View.SelectedFolder)
                       {
                         CallHelper.Call(this, SelectedFolderChanged);
                       }
                     }));
    }

    private TreeItemDescription getTreeNodeFor(IFolder folder, string key)
    {
      // Recurses through all descendants when groups are allowed; otherwise each node holds only
      // its own folder, with no children.
      var node = new TreeItemDescription(folder.Name, folder);
      if (_allowGroups)
      {
        folder.Folders.ForEach(childFolder => node.Items.Add(getTreeNodeFor(childFolder, childFolder.Key)));
      }

      return node;
    }

    private void selectFolder(IFolder selectedFolder)
    {
      // Lookup order: an exact Data match among AllItems(), then an entry of View.Items whose
      // folder has the same domain, then the main root's domain. selectedItem may still be null
      // when it reaches SelectItem.
      var selectedItem = selectedFolder != null
                   ? View.Items.AllItems().FirstOrDefault(item => item.Data.Equals(selectedFolder)) ?? View.Items.FirstOrDefault(item => item.Data.As<IFolder>().Domain == selectedFolder.Domain)
                   : null;
      if (selectedItem == null)
      {
        var mainDomainName = _businessLayerProvider.RootCollection.MainRoot.DomainName;
        selectedItem = View.Items.FirstOrDefault(item => item.Data.As<IFolder>().Domain == mainDomainName);
      }

      View.SelectItem(selectedItem);
    }
  }
}
