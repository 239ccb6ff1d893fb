/*
 * Moves the channel archive between normal viewing and fragment search mode in answer to the
 * channel archive controller's SearchModeChangeRequest event. On entering search mode it takes
 * over the controller's selected channel: it hooks the channel's alert and state events, saves the
 * view alignment and sets it to Free, starts fragment search in the archive controller and hands
 * both views to the channel archive controller. Leaving search mode undoes these steps and
 * restores the saved alignment, whether the exit is requested, forced by the channel's events or
 * caused by Dispose. Listeners learn of each change through ChannelAdded, ChannelRemoved and
 * SearchingModeChanged.
 */
using System;

using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controllers.Archive;
using DRAREREX.System.Video.Controllers.Archive.ChannelArchive;

namespace DRAREREX.System.Video.Controllers.Archive.SearchFragments
{
    public class ModeSwitcher : IDisposable
    {
        private readonly ISearchFragmensControlContainer _view;
        private readonly ISearchResultView _searchResultView;
        private readonly IArchiveController _archiveController;
        private readonly IChannelArchiveController _channelArchiveController;
        private IVideoChannel _selectedChannel;
        /// <summary>
        /// This is the alignment the selected channel's view had before it was set to Free, and
        /// resetChannel writes it back.
        /// </summary>
        private LinkedAlignment _selectedChannelViewAlignment;

        public ModeSwitcher(ISearchFragmensControlContainer view, ISearchResultView searchResultView, IArchiveController archiveController, IChannelArchiveController channelArchiveController)
        {
            _archiveController = archiveController.ArgumentNotNull(nameof(archiveController));
            _channelArchiveController = channelArchiveController.ArgumentNotNull(nameof(channelArchiveController));
            _view = view.ArgumentNotNull(nameof(view));
            _searchResultView = searchResultView.ArgumentNotNull(nameof(searchResultView));
            // Dispose removes this handler, so it is attached for the lifetime of the instance.
            _channelArchiveController.SearchModeChangeRequest += channelArchiveController_SearchModeChangeRequest;
        }

        public event KeyValueDataEventHandler<IVideoChannel, bool> ChannelAdded;
        public event EventHandler ChannelRemoved;
        public event DataEventHandler<bool> SearchingModeChanged;

        public void Dispose()
        {
            _channelArchiveController.SearchModeChangeRequest -= channelArchiveController_SearchModeChangeRequest;
            // Leaves any search mode after unsubscribing, so a search started through this
            // instance ends with it.
            SwitchToNormalMonitoringMode();
        }

        public ModifierType ModifierType => _channelArchiveController.GetModifierType();

        public void SwitchToNormalMonitoringMode()
        {
            // In full search mode the channel archive returns to normal, the channel is released,
            // fragment search stops and listeners are told the search ended. The other branch
            // tears down only a fragment search and raises no SearchingModeChanged.
            if (_channelArchiveController.IsSearchingOn)
            {
                _channelArchiveController.SwitchToNormalArchiveMode();
                resetChannel();
                _archiveController.StopFragmentSearch();
                onSearchingModeChanged(false);
            }
            else if (_archiveController.IsFragmentSearchStarted)
            {
                // Share a thumbnail panel is showing, we should hide it
                resetChannel();
                _archiveController.StopFragmentSearch();
            }
        }

        private void channelArchiveController_SearchModeChangeRequest(object sender, KeyValueDataEventArgs<bool, bool> e)
        {
            // Key tells whether search mode is wanted, and Value whether it is the query search
            // mode.
            processSearchModeRequested(e.Key, e.Value);
        }

        private void processSearchModeRequested(bool isSearchModeRequested, bool querySearchMode)
        {
            // A request that matches the current state is ignored, so repeated requests change
            // nothing.
            if (isSearchModeRequested == _channelArchiveController.IsSearchingOn)
            {
                return;
            }
            if (_channelArchiveController.IsSearchingOn)
            {
                SwitchToNormalMonitoringMode();
            }
            else
            {
                switchToSearchMode(querySearchMode);
            }
        }

        private void switchToSearchMode(bool querySearchMode)
        {
            // Only a different channel is re-hooked. resetChannel first unhooks the previous one,
            // so handlers are not attached twice and the saved alignment belongs to the channel it
            // came from. The same channel keeps its existing handlers and saved alignment.
            if (!ReferenceEquals(_selectedChannel, _channelArchiveController.SelectedChannel))
            {
                resetChannel();
                _selectedChannel = _channelArchiveController.SelectedChannel;
                _selectedChannel.AlertRaiseRequested += channel_AlertRaiseRequested;
                _selectedChannel.StateController.StateChanged += channel_StateChanged;
                _selectedChannelViewAlignment = _selectedChannel.View.Alignment;
                _selectedChannel.View.Alignment = LinkedAlignment.Free;
            }

            _archiveController.StartFragmentSearch();

            _channelArchiveController.SwitchToSearchMode(_view, _searchResultView);
            onChannelAdded(_selectedChannel, querySearchMode);

            // In query search mode the mode change is not announced here; listeners get only
            // ChannelAdded with querySearchMode true.
            if (!querySearchMode)
            {
                onSearchingModeChanged(true);
            }
        }

        private void channel_StateChanged(object sender, EventArgs e)
        {
            // Any state change of the hooked channel ends search mode.
            SwitchToNormalMonitoringMode();
        }

        private void channel_AlertRaiseRequested(object sender, EventArgs e)
        {
            // An alert raise request on the hooked channel also ends search mode.
            SwitchToNormalMonitoringMode();
        }

        private void resetChannel()
        {
            // When no channel is hooked there is nothing to undo, and no ChannelRemoved is raised.
            if (_selectedChannel is null)
            {
                return;
            }
            _selectedChannel.AlertRaiseRequested -= channel_AlertRaiseRequested;
            _selectedChannel.StateController.StateChanged -= channel_StateChanged;
            _selectedChannel.View.Alignment = _selectedChannelViewAlignment;
            // Clearing this makes the next switchToSearchMode treat the controller's channel as
            // new and hook it again, even when it is the same object.
            _selectedChannel = null;

            onChannelRemoved();
        }

        private void onChannelAdded(IVideoChannel channel, bool querySearchMode)
        {
            ChannelAdded.Call(this, channel, querySearchMode);
        }

        private void onChannelRemoved()
        {
            ChannelRemoved.Call(this);
        }

        private void onSearchingModeChanged(bool isSearchMode)
        {
            SearchingModeChanged.Call(this, isSearchMode);
        }
    }
}
