/*
 * Coordinates the object tree side panel with the video monitor view, the folder selector and the
 * search fragments controller. AddDependedObjectTreePanel and SearchFragmentsController must be
 * set before Start, which binds the panel to the search camera list and hooks the folder selector,
 * monitoring mode, channel collection, hot key and global mouse events. The tree is rebuilt by
 * refreshObjectTree when the selected folder changes, when any root's ACFA components change
 * (throttled) and when the current root's nodes change; the node subscription is swapped whenever
 * the root changes. Camera check toggles either edit the search camera list or are forwarded to
 * the channel collection as favourite clicks, and Stop undoes what Start hooked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DynamicData;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.Folder;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.Common;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.SideToolbar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.Joystick;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.ObjectTree;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Contracts.Controls.FolderSelector;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Controllers.Archive.SearchFragments;

namespace DRAREREX.System.Video.Controllers
{
  public class ObjectTreePanelController
  {
    #region Static

    private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<ObjectTreePanelController>();

    #endregion

    #region Fields

    private readonly IBusinessLayerProvider _businessLayerProvider;
    private readonly IVideoMonitorView _videoMonitorView;
    private bool _isStarted;
    private bool _isSuspended;
    private FolderSelectorController _folderSelectorController;
    /// <summary>
    /// Root the tree was last initialised for; refreshObjectTree compares against it to detect a
    /// domain change.
    /// </summary>
    private IRootContainer _currentRoot;
    private IObjectTreeSidePanel _objectTreeSidePanel;
    private readonly IItemCheckStrategy _checkStrategy;
    /// <summary>
    /// Holds the subscription to the current root's node changes; assigning a new Disposable
    /// disposes the previous one, so only one root is watched at a time.
    /// </summary>
    private readonly SerialDisposable _nodesChangesSubscription = new SerialDisposable();

    private CompositeDisposable _cleanup;

    #endregion

    #region Ctor

    public ObjectTreePanelController(IBusinessLayerProvider businessLayerProvider, IVideoMonitorView videoMonitorView)
    {
      _businessLayerProvider = Guard.ArgumentNotNull(businessLayerProvider, "businessLayerProvider");
      _videoMonitorView = Guard.ArgumentNotNull(videoMonitorView, "videoMonitorView");

      // Decides whether a camera check change in the panel is cancelled.
      _checkStrategy = new TreeSidePanelItemCheckStrategy(_videoMonitorView);
    }

    #endregion

    #region Public

    public Contracts.Controllers.Archive.ISearchFragmentsController SearchFragmentsController { get; set; }

    public bool IsDeleteLayoutMode
    {
      set
      {
        // Before a panel is attached, the value is dropped rather than stored.
        if (_objectTreeSidePanel != null)
        {
          _objectTreeSidePanel.IsDeleteLayoutMode = value;
        }
      }
    }

    /// <summary>
    /// The panel handlers attached here remain attached across Start and Stop; Stop only undoes
    /// what Start hooked.
    /// </summary>
    public void AddDependedObjectTreePanel(IObjectTreeSidePanel objectTreeSidePanel, FolderSelectorController selectorController)
    {
      _folderSelectorController = selectorController;
      _objectTreeSidePanel = objectTreeSidePanel;
      _objectTreeSidePanel.CameraCheckedChanging += objectTreeSidePanel_CameraCheckedChanging;
      _objectTreeSidePanel.CameraCheckedChanged += objectTreeSidePanel_CameraCheckedChanged;
      _objectTreeSidePanel.ToObjectTreeButton.Click += view_ToObjectTreeButtonClick;
      _objectTreeSidePanel.DeleteLayoutRequested += (s, e) =>
      {
        DeleteLayoutRequested?.Invoke(s, e);
      };
    }

    private void channelCollection_FavoriteButtonClicked(object sender, DataEventArgs<ICameraAdapter> e)
    {
      _objectTreeSidePanel.UpdateCheckedCamera(e.Data);
    }

    private void channelCollection_ChannelVideoSourceChanged(object sender, DataEventArgs<IVideoChannel> e)
    {
      // Acts only in searching mode with a non-empty camera; the camera is added to the search
      // list without duplicates, and the panel's check mark is updated only while the panel is
      // visible.
      if (!_videoMonitorView.MonitoringMode.IsSearching || (e.Data.Camera?.IsEmpty ?? true))
      {
        return;
      }

      if (!SearchFragmentsController.SelectedCameras.Contains(e.Data.Camera))
      {
        SearchFragmentsController.SelectedCameras.Add(e.Data.Camera);
      }

      if (_objectTreeSidePanel.IsVisible)
      {
        _objectTreeSidePanel.UpdateCheckedCamera(e.Data.Camera);
      }
    }

    public void Start()
    {
      Log.Debug("Begin starting");

      // A repeated Start logs an error and returns, whereas Stop without Start is silent.
      if (_isStarted)
      {
        Log.Error("Controller was started earlier");
        return;
      }

      _isStarted = true;

      _cleanup = new CompositeDisposable();
      // Both _objectTreeSidePanel and SearchFragmentsController must be set here; a null either
      // one throws on member access.
      _objectTreeSidePanel.BindSelectedCameras(SearchFragmentsController.SelectedCameras);

      _folderSelectorController.SelectedFolderChanged += folderSelectorController_SelectedFolderChanged;
      _folderSelectorController.Start();

      // The panel's mode is pushed on every BookmarkListVisible emission as well as on
      // MonitoringModeChanged.
      _cleanup.Add(_videoMonitorView.BookmarkListVisible.Subscribe(_ => setMonitoringMode()));
      _videoMonitorView.MonitoringModeChanged += videoMonitorView_MonitoringModeChanged;

      _videoMonitorView.ChannelCollection.FavoriteButtonClicked += channelCollection_FavoriteButtonClicked;
      _videoMonitorView.ChannelCollection.ChannelVideoSourceChanged += channelCollection_ChannelVideoSourceChanged;

      subscribeToGlobalEvents();

      // On disposal this drops the node subscription and forgets the root, so after a restart the
      // first refresh counts as a domain change and subscribes again.
      _cleanup.Add(Disposable.Create(() => { _nodesChangesSubscription.Disposable = null; _currentRoot = null; }));
      // Each root's ACFA component cache is watched; SubscribeMany removes a root's subscription
      // when that root leaves the collection. Throttle waits for a one-second quiet period, so
      // twenty changes within half a second produce a single refresh about a second after the last
      // one.
      _cleanup.Add(
        _businessLayerProvider.RootCollection.Roots
                              .Connect()
                              .SubscribeMany(
                                             r => r.DomainComponentCollections.AcfaComponents
                                                   .Connect()
                                                   .Throttle(TimeSpan.FromSeconds(1))
                                                   .ObserveOnMain()
                                                   .Subscribe(_ => refreshObjectTree()))
                              .Subscribe()
        );

      Log.Debug("End starting");
    }

    public void Stop()
    {
      Log.Debug("Begin stopping.");

      // _cleanup is disposed even if Start never ran; the unhooking below only happens when
      // started.
      _cleanup?.Dispose();

      if (_isStarted)
      {
        unsubscribeFromGlobalEvents();

        _videoMonitorView.ChannelCollection.FavoriteButtonClicked -= channelCollection_FavoriteButtonClicked;
        _videoMonitorView.ChannelCollection.ChannelVideoSourceChanged -= channelCollection_ChannelVideoSourceChanged;

        _folderSelectorController.SelectedFolderChanged -= folderSelectorController_SelectedFolderChanged;
        _folderSelectorController.Stop();

        _videoMonitorView.MonitoringModeChanged -= videoMonitorView_MonitoringModeChanged;

        _isStarted = false;
      }

      Log.Debug("End stopping.");
    }

    public void Suspend()
    {
      if (!_isStarted)
      {
        return;
      }

      // Suspend and Resume only toggle this flag, and Resume only clears it if it was set.
      _isSuspended = true;
    }

    public void Resume()
    {
      if (!_isSuspended)
      {
        return;
      }

      _isSuspended = false;
    }

    public Task RebuildTreeAsync()
    {
      return _objectTreeSidePanel.RebuildTreeAsync();
    }

    #endregion

    #region DataEvents

    public event DataEventHandler<ICameraAdapter> CameraSelected;
    public event DataEventHandler<Guid> DeleteLayoutRequested;

    #endregion

    private void globalEvents_GlobalMouseDown(object sender, GlobalMouseEventArgs e)
    {
      // Only applies when the panel is hosted in a side toolbar and visible; a click outside the
      // panel is passed to the folder selector view's OwnsControl.
      if (_objectTreeSidePanel?.Parent is ISideToolbar && _objectTreeSidePanel.IsVisible)
      {
        if (!e.ControlWithMouse.IsAncestor(_objectTreeSidePanel))
        {
          _folderSelectorController.View.OwnsControl(e.ControlWithMouse);
        }
      }
    }

    private void videoMonitorView_MonitoringModeChanged(object o, EventArgs e)
    {
      setMonitoringMode();
    }

    private void setMonitoringMode()
    {
      _objectTreeSidePanel.SetMonitoringMode(_videoMonitorView.MonitoringMode.ModeType, _videoMonitorView.BookmarkListVisible.Value);
    }

    private void folderSelectorController_SelectedFolderChanged(object sender, EventArgs e)
    {
      refreshObjectTree();
    }

    private void view_ToObjectTreeButtonClick(object sender, EventArgs e)
    {
      var sideToolbar = _objectTreeSidePanel.Parent as ISideToolbar;
      if (sideToolbar == null)
      {
        return;
      }

      if (_objectTreeSidePanel.IsVisible)
      {
        sideToolbar.Hide();
      }
      else
      {
        sideToolbar.ShowPanel(SidePanelsType.ObjectTree);
      }
    }

    private void objectTreeSidePanel_CameraCheckedChanging(object sender, DataEventArgs<(ICameraAdapter, bool, CancelEventArgs)> e)
    {
      // The strategy's result becomes Cancel, so true vetoes the check change before it happens.
      e.Data.Item3.Cancel = _checkStrategy.ProcessCameraCheckedChanging(e.Data.Item1, e.Data.Item2);
    }

    private void objectTreeSidePanel_CameraCheckedChanged(object sender, KeyValueDataEventArgs<ICameraAdapter, bool> e)
    {
      // In search mode or with the bookmark list open, checks edit the search camera list, and the
      // Contains tests keep it free of duplicates and missing removals.
      if (_videoMonitorView.MonitoringMode.ModeType.IsSet(MonitoringModeType.InSearch)
       || _videoMonitorView.BookmarkListVisible.Value)
      {
        if (e.Value)
        {
          if (!SearchFragmentsController.SelectedCameras.Contains(e.Key))
          {
            SearchFragmentsController.SelectedCameras.Add(e.Key);
          }
        }
        if (!e.Value)
        {
          if (SearchFragmentsController.SelectedCameras.Contains(e.Key))
          {
            SearchFragmentsController.SelectedCameras.Remove(e.Key);
          }
        }
      }
      else
      {
        // Otherwise the check is forwarded as a favourite click. The own handler is detached
        // meanwhile so that, if the call raises FavoriteButtonClicked, the change is not pushed
        // back into the panel.
        _videoMonitorView.ChannelCollection.FavoriteButtonClicked -= channelCollection_FavoriteButtonClicked;
        _videoMonitorView.ChannelCollection.CallFavoriteButtonClicked(e.Key);
        _videoMonitorView.ChannelCollection.FavoriteButtonClicked += channelCollection_FavoriteButtonClicked;
      }
    }

    /// <summary>
    /// Being async void, any exception would escape to the synchronisation context, so everything
    /// is caught and logged. With no selected folder nothing happens. A non-null root different
    /// from _currentRoot marks a domain change and drops the old node subscription before
    /// InitTreeAsync, and the new root is subscribed only after the tree is built. If GetRoot
    /// returns null, the previous root is kept and domainChanged stays false.
    /// </summary>
    private async void refreshObjectTree()
    {
      try
      {
        var folder = _folderSelectorController.SelectedFolder;
        if (folder == null)
        {
          return;
        }

        var domain = folder.Domain;
        var currentRoot = _businessLayerProvider.RootCollection.GetRoot(domain);
        var domainChanged = false;
        if (currentRoot != null && currentRoot != _currentRoot)
        {
          _currentRoot = currentRoot;
          domainChanged = true;
          _nodesChangesSubscription.Disposable = null;
        }

        await _objectTreeSidePanel.InitTreeAsync(folder, _videoMonitorView.MonitoringMode.ModeType, _videoMonitorView.BookmarkListVisible.Value, domainChanged);
        if (domainChanged)
        {
          subscribeToComponentsChange();
        }
      }
      catch (Exception ex)
      {
        Log.Error(ex, "");
      }
    }

    private void subscribeToComponentsChange()
    {
      // Every node change set, unthrottled unlike the ACFA watch, is reduced to Unit and triggers
      // a refresh on the main thread.
      _nodesChangesSubscription.Disposable =
        _currentRoot.DomainComponentCollections.Nodes
                    .Preview()
                    .Select(_ => Unit.Default)
                    .ObserveOnMain()
                    .Subscribe(_ => refreshObjectTree());
    }

    #region GlobalEvents

    private void subscribeToGlobalEvents()
    {
      ServiceLocator.GetInstance<IHotKeysInputManager>().CommandExecuteRequest += hotKeys_CommandExecuteRequest;
      ServiceLocator.GetInstance<IGlobalEvents>().GlobalMouseDown += globalEvents_GlobalMouseDown;
    }

    private void unsubscribeFromGlobalEvents()
    {
      // Each service is unhooked only if the locator resolves it.
      var hotKeysInputManager = ServiceLocator.GetInstance<IHotKeysInputManager>();
      if (hotKeysInputManager != null)
      {
        hotKeysInputManager.CommandExecuteRequest -= hotKeys_CommandExecuteRequest;
      }

      var globalEvents = ServiceLocator.GetInstance<IGlobalEvents>();
      if (globalEvents != null)
      {
        globalEvents.GlobalMouseDown -= globalEvents_GlobalMouseDown;
      }
    }

    private void hotKeys_CommandExecuteRequest(object sender, HotKeyCommandEventArgs dataEventArgs)
    {
      // Hot keys are handled only when the form holding the selector's root pane is the active
      // form and the selector is visible, so windows that are not active ignore them.
      if (_folderSelectorController.View.GetRootPane() != null
       && _folderSelectorController.View.GetRootPane().PeerContainer.FindForm() == Form.ActiveForm
       && _folderSelectorController.View.IsVisible)
      {
        if (dataEventArgs.Command is ActivateCamerasPanel)
        {
          processActivateCamerasPanel();
        }
      }
    }

    private void processActivateCamerasPanel()
    {
      // Activating the cameras panel only marks the folder selector as available.
      _folderSelectorController.View.IsFolderSelectorAvailable = true;
    }

    #endregion
  }
}
