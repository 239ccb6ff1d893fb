/*
 * Wires the monitor controller to its channel collection, view, zoom side toolbar and video model,
 * and reacts to camera configuration changes. Each subscribe method calls its base first and then
 * attaches handlers, and its unsubscribe partner calls the base and detaches the same handlers, so
 * the two must be called in pairs against the same View. When camera adapters change, the cameras
 * of affected layout cells are resolved again; the layout is then applied at once, or deferred
 * through _needApplyLayout while search mode is active. CreateControllers and ReleaseControllers
 * own the lifetime of the audio switcher. Stream selection for monitoring channels runs only when
 * the controller is started and visible, not updating and not in immersion.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.ArchiveSearchQueryManager;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.Zoom;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Controls.Monitor;
using DynamicData;

namespace DRAREREX.System.Video.Controllers.Monitor
{
  public partial class MonitorController : LayoutMonitorController, IMonitorController
  {
    /// <summary>
    /// Handles one batch of camera adapter changes keyed by name. Updated adapters go to the search
    /// fragments controller before the layout guard, so they are reassigned even while the layout
    /// is being edited or no layout exists.
    /// </summary>
    private async void onCameraChanged(IChangeSet<ICameraAdapter, string> changes)
    {
      // Read once into a local so that the null check and the calls use the same instance.
      var searchFragmentsController = SearchFragmentsController;
      if (searchFragmentsController != null)
        changes.Where(change => change.Reason == ChangeReason.Update).Select(change => change.Current).ForEach(searchFragmentsController.ReassignCamera);

      // Past this point a current layout is required; in layout editing mode cells are neither
      // resolved again nor reapplied.
      if (!cameraUpdateEnabled())
        return;

      // Both sequences are lazy and are evaluated again on each use below. Names of adapters held
      // in _disconnectedAdapters are dropped from the changed set. For example, if the batch holds
      // cameras A and B and B is disconnected, changed is {A}. Except also removes duplicate
      // names.
      var removed = _disconnectedAdapters.Select(adapter => adapter.Value.Name);
      var changed = changes.Select(ch => ch.Current.Name).Except(removed);

      // A cell counts when its adapter is not empty, or when it has a pending name to resolve that
      // differs from the adapter's current name. The value taken is the pending name, not the
      // adapter's own name.
      IEnumerable<string> assignedCameraNames =
        CurrentLayout.Cells.Where(
          cell => cell.CameraAdapter != null && (!cell.CameraAdapter.IsEmpty || !string.IsNullOrEmpty(cell.CameraAdapterNameForResolve) && cell.CameraAdapter.Name != cell.CameraAdapterNameForResolve))
          .Select(cell => cell.CameraAdapterNameForResolve);
      // Names of the cameras that non-empty channels are actually showing.
      IEnumerable<string> cameraNamesOnMonitor = View.ChannelCollection.Channels.Where(channel => !channel.Camera.IsEmpty).Select(channel => channel.Camera.Name);

      // Cells are resolved again only when a changed camera is assigned to a cell or shown on a
      // channel. Otherwise the method goes straight to the visibility update.
      if (assignedCameraNames.Union(cameraNamesOnMonitor).Any(current => changed.Contains(current)))
      {
        // Read once before the loop, so every cell is handled in the same mode even if the mode
        // changes during the loop.
        bool isSearch = View.MonitoringMode.IsSearching;
        CurrentLayout.Cells.ForEach(cell =>
        {
          // Only cells for which ResolveAndSetCameraAdapter returns true are carried on to the
          // search handling.
          if (cell.ResolveAndSetCameraAdapter(BusinessLayerProvider))
          {
            var resolvedCamera = cell.CameraAdapter;
            if (isSearch)
            {
              // In search mode, a channel that still holds a different adapter instance with the
              // same name is moved onto the newly resolved adapter.
              View.ChannelCollection.Channels
                .Where(channel => channel.IsSearchMode && channel.Camera != resolvedCamera && channel.Camera.Name == resolvedCamera.Name)
                .ForEach(channel =>
                {
                  // The selected query is copied before the channel is reassigned: the key is kept
                  // as is and the query value is cloned. The new adapter therefore gets its own
                  // copy of the search criteria rather than sharing the old instance.
                  resolvedCamera.QueryManager.SelectedQuery = new KeyValuePair<ICameraAdapter, IQuery>(channel.Camera.QueryManager.SelectedQuery.Key, channel.Camera.QueryManager.SelectedQuery.Value.Clone());
                  View.ReassignCameraAdapterToChannel(resolvedCamera, channel, channel.VideoData);
                });
            }
          }
        });
        // Applying the layout during a search is deferred by setting the flag rather than carried
        // out here.
        if (isSearch)
          _needApplyLayout = true;
        else
          ApplyLayout(CurrentLayout);
      }

      // Runs whenever the guard passed, even when no cell was resolved. It covers only channels
      // whose camera name is in the changed set.
      View.UpdateChannelsVisibility(View.ChannelCollection.Channels.Where(c => changed.Contains(c.Camera.Name)));
    }

    /// <summary>
    /// True only when a layout is current and the view is not in layout editing mode.
    /// </summary>
    private bool cameraUpdateEnabled()
      {
      return CurrentLayout != null && !View.MonitoringMode.IsLayoutEditing;
      }

    /// <summary>
    /// Disposes the roots subscription after the base unsubscribes. Setting the field to null makes
    /// a second call a no-op through the null-conditional operator.
    /// </summary>
    protected override void UnsubscribeFromConfigurationManager()
    {
      base.UnsubscribeFromConfigurationManager();

      _rootsSubscription?.Dispose();
      _rootsSubscription = null;
    }

    protected override void CreateControllers()
    {
      base.CreateControllers();

      // The switcher takes the video model, this view's channel collection and this controller.
      // ReleaseControllers disposes it.
      _audioSwitcher = new AudioSwitcher(VideoModel, View.ChannelCollection, this);
      View.AlertPreviewFillerBuilder = new AlertPreviewFillerBuilder(VideoModel);
    }

    protected override void ReleaseControllers()
    {
      base.ReleaseControllers();

      // Relies on CreateControllers having set the switcher. The field is cleared after disposal.
      _audioSwitcher.Dispose();
      _audioSwitcher = null;
    }

    /// <summary>
    /// Each handler attached here has a matching removal in UnsubscribeFromChannelCollection. The
    /// order of removal there differs, which does not matter for delegate removal.
    /// </summary>
    protected override void SubscribeOnChannelCollection()
    {
      base.SubscribeOnChannelCollection();
      IVideoChannelCollection channelCollection = View.ChannelCollection;
      channelCollection.SelectedChannelChanged += channelCollection_SelectedChannelChanged;
      channelCollection.SelectedChannelChanging += channelCollection_SelectedChannelChanging;
      channelCollection.ZoneStatusAppearanceChanged += channelCollection_ZoneStatusAppearanceChanged;
      channelCollection.LiveVideoRequested += view_LiveVideoRequested;
      channelCollection.RollbackVideoRequested += view_RollbackVideoRequested;
      channelCollection.ArchiveVideoRequested += view_ArchiveVideoRequested;
      channelCollection.ArchivePositionChangeRequested += view_ArchivePositionChangeRequested;
      channelCollection.StopArchivePlaybackRequested += view_StopArchivePlaybackRequested;
      channelCollection.ChannelVideoSourceChanged += channelCollection_ChannelSourceChanged;
      channelCollection.VideoFrozenChanged += view_VideoFrozenChanged;
      channelCollection.VmdaSourcesConnectRequested += view_VmdaSourcesConnectRequested;
      channelCollection.AutoTrackingEnableRequested += view_AutoTrackingEnableRequested;
      channelCollection.SelectedArchiveChanged += channelCollection_SelectedArchiveChanged;
      channelCollection.ChannelVisibilityChanged += view_ChannelVisibilityChanged;
      channelCollection.MicrophoneChanged += channelCollection_MicrophoneChanged;
      channelCollection.AudioMutedStateChanged += channelCollection_AudioMutedStateChanged;
      channelCollection.ConnectToArchiveByDefaultRequested += channelCollection_ConnectToArchiveByDefaultRequested;
      channelCollection.FavoriteButtonClicked += channelCollection_FavoriteButtonClicked;
    }

    /// <summary>
    /// The collection is read from View again, so it must be the same instance that
    /// SubscribeOnChannelCollection used for the handlers to be removed.
    /// </summary>
    protected override void UnsubscribeFromChannelCollection()
    {
      base.UnsubscribeFromChannelCollection();
      IVideoChannelCollection channelCollection = View.ChannelCollection;
      channelCollection.SelectedChannelChanging -= channelCollection_SelectedChannelChanging;
      channelCollection.SelectedChannelChanged -= channelCollection_SelectedChannelChanged;
      channelCollection.ZoneStatusAppearanceChanged -= channelCollection_ZoneStatusAppearanceChanged;
      channelCollection.LiveVideoRequested -= view_LiveVideoRequested;
      channelCollection.RollbackVideoRequested -= view_RollbackVideoRequested;
      channelCollection.ArchiveVideoRequested -= view_ArchiveVideoRequested;
      channelCollection.ArchivePositionChangeRequested -= view_ArchivePositionChangeRequested;
      channelCollection.StopArchivePlaybackRequested -= view_StopArchivePlaybackRequested;
      channelCollection.ChannelVideoSourceChanged -= channelCollection_ChannelSourceChanged;
      channelCollection.VideoFrozenChanged -= view_VideoFrozenChanged;
      channelCollection.VmdaSourcesConnectRequested -= view_VmdaSourcesConnectRequested;
      channelCollection.AutoTrackingEnableRequested -= view_AutoTrackingEnableRequested;
      channelCollection.ChannelVisibilityChanged -= view_ChannelVisibilityChanged;
      channelCollection.SelectedArchiveChanged -= channelCollection_SelectedArchiveChanged;
      channelCollection.MicrophoneChanged -= channelCollection_MicrophoneChanged;
      channelCollection.AudioMutedStateChanged -= channelCollection_AudioMutedStateChanged;
      channelCollection.ConnectToArchiveByDefaultRequested -= channelCollection_ConnectToArchiveByDefaultRequested;
      channelCollection.FavoriteButtonClicked -= channelCollection_FavoriteButtonClicked;
    }

    /// <summary>
    /// Besides attaching handlers, this copies the rendering statistics option from the UI
    /// configuration to the view each time it subscribes.
    /// </summary>
    protected override void SubscribeOnView()
    {
      base.SubscribeOnView();

      View.IsVideoRenderingStatisticsDisplayEnabled = BusinessLayerProvider.MainConfigurationManager.UIOptions.ShowVideoRenderingStatistics;
      View.GotoCurrentAlertRequested += view_GotoCurrentAlertRequested;
      View.ChannelStateChanged += view_ChannelStateChanged;
      View.ChannelCameraStreamPropertiesChanged += view_ChannelCameraStreamPropertiesChanged;
      View.LayoutTransformed += view_LayoutTransformed;
      View.LayoutChanged += view_LayoutChanged;
      View.VideoSourceSelected += view_VideoSourceSelected;
      View.MonitoringModeChanged += view_MonitoringModeChanged;
      View.Substrate.EditingModeSubstrate.CellFixingRequest += substrate_CellFixingRequest;
      View.Substrate.SearchModeRequested += substrate_SearchModeRequested;
      View.AfterChannelCameraAdapterChange += view_AfterChannelCameraAdapterChange;
      View.BeforeChannelCameraAdapterChange += view_BeforeChannelCameraAdapterChange;
      View.ChannelContainer.ChannelIndexChanged += view_ChannelIndexChanged;
      View.ChannelContainer.ControlReplaceRequest += view_ControlReplaceRequest;
      View.ChannelContainer.SelectedControlChanged += view_SelectedControlChanged;
      View.ChannelContainer.VisibleChanged += view_VisibleChanged;
      View.OpenBookmarkListRequested += view_OpenBookmarkListRequested;

      // The object tree button may be missing, so it is the only toolbar button checked for null.
      // The unsubscribe method uses the same check.
      if (View.MonitorZoomController.SideToolbarManager.ToObjectTreeButton != null)
        View.MonitorZoomController.SideToolbarManager.ToObjectTreeButton.Click += toObjectTreeButton_onClick;
      View.MonitorZoomController.SideToolbarManager.RightSideButtonsPanel.ToArchiveButton.Click += toArchiveButton_onClick;
      View.MonitorZoomController.SideToolbarManager.RightSideButtonsPanel.ToArchiveMaxButton.Click += toArchiveMaxButton_onClick;
      View.MonitorZoomController.SideToolbarManager.RightSideButtonsPanel.ToPTZButton.Click += toPTZButton_onClick;

      View.MonitorZoomController.SideToolbarManager.EventBoardController.ObjectClicked += eventBoardController_EventSelected;

      View.MonitorZoomController.ZoomProcessStarted += onZoomProcessStarted;
      View.MonitorZoomController.ZoomProcessFinished += onZoomProcessFinished;
    }

    /// <summary>
    /// Any layout change closes open dialogs on the root pane; nothing happens when the view has no
    /// root pane.
    /// </summary>
    private void view_LayoutChanged(object sender, EventArgs e) => View.GetRootPane()?.CloseDialogs();
    private void view_OpenBookmarkListRequested(object sender, EventArgs e)
    {
      ShowBookmarkListView(true);
    }

    private void selectCameraStreamsForChannels()
    {
      // The placeholder text is used only in log messages.
      string layoutName = CurrentLayout?.DisplayIdWithName ?? "EMPTY";
      // Logs which condition caused the skip at trace level, so the reason can be read from the
      // logs.
      if (!IsStarted || !View.IsVisible || isUpdating || View.IsImmersionOn)
      {
        Log.Trace(
          $"SelectCameraStreams was skipped for layout={layoutName}. Reason: IsStarted={IsStarted}, IsVisible={View.IsVisible}, _isUpdating={isUpdating}, IsImmersionOn={View.IsImmersionOn}");
        return;
      }

      try
      {
        // Keeps only non-null channels that are in the monitoring state and have an underlying
        // camera. ToArray takes one snapshot, so the count that is logged matches the channels
        // that are iterated.
        var channels = View.ChannelCollection.Channels.Where(channel => channel != null && channel.IsMonitoringState() && channel.Camera.Camera != null).ToArray();

        if (channels.Length == 0)
        {
          Log.Debug("SelectCameraStreams skipped, channels.count=EMPTY, layout=" + layoutName);
        }
        else
        {
          Log.Debug($"Begin SelectCameraStreams for channels.count={channels.Length}, layout={layoutName}");
          // Each channel's stream is chosen against its inner viewport id, which is derived from
          // the channel id.
          channels.ForEach(channel => selectCameraStream(GetInnerViewportId(channel.ChannelId), channel));
          Log.Debug("SelectCameraStreams completed, layout=" + layoutName);
        }
      }
      catch (Exception ex)
      {
        // The exception is logged and not rethrown. A failure on one channel stops the remaining
        // channels in this pass but does not reach the caller.
        Log.Error(ex, "SelectCameraStreams, layout=" + layoutName);
      }
    }

    /// <summary>
    /// Detaches every handler that SubscribeOnView attached, using the same null check for the
    /// object tree button.
    /// </summary>
    protected override void UnsubscribeFromView()
    {
      base.UnsubscribeFromView();
      View.GotoCurrentAlertRequested -= view_GotoCurrentAlertRequested;
      View.ChannelStateChanged -= view_ChannelStateChanged;
      View.ChannelCameraStreamPropertiesChanged -= view_ChannelCameraStreamPropertiesChanged;
      View.LayoutTransformed -= view_LayoutTransformed;
      View.LayoutChanged -= view_LayoutChanged;
      View.VideoSourceSelected -= view_VideoSourceSelected;
      View.MonitoringModeChanged -= view_MonitoringModeChanged;
      View.Substrate.EditingModeSubstrate.CellFixingRequest -= substrate_CellFixingRequest;
      View.Substrate.SearchModeRequested -= substrate_SearchModeRequested;
      View.AfterChannelCameraAdapterChange -= view_AfterChannelCameraAdapterChange;
      View.BeforeChannelCameraAdapterChange -= view_BeforeChannelCameraAdapterChange;
      View.ChannelContainer.ChannelIndexChanged -= view_ChannelIndexChanged;
      View.ChannelContainer.ControlReplaceRequest -= view_ControlReplaceRequest;
      View.ChannelContainer.SelectedControlChanged -= view_SelectedControlChanged;
      View.ChannelContainer.VisibleChanged -= view_VisibleChanged;
      View.OpenBookmarkListRequested -= view_OpenBookmarkListRequested;

      if (View.MonitorZoomController.SideToolbarManager.ToObjectTreeButton != null)
        View.MonitorZoomController.SideToolbarManager.ToObjectTreeButton.Click -= toObjectTreeButton_onClick;
      View.MonitorZoomController.SideToolbarManager.RightSideButtonsPanel.ToArchiveButton.Click -= toArchiveButton_onClick;
      View.MonitorZoomController.SideToolbarManager.RightSideButtonsPanel.ToArchiveMaxButton.Click -= toArchiveMaxButton_onClick;
      View.MonitorZoomController.SideToolbarManager.RightSideButtonsPanel.ToPTZButton.Click -= toPTZButton_onClick;

      View.MonitorZoomController.SideToolbarManager.EventBoardController.ObjectClicked -= eventBoardController_EventSelected;

      View.MonitorZoomController.ZoomProcessStarted -= onZoomProcessStarted;
      View.MonitorZoomController.ZoomProcessFinished -= onZoomProcessFinished;
    }

    protected override void SubscribeOnModels()
    {
      base.SubscribeOnModels();
      // The model may be null; in that case no play speed handler is attached. The unsubscribe
      // method skips removal the same way.
      IVideoMonitorModel model = VideoModel.Model;
      if (model != null)
      {
        model.ArchivePlaySpeedChanged += videoModel_ArchivePlaySpeedChanged;
      }
    }

    protected override void UnsubscribeFromModels()
    {
      base.UnsubscribeFromModels();
      IVideoMonitorModel model = VideoModel.Model;
      if (model != null)
      {
        model.ArchivePlaySpeedChanged -= videoModel_ArchivePlaySpeedChanged;
      }
    }

    /// <summary>
    /// Returns without calling the base when anyChannelZoomed is true for this channel id, so no
    /// resize is forwarded while zoomed. A low-resolution channel in the monitoring state
    /// invalidates the layout before the base handles the new size.
    /// </summary>
    protected override void ChangeChannelViewportSize(int channelId, Size newSize)
    {
      if (anyChannelZoomed(channelId))
        return;

      IVideoChannel channel = View.ChannelCollection.GetVideoChannel(channelId);
      if (channel != null)
      {
        if (channel.StreamResolution == CameraStreamResolution.Low && channel.IsMonitoringState())
        {
          View.InvalidateLayout();
        }
      }
      base.ChangeChannelViewportSize(channelId, newSize);
    }

    /// <summary>
    /// Ignores senders that are not camera adapters, the case where no alert controller exists, and
    /// adapters already held in _disconnectedAdapters, which are matched by reference. Otherwise it
    /// refreshes the zone status appearance and then passes the adapter's channel to
    /// replaceCameraIfNeeded.
    /// </summary>
    private void cameraAdapter_IsConnectionBrokenChanged(object sender, EventArgs e)
    {
      if (!(sender is ICameraAdapter cameraAdapter) || AlertController == null || _disconnectedAdapters.Any(kvp => kvp.Value == cameraAdapter))
        return;

      AlertController.UpdateZoneStatusAppearance(cameraAdapter.Zone);

      IVideoChannel channel = View.ChannelCollection.GetChannelBy(cameraAdapter);
      replaceCameraIfNeeded(cameraAdapter, channel);
    }

  }
}
