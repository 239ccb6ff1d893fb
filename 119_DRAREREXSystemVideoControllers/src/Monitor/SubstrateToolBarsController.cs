/*
 * Keeps the toolbars and buttons on a video monitor's substrate in step with the control currently
 * selected on that monitor. Monitor-wide events are subscribed in the constructor. SetControl
 * swaps the per-channel subscriptions whenever the selection changes and then recomputes
 * everything. Visibility (state switchers and zoom buttons) is recomputed on resize, zoom end and
 * mode change. Enabled state of the live, archive and search buttons is recomputed on channel
 * state, search, query and zone appearance changes. Live, archive and search requests either
 * change the selected channel's state or, while searching is on, open cameras or a search through
 * the layout switcher.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Controllers;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.VideoStateSwitcher;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel.Substrate.CustomSubstrate;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board;

namespace DRAREREX.System.Video.Controllers.Monitor
{
  /// <summary>
  /// Holds event subscriptions on the view for its whole lifetime, so Dispose must be called to
  /// detach them.
  /// </summary>
  public class SubstrateToolBarsController : IDisposable
  {
    private static readonly ILogger Log = Framework.BaseUtils.Logging.Log.WithContext<SubstrateToolBarsController>();
    
    private readonly IVideoMonitorView _videoMonitorView;

    /// <summary>
    /// Re-evaluated on every enumeration, so it always reflects the substrate's current parts
    /// rather than a snapshot.
    /// </summary>
    private IEnumerable<IVideoStateSwitcher> managedSwitchers => _videoMonitorView.Substrate.Parts.SelectMany(part => part.VideoStateSwitchers);
    /// <summary>
    /// Parts that are not BaseSubstrateWithBottomToolbar are filtered out, so only parts that have
    /// archive and search buttons are touched.
    /// </summary>
    private IEnumerable<BaseSubstrateWithBottomToolbar> managedBottomToolBars => _videoMonitorView.Substrate.Parts.Where(part => part is BaseSubstrateWithBottomToolbar).Select(part => part as BaseSubstrateWithBottomToolbar);

    /// <summary>
    /// Null when nothing is selected; its ClientSizeChanged subscription is owned here and moved by
    /// SetControl.
    /// </summary>
    private ISelectableControl _selectedControl;

    /// <summary>
    /// Set only when the selected control is a channel view that the channel collection recognises;
    /// the per-channel handlers and request handlers all read it.
    /// </summary>
    private IVideoChannel _channel;

    public SubstrateToolBarsController(IVideoMonitorView view)
    {
      _videoMonitorView = view;

      // These subscriptions last until Dispose, independent of which control is selected.
      _videoMonitorView.MonitoringModeChanged += videoMonitorView_MonitoringModeChanged;
      _videoMonitorView.Substrate.LiveStateRequested += channel_LiveStateRequested;
      _videoMonitorView.Substrate.ArchiveRequested += channel_ArchiveRequested;
      _videoMonitorView.Substrate.SearchModeRequested += channel_SearchModeRequested;
      _videoMonitorView.Substrate.ClientSizeChanged += substrate_ClientSizeChanged;

      _videoMonitorView.MonitorZoomController.ZoomProcessFinished += monitorZoomController_ZoomProcessFinished;
    }

    /// <summary>
    /// Passing null clears the selection. Old subscriptions are always released before new ones are
    /// attached, so handlers never fire for a channel that is no longer selected.
    /// </summary>
    public void SetControl(ISelectableControl control)
    {
      // The previous channel's zoom and immersion buttons are hidden here so they do not stay
      // visible on a channel that has lost the selection.
      if (_channel != null)
      {
        _channel.StateController.StateChanged -= channel_StateChanged;
        _channel.SearchController.Started -= searchController_Started;
        _channel.SearchController.Stopped -= searchController_Stopped;
        _channel.View.Elements.View.QueryView.QuerySelected -= channel_QuerySelected;
        _channel.ZoneStatusAppearanceChanged -= channel_ZoneStatusAppearanceChanged;

        _channel.View.Elements.ZoomInButton.IsVisible = false;
        _channel.View.Elements.ZoomOutButton.IsVisible = false;
        _channel.View.Elements.ImmersionButton.IsVisible = false;

        _channel = null;
      }

      // This check runs before _selectedControl is cleared below; reversing the order would leave
      // a deselected board container's zoom buttons showing.
      if (_selectedControl is IBoardContainer boardConatiner)
      {
        boardConatiner.ZoomInButton.IsVisible = boardConatiner.ZoomOutButton.IsVisible = false;
      }

      if (_selectedControl != null)
      {
        _selectedControl.ClientSizeChanged -= selectedControl_ClientSizeChanged;
        _selectedControl = null;
      }

      if (control != null)
      {
        _selectedControl = control;
        _selectedControl.ClientSizeChanged += selectedControl_ClientSizeChanged;

        // A selected board container is not a channel view, so _channel stays null and the state
        // switchers are hidden.
        if (_selectedControl is IVideoChannelView channelView)
        {
          _channel = _videoMonitorView.ChannelCollection.GetChannelBy(channelView);

          // If the lookup returns null, no channel events are subscribed and button states are
          // left unchanged.
          if (_channel != null)
          {
            _channel.View.Elements.View.QueryView.QuerySelected += channel_QuerySelected;

            _channel.StateController.StateChanged += channel_StateChanged;
            _channel.SearchController.Started += searchController_Started;
            _channel.SearchController.Stopped += searchController_Stopped;
            _channel.ZoneStatusAppearanceChanged += channel_ZoneStatusAppearanceChanged;
          }
        }
      }

      // Visibility is refreshed first; updateButtonsState returns early when no channel is
      // selected.
      updateToolBarsVisibility();
      updateButtonsState();
    }

    private void searchController_Started(object sender, EventArgs e)
    {
      updateButtonsState();
    }

    private void searchController_Stopped(object sender, EventArgs e)
    {
      updateButtonsState();
    }

    /// <summary>
    /// Clearing the selection first releases the per-channel subscriptions and hides their buttons;
    /// the monitor-wide handlers are removed afterwards.
    /// </summary>
    public void Dispose()
    {
      SetControl(null);
      
      _videoMonitorView.MonitoringModeChanged -= videoMonitorView_MonitoringModeChanged;
      _videoMonitorView.Substrate.LiveStateRequested -= channel_LiveStateRequested;
      _videoMonitorView.Substrate.ArchiveRequested -= channel_ArchiveRequested;
      _videoMonitorView.Substrate.SearchModeRequested -= channel_SearchModeRequested;
      _videoMonitorView.Substrate.ClientSizeChanged -= substrate_ClientSizeChanged;
      _videoMonitorView.MonitorZoomController.ZoomProcessFinished -= monitorZoomController_ZoomProcessFinished;
    }

    private void updateToolBarsVisibility()
    {
      setSwitchersVisibility();
      setZoomButtonsVisibility();
    }

    private void monitorZoomController_ZoomProcessFinished(object sender, EventArgs e)
    {
      updateToolBarsVisibility();
    }

    private void selectedControl_ClientSizeChanged(object sender, EventArgs e)
    {
      updateToolBarsVisibility();
    }

    private void channel_ZoneStatusAppearanceChanged(object sender, EventArgs e)
    {
      updateButtonsState();
    }

    private void channel_QuerySelected(object sender, DataEventArgs<string> e)
    {
      updateButtonsState();
    }

    private void channel_StateChanged(object sender, EventArgs e)
    {
      updateButtonsState();
    }

    private void substrate_ClientSizeChanged(object sender, EventArgs e)
    {
      updateToolBarsVisibility();
    }

    /// <summary>
    /// Editing modes affect zoom-button visibility and button states; switcher visibility depends
    /// only on whether a channel exists, so it is not refreshed here.
    /// </summary>
    private void videoMonitorView_MonitoringModeChanged(object sender, EventArgs e)
    {
      setZoomButtonsVisibility();
      updateButtonsState();
    }

    /// <summary>
    /// While searching is on, the search's selected cameras are cleared and the selected channel's
    /// camera opens in LiveAsSearch mode instead of changing state.
    /// </summary>
    private void channel_LiveStateRequested(object sender, EventArgs e)
    {
      if (_videoMonitorView.IsSearchingOn)
      {
        var searchController = getSearchController(sender);
        searchController.SelectedCameras.Clear();

        // The device name of the screen that holds the sender's root form, so the camera opens on
        // that same screen.
        var prospectiveScreenNumber = Screen.FromControl(sender.As<IGraphicControl>().GetRootPane().PeerContainer).DeviceName;
        ServiceLocator.GetInstanceOrDefault<ILayoutSwitcher>()
        .OpenCamera(_channel.Camera, prospectiveScreenNumber, OpenCameraViewMode.LiveAsSearch);
      }
      else
      {
        switchChannelStateTo(VideoChannelStateType.Playing);
        updateButtonsState();
      }
    }

    /// <summary>
    /// Outside search, switching to archive pauses the channel and turns its search mode off before
    /// buttons are refreshed.
    /// </summary>
    private void channel_ArchiveRequested(object sender, EventArgs e)
    {
      if (_videoMonitorView.IsSearchingOn)
      {
        var searchController = getSearchController(sender);
        searchController.SelectedCameras.Clear();

        var prospectiveScreenNumber = Screen.FromControl(sender.As<IGraphicControl>().GetRootPane().PeerContainer).DeviceName;
        ServiceLocator.GetInstanceOrDefault<ILayoutSwitcher>()
        .OpenCamera(_channel.Camera, prospectiveScreenNumber, OpenCameraViewMode.ArchiveAsSearch);
      }
      else
      {
        switchChannelStateTo(VideoChannelStateType.Paused);
        setSearchMode(false);
        updateButtonsState();
      }
    }

    /// <summary>
    /// Opens a search on the sender's screen for the cameras selected in that form's search
    /// controller, together with the selected channel's camera.
    /// </summary>
    private void channel_SearchModeRequested(object sender, EventArgs e)
    {
      var form = sender.As<IGraphicControl>().GetRootPane().PeerContainer;
      var screenNumber = Screen.FromControl(form).DeviceName;

      // Each camera is paired with its channel's equipment info, or with null when the collection
      // has no channel for that camera.
      var selectedCameras = getSearchController(sender)
        .SelectedCameras
        .Select(camera => (camera, _videoMonitorView.ChannelCollection.GetChannelBy(camera)?.EquipmentMonitorController.GetEquipmentInfo()))
        .ToList();

      // The selected channel's camera, if any, is part of the opened search, and it is added only
      // when the search selection does not already contain it, so it never appears twice.
      if (_channel != null && !selectedCameras.Select(camera => camera.Item1).Contains(_channel.Camera))
      {
        selectedCameras.Add((_channel.Camera, _channel.EquipmentMonitorController.GetEquipmentInfo()));
      }

      // No time range is given, so TimeRange.Empty is passed.
      ServiceLocator.GetInstanceOrDefault<ILayoutSwitcher>().OpenSearch(form.FindForm().As<IMonitorForm>(),
        null,
        selectedCameras,
        null,
        TimeRange.Empty,
        screenNumber, false, true);
    }

    /// <summary>
    /// Finds the monitor controller that owns the sender's form and returns its search controller,
    /// so each form's own search selection is used.
    /// </summary>
    private Video.Contracts.Controllers.Archive.ISearchFragmentsController getSearchController(object sender)
    {
      var form = sender.As<IGraphicControl>().GetRootPane().PeerContainer;
      return ServiceLocator.GetInstance<Contracts.Controllers.Monitor.IAdditionalFormCreator>()
        .GetFormController(form.FindForm().As<IMonitorForm>()).MonitorController
        .SearchFragmentsController;
    }

    private void setSearchMode(bool isSearchModeRequested)
    {
      _channel?.SetSearchMode(isSearchModeRequested);
    }

    /// <summary>
    /// Does nothing when no channel is selected.
    /// </summary>
    private void switchChannelStateTo(VideoChannelStateType state, DateTime? archivePosition = null)
    {
      _channel?.SetState(state, string.Empty, null, archivePosition);
    }

    private void updateButtonsState()
    {
      Log.Debug($"UpdateButtonsState. Updating buttons state entered, {nameof(_channel)}=null?{_channel == null}, cameraName = {_channel?.Camera?.Name ?? string.Empty}.");
      if (_channel == null)
      {
        return;
      }

      // Archive and search buttons need an archive source and at least one non-editing state
      // enabled. For example, available archive with non-editing states enabled gives canShowLive
      // true; with no archive source, everything here is disabled.
      bool nonEditingMode = _channel.AllNonEditingStatesDisabled();
      bool isArchiveAvailable = _channel.IsArchiveDataSourceAvailable;
      var canShowLive = !nonEditingMode && isArchiveAvailable;

      // The archive side of the live/archive button also needs ImmersiveControl access.
      var channelHasLiveEditingControlAccess = _channel.CheckControlAccess(VideoChannelControlAccess.ImmersiveControl);
      var canShowArchive = !nonEditingMode && channelHasLiveEditingControlAccess;

      foreach (var substrate in managedBottomToolBars)
      {
        substrate.ArchiveButton.IsEnabled = substrate.SearchButton.IsEnabled = canShowLive;
      }

      foreach (var switcher in managedSwitchers)
      {
        // The search-mode button is hidden when there is no archive source, no camera, no Playback
        // access, or when the channel is in fast search mode.
        switcher.SearchModeButton.IsVisible = isArchiveAvailable
          && _channel.Camera != null
          && _channel.CheckControlAccess(VideoChannelControlAccess.Playback)
          && !_channel.IsFastSearchMode;
        switcher.SearchModeButton.IsEnabled = canShowLive;

        // Any state other than Playing puts the switcher on its archive side, including Paused.
        switcher.SetLiveOrArchive(_channel.State != VideoChannelStateType.Playing);
        switcher.SetSearchOrArchive(!_videoMonitorView.IsSearchingOn);

        switcher.LiveArchiveButton.IsVisible = isArchiveAvailable && channelHasLiveEditingControlAccess;
        // The enabled check follows the side the switcher now shows. For example, a Paused channel
        // without ImmersiveControl access shows archive and is disabled.
        switcher.LiveArchiveButton.IsEnabled = switcher.IsArchiveState ? canShowArchive : canShowLive;
      }
    }

    private void setZoomButtonsVisibility()
    {
      // Zoom buttons are hidden when nothing is selected and in immersion or layout editing modes.
      var channelHasSelectedControlAccess = _selectedControl != null 
        && _videoMonitorView.MonitoringMode != MonitorViewMode.ImmersionEditing 
        && !_videoMonitorView.MonitoringMode.IsLayoutEditing;

      if (_selectedControl is IBoardContainer boardConatiner)
      {
        boardConatiner.ZoomInButton.IsVisible = boardConatiner.ZoomOutButton.IsVisible = channelHasSelectedControlAccess;
      }

      // With no channel, the dock style falls back to All, so only the substrate parts' zoom
      // buttons can appear.
      var dockStyle = _channel != null 
        ? _channel.View.Elements.View.ButtonDockStyle 
        : VideoFrameButtonDockStyle.All;

      if (_channel != null)
      {
        if (_channel.View.Elements?.ZoomInButton != null)
        {
          // The channel's own zoom buttons appear only when its buttons dock to the substrate,
          // either up or down.
          _channel.View.Elements.ZoomInButton.IsVisible = channelHasSelectedControlAccess && dockStyle.In(
          VideoFrameButtonDockStyle.SubstrateDown,
          VideoFrameButtonDockStyle.SubstrateUp);
        }

        if (_channel.View.Elements?.ZoomOutButton != null)
        {
          _channel.View.Elements.ZoomOutButton.IsVisible = channelHasSelectedControlAccess && dockStyle.In(
          VideoFrameButtonDockStyle.SubstrateDown,
          VideoFrameButtonDockStyle.SubstrateUp);
        }
      }

      // A part's zoom button is shown only when its bottom lies strictly above the part's bottom.
      // For example, a button bottom of 100 in a part whose bottom is 100 stays hidden.
      foreach (var part in _videoMonitorView.Substrate.Parts)
      {
        if (part.ZoomInButton != null)
        {
          part.ZoomInButton.IsVisible = channelHasSelectedControlAccess 
            && dockStyle == VideoFrameButtonDockStyle.All 
            && part.ZoomInButton.Bounds.Bottom < part.Bounds.Bottom;
        }

        if (part.ZoomOutButton != null)
        {
          part.ZoomOutButton.IsVisible = channelHasSelectedControlAccess 
            && dockStyle == VideoFrameButtonDockStyle.All 
            && part.ZoomOutButton.Bounds.Bottom < part.Bounds.Bottom;
        }
      }
    }

    /// <summary>
    /// Each part's state switcher is visible exactly when a channel is selected.
    /// </summary>
    private void setSwitchersVisibility()
    {
      var hasChannel = _channel != null;

      foreach (var part in _videoMonitorView.Substrate.Parts)
      {
        if (part.VideoStateSwitcher != null)
        {
          part.VideoStateSwitcher.IsVisible = hasChannel;
        }
      }
    }
  }
}
