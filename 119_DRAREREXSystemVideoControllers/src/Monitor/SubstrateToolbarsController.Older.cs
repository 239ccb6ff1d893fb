/*
 * Keeps the toolbar buttons and state switchers on the monitor's substrate parts in step with the
 * selected control and its video channel. The constructor subscribes to monitor-level events.
 * SetControl moves the channel-level subscriptions from the old selection to the new one, then
 * refreshes visibility and button states. The request handlers either switch the selected channel
 * between live and archive or, while the search layout is active, open the camera in another
 * layout. Dispose releases every subscription; until then the view's events keep this object
 * referenced.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.ArchiveSearchQueryManager;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Controllers;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.VideoStateSwitcher;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Substrate;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel.Substrate.CustomSubstrate;
using DRAREREX.System.Video.Contracts.Controllers.Archive;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;
using DRAREREX.Framework.UI.Contracts.Zoom;

namespace DRAREREX.System.Video.Controllers.Monitor
{
    public class SubstrateToolbarsController : IDisposable
    {
        #region Fields

        private readonly Contracts.Controls.Monitor.IVideoMonitorView _videoMonitorView;
        /// <summary>
        /// The selected control, and its channel when the control is a video channel view found in
        /// the monitor's channel collection; _channel stays null for any other selection.
        /// </summary>
        private ISelectableControl _selectedControl;
        private IVideoChannel _channel;

        #endregion

        #region Constructors

        public SubstrateToolbarsController(Contracts.Controls.Monitor.IVideoMonitorView view)
        {
            _videoMonitorView = view;
            _videoMonitorView.MonitoringModeChanged += videoMonitorView_MonitoringModeChanged;

            _videoMonitorView.Substrate.LiveStateRequested += channel_LiveStateRequested;
            _videoMonitorView.Substrate.ArchiveRequested += channel_ArchiveRequested;
            _videoMonitorView.Substrate.SearchModeRequested += channel_SearchModeRequested;

            _videoMonitorView.Substrate.ClientSizeChanged += substrate_ClientSizeChanged;
            _videoMonitorView.MonitorZoomController.ZoomProcessFinished += monitorZoomController_ZoomProcessFinished;
        }

        #endregion

        #region Public methods

        public void SetControl(ISelectableControl control)
        {
            // Unsubscribing from the previous channel first keeps its events from refreshing
            // buttons for a control that is no longer selected.
            if (_channel != null)
            {
                _channel.StateController.StateChanged -= channel_StateChanged;
                _channel.View.Elements.View.QueryView.QuerySelected -= channel_QuerySelected;
                _channel.ArchiveAvailabilityChanged -= channel_ArchiveAvailabilityChanged;
                _channel.ZoneStatusAppearanceChanged -= channel_ZoneStatusAppearanceChanged;
                _isQuerySelected = false;
                _channel = null;
            }

            if (_selectedControl != null)
            {
                _selectedControl.ClientSizeChanged -= selectedControl_ClientSizeChanged;
                _selectedControl = null;
            }

            // A null control only clears the selection, and Dispose relies on this.
            if (control != null)
            {
                _selectedControl = control;
                _selectedControl.ClientSizeChanged += selectedControl_ClientSizeChanged;

                if (_selectedControl is IVideoChannelView)
                {
                    // The lookup can return null; the control then stays selected but gets no
                    // channel handlers.
                    _channel = _videoMonitorView.ChannelCollection.GetChannelBy((IVideoChannelView)control);

                    if (_channel != null)
                    {
                        _channel.View.Elements.View.QueryView.QuerySelected += channel_QuerySelected;
                        _channel.StateController.StateChanged += channel_StateChanged;
                        _channel.ArchiveAvailabilityChanged += channel_ArchiveAvailabilityChanged;
                        _channel.ZoneStatusAppearanceChanged += channel_ZoneStatusAppearanceChanged;
                    }
                }
            }

            // Both refreshes run in every case, including a null control, so the toolbars match
            // the new selection.
            updateToolbarsVisibility();
            updateButtonsState();
        }

        public void Dispose()
        {
            // Clearing the selection first detaches the channel and control handlers before the
            // monitor-level ones are removed.
            SetControl(null);
            _videoMonitorView.MonitoringModeChanged -= videoMonitorView_MonitoringModeChanged;

            _videoMonitorView.Substrate.LiveStateRequested -= channel_LiveStateRequested;
            _videoMonitorView.Substrate.ArchiveRequested -= channel_ArchiveRequested;
            _videoMonitorView.Substrate.SearchModeRequested -= channel_SearchModeRequested;

            _videoMonitorView.Substrate.ClientSizeChanged -= substrate_ClientSizeChanged;
            _videoMonitorView.MonitorZoomController.ZoomProcessFinished -= monitorZoomController_ZoomProcessFinished;
        }

        #endregion

        #region Private methods

        #region Data
        /// <summary>
        /// Both sequences are rebuilt from the substrate's current parts on each access, so parts
        /// added later are covered.
        /// </summary>
        private IEnumerable<IVideoStateSwitcher> managedSwitchers =>
            _videoMonitorView.Substrate.Parts.SelectMany(part => part.VideoStateSwitchers);

        private IEnumerable<BaseSubstrateWithBottomToolbar> managedBottomToolbars =>
            _videoMonitorView.Substrate.Parts
                .Where(part => part is BaseSubstrateWithBottomToolbar)
                .Select(part => part as BaseSubstrateWithBottomToolbar);

        private bool _isQuerySelected;
        #endregion

        #region Toolbars

        private void updateToolbarsVisibility()
        {
            setSwitchersVisibility();
            setZoomButtonsVisibility();
        }

        /// <summary>
        /// Size and zoom changes only affect which buttons fit, so they redo visibility; the
        /// channel handlers below redo enabled states instead.
        /// </summary>
        private void monitorZoomController_ZoomProcessFinished(object sender, EventArgs e)
        {
            updateToolbarsVisibility();
        }

        private void selectedControl_ClientSizeChanged(object sender, EventArgs e)
        {
            updateToolbarsVisibility();
        }

        private void channel_ZoneStatusAppearanceChanged(object sender, EventArgs e)
        {
            updateButtonsState();
        }

        private void channel_ArchiveAvailabilityChanged(object sender, EventArgs e)
        {
            updateButtonsState();
        }

        private void channel_QuerySelected(object sender, DataEventArgs<string> e)
        {
            _isQuerySelected = e.Data != string.Empty;
            updateButtonsState();
        }

        private void channel_StateChanged(object sender, EventArgs e)
        {
            _isQuerySelected = false;
            updateButtonsState();
        }

        private void substrate_ClientSizeChanged(object sender, EventArgs e)
        {
            updateToolbarsVisibility();
        }

        private void videoMonitorView_MonitoringModeChanged(object sender, EventArgs e)
        {
            // A mode change affects the zoom buttons, which are hidden in immersion editing, and
            // the button states, but not the switchers, which depend only on whether a channel is
            // selected.
            setZoomButtonsVisibility();
            updateButtonsState();
        }

        #endregion

        #region Events

        private void channel_LiveStateRequested(object sender, EventArgs e)
        {
            // In the search layout the request leaves this channel alone: the search's camera
            // selection is cleared and the camera opens in an extended layout on the screen that
            // shows the sender's form.
            if (ServiceLocator.GetInstance<ILayoutManager>().IsSearchLayoutActive)
            {
                ISearchFragmentsController searchController = getSearchController(sender);
                searchController.SelectedCameras.Clear();
                var form = sender.As<IGraphicControl>().GetRootPane().PeerContainer;
                var screenName = Screen.FromControl(form).DeviceName;
                ServiceLocator.GetInstanceOrDefault<ILayoutSwitcher>().OpenCamera(_channel.Camera, screenName,
                  OpenCameraViewMode.SingleCameraInExtendedLayout);
            }
            else
            {
                // Otherwise the selected channel switches to live; with no channel only the
                // refresh takes effect.
                switchChannelStateTo(VideoChannelStateType.Live);
                updateButtonsState();
            }
        }

        private void channel_ArchiveRequested(object sender, EventArgs e)
        {
            // Same split as the live request, but here the camera opens in the chronology layout.
            if (ServiceLocator.GetInstance<ILayoutManager>().IsSearchLayoutActive)
            {
                ISearchFragmentsController searchController = getSearchController(sender);
                searchController.SelectedCameras.Clear();
                var form = sender.As<IGraphicControl>().GetRootPane().PeerContainer;
                var screenName = Screen.FromControl(form).DeviceName;
                ServiceLocator.GetInstanceOrDefault<ILayoutSwitcher>().OpenCamera(_channel.Camera, screenName, OpenCameraViewMode.SingleCameraInChronologyLayout);
            }
            else
            {
                _isQuerySelected = false;
                switchChannelStateTo(VideoChannelStateType.Archive);
                // Going to archive also turns search mode off on the channel.
                setSearchMode(false);
                updateButtonsState();
            }
        }

        private void channel_SearchModeRequested(object sender, EventArgs e)
        {
            var form = sender.As<IGraphicControl>().GetRootPane().PeerContainer;
            var screenName = Screen.FromControl(form).DeviceName;

            // Each camera already selected in the search controller is paired with its channel's
            // equipment info; a camera that has no channel in this monitor gets null info through
            // the null-conditional.
            var cameraEquipmentInfos = getSearchController(sender).SelectedCameras.Select(camera =>
            (
                camera, _videoMonitorView.ChannelCollection.GetChannelBy(camera)?.EquipmentMonitorController.GetEquipmentInfo()
            )).ToList();

            // The current channel's camera is appended only if it is not already among the
            // selected cameras, so it is never listed twice.
            if (_channel != null && !cameraEquipmentInfos.Select(camera => camera.Item1).Contains(_channel.Camera))
                cameraEquipmentInfos.Add((_channel.Camera, _channel.EquipmentMonitorController.GetEquipmentInfo()));

            // Search opens for the monitor form that owns the sender, on that form's screen, with
            // the collected cameras.
            ServiceLocator.GetInstanceOrDefault<ILayoutSwitcher>()
                .OpenSearch(form.FindForm().As<IMonitorForm>(), null, cameraEquipmentInfos, null, TimeRange.Empty, screenName, false, true);
        }

        /// <summary>
        /// The sender must be an IGraphicControl inside a monitor form; the search fragments
        /// controller is reached through that form's controller.
        /// </summary>
        private ISearchFragmentsController getSearchController(object sender)
        {
            var parentControl = sender.As<IGraphicControl>().GetRootPane().PeerContainer;
            return ServiceLocator.GetInstance<Contracts.Controllers.Monitor.IAdditionalFormCreator>().GetFormController(parentControl.FindForm().As<IMonitorForm>())
                    .MonitorController.SearchFragmentsController;
        }

        private void setSearchMode(bool isSearchModeRequested)
        {
            if (_channel == null) return;

            _channel.SetSearchMode(isSearchModeRequested);
        }

        private void switchChannelStateTo(VideoChannelStateType state, DateTime? archivePosition = null)
        {
            if (_channel == null) return;
            // Only the state and the optional archive position vary; every other argument is a
            // fixed empty or default value.
            _channel.SetState(state, "", null, default(PlaySpeed), archivePosition);
        }

        private void updateButtonsState()
        {
            // The camera name is gathered only for the debug log entry.
            var cameraName = string.Empty;
            if (_channel != null && _channel.Camera != null)
            {
                cameraName = _channel.Camera.Name;
            }

            Log.Debug("[SubstrateToolbarsController].[updateButtonsState]: updating buttons state entered, _channel=null?{0}, cameraName = {1}.",
                _channel == null,
                cameraName);

            if (_channel == null) return;

            // Archive and search can be used only when the channel has some non-editing state
            // enabled and a reachable archive source; archive viewing rights need the same enabled
            // state plus archive access.
            bool archiveAvailability = !_channel.AllNonEditingStatesDisabled() && _channel.IsArchiveDataSourceAvailable;
            bool archiveAccess = _channel.CheckControlAccess(VideoChannelControlAccess.Archive);
            bool archiveMonitoringModeViewAllowed = !_channel.AllNonEditingStatesDisabled() && archiveAccess;

            foreach (BaseSubstrateWithBottomToolbar part in managedBottomToolbars)
            {
                // Every bottom toolbar gets the same enabled flag for both its archive and search
                // buttons.
                part.ArchiveButton.IsEnabled = part.SearchButton.IsEnabled = archiveAvailability;
            }

            foreach (IVideoStateSwitcher switcher in managedSwitchers)
            {
                // The search button is shown only with an archive source, a camera and search
                // access, and it is enabled only when the archive is available.
                switcher.SearchModeButton.IsVisible =
                    _channel.IsArchiveDataSourceAvailable
                    && _channel.Camera != null
                    && _channel.CheckControlAccess(VideoChannelControlAccess.Search);
                switcher.SearchModeButton.IsEnabled = archiveAvailability;

                // Any state other than Live counts as archive for the switcher; the search flag
                // passed in is the inverse of the view's IsSearchingOn.
                switcher.SetLiveOrArchive(_channel.State != VideoChannelStateType.Live);
                switcher.SetSearchOrArchive(!_videoMonitorView.IsSearchingOn);

                switcher.LiveArchiveButton.IsVisible = _channel.IsArchiveDataSourceAvailable && archiveAccess;
                // In archive state the button's enabling depends on archive access rights;
                // otherwise it depends on the archive source being available.
                switcher.LiveArchiveButton.IsEnabled = switcher.IsArchiveState
                    ? archiveMonitoringModeViewAllowed
                    : archiveAvailability;
            }
        }

        private void setZoomButtonsVisibility()
        {
            // Zoom buttons show only with a selection outside immersion editing, and only when the
            // button's bottom edge is above the part's; for example, a button ending at 120 in a
            // part ending at 100 stays hidden.
            bool controlSelected = _selectedControl != null &&
                 _videoMonitorView.MonitoringMode != MonitorViewMode.ImmersionEditing;

            // Every part must implement IBaseCustomSubstrate, because the foreach casts each one.
            foreach (IBaseCustomSubstrate part in _videoMonitorView.Substrate.Parts)
            {
                if (part.ZoomInButton != null)
                    part.ZoomInButton.IsVisible = controlSelected &&
                                    part.ZoomInButton.Bounds.Bottom < part.Bounds.Bottom;
                if (part.ZoomOutButton != null)
                    part.ZoomOutButton.IsVisible = controlSelected &&
                                    part.ZoomOutButton.Bounds.Bottom < part.Bounds.Bottom;
            }
        }

        private void setSwitchersVisibility()
        {
            // Switchers follow the channel, not the selected control, so selecting a control that
            // is not a channel hides them.
            bool channelSelected = _channel != null;

            foreach (IBaseCustomSubstrate part in _videoMonitorView.Substrate.Parts)
            {
                if (part.VideoStateSwitcher != null)
                    part.VideoStateSwitcher.IsVisible = channelSelected;
            }
        }

        #endregion

        #endregion
    }
}
