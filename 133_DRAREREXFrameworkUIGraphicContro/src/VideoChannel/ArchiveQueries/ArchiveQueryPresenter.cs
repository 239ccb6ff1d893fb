/*
 * Keeps an archive-query view in step with a video channel and that channel's camera query
 * manager. The constructor and the channel events all end in updateViewState, which hides the view
 * or shows it and sets its background alpha, based on archive availability, monitoring mode,
 * selection and channel state. The query manager is replaced whenever the video source changes,
 * and its events are re-subscribed each time. A tab chosen in the view selects and runs a query
 * through the manager. The manager then asks the view to switch to that query's tab. Dispose
 * detaches every handler the constructor and setQueryManager attached.
 */
using DRAREREX.BusinessLayer.Contracts.ArchiveSearchQueryManager;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.ArchiveQueries;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using System;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.ArchiveQueries
{
    public class ArchiveQueryPresenter : IDisposable
    {
        private readonly IArchiveQueryView _view;
        /// <summary>
        /// Not readonly because it is replaced on each video-source change, and it may hold null
        /// when the camera has no query manager.
        /// </summary>
        private IQueryManager _queryManager;
        private readonly IVideoChannel _channel;

        public ArchiveQueryPresenter(IArchiveQueryView view, IVideoChannel channel)
        {
            _view = Guard.ArgumentNotNull(view, "view");
            _channel = Guard.ArgumentNotNull(channel, "channel");
            _view.QuerySelected += view_QuerySelected;
            _channel.VideoSourceChanged += channel_VideoSourceChanged;
            _channel.StateController.StateChanged += channel_StateChanged;
            _channel.View.SelectedChanged += channelView_SelectedChanged;
            _channel.MonitoringModeTypeChanged += channel_MonitoringModeTypeChanged;
            _channel.SearchPatternsChanged += channel_SearchPatternsChanged;
            // Runs before updateViewState so that updateView, reached through showView, already
            // sees the current manager.
            setQueryManager(_channel.Camera.QueryManager);
            updateViewState();
        }

        public void Dispose()
        {
            _view.QuerySelected -= view_QuerySelected;
            _channel.VideoSourceChanged -= channel_VideoSourceChanged;
            _channel.StateController.StateChanged -= channel_StateChanged;
            _channel.View.SelectedChanged -= channelView_SelectedChanged;
            _channel.MonitoringModeTypeChanged -= channel_MonitoringModeTypeChanged;
            _channel.SearchPatternsChanged -= channel_SearchPatternsChanged;
            // A null manager was never subscribed, so there is nothing to detach from it.
            if (_queryManager != null)
            {
                unsubscribeFromQueryManager();
                _queryManager = null;
            }
        }

        #region Event Handlers

        private void channel_SearchPatternsChanged(object sender, EventArgs e)
        {
            updateViewState();
        }

        private void channel_MonitoringModeTypeChanged(object sender, EventArgs e)
        {
            updateViewState();
        }

        private void channelView_SelectedChanged(object sender, EventArgs e)
        {
            updateViewState();
        }

        private void channel_StateChanged(object sender, EventArgs e)
        {
            updateViewState();
        }

        private void channel_VideoSourceChanged(object sender, EventArgs e)
        {
            // A new video source can bring a camera with a different query manager, so the
            // handlers are moved over before the view is refreshed.
            setQueryManager(_channel.Camera.QueryManager);
            updateViewState();
        }

        private void updateViewState()
        {
            VideoChannelStateType channelState = _channel.State;
            MonitoringModeType monitoringModeType = _channel.MonitoringModeType;

            // Any one of these hides the view: no archive, ConnectedSolo mode, or the channel not
            // selected.
            if (!_channel.IsArchiveAvailable || monitoringModeType == MonitoringModeType.ConnectedSolo || !_channel.View.IsSelected)
            {
                _view.IsVisible = false;
            }
            else
            {
                // A new search or source lookup clears the tab selection by passing an empty name.
                if (channelState == VideoChannelStateType.SearchRequested || channelState == VideoChannelStateType.FindSourcesRequested)
                    _view.ChangeSelectedTab(string.Empty);

                // States not listed here leave visibility and alpha as they already were. For
                // example, SearchRequested shows the view at alpha 200, while PlayerClosed shows
                // it at alpha 150.
                switch (channelState)
                {
                    case VideoChannelStateType.FindSourcesRequested:
                    case VideoChannelStateType.ResultDisplayVisible:
                    case VideoChannelStateType.PlayerClosed:
                        showView();
                        _view.BackgroundAlpha = 150;
                        break;
                    case VideoChannelStateType.SearchRequested:
                        showView();
                        _view.BackgroundAlpha = 200;
                        break;
                }
            }
        }

        #endregion

        private void setQueryManager(IQueryManager queryManager)
        {
            // Detaches the old manager first, so its events stop reaching this presenter after the
            // swap.
            if (_queryManager != null)
                unsubscribeFromQueryManager();

            _queryManager = queryManager;

            if (_queryManager != null)
            {
                subscribeToQueryManager();
                // With a null manager the tabs are not refreshed here.
                updateView();
            }
        }

        private void unsubscribeFromQueryManager()
        {
            _queryManager.QueriesChanged -= queryManager_QueriesChanged;
            _queryManager.ExecuteQueryRequested -= queryManager_ExecuteQueryRequested;
        }

        private void subscribeToQueryManager()
        {
            _queryManager.QueriesChanged += queryManager_QueriesChanged;
            _queryManager.ExecuteQueryRequested += queryManager_ExecuteQueryRequested;
        }

        private void showView()
        {
            // Tabs are refreshed before the view becomes visible.
            updateView();
            _view.IsVisible = true;
        }

        private void updateView()
        {
            // A selected query is passed only in the SearchRequested or ResultDisplayVisible
            // states and only when a manager exists. In FindSourcesRequested or PlayerClosed the
            // second argument is null.
            _view.UpdateQueryTabs(_channel.GetSearchPatternsEnabled(),
                _queryManager != null && (_channel.State == VideoChannelStateType.SearchRequested || _channel.State == VideoChannelStateType.ResultDisplayVisible)
                    ? _queryManager.SelectedQuery.Value
                    : null);
        }

        #region Query Manager Events

        private void queryManager_ExecuteQueryRequested(object sender, EventArgs e)
        {
            // Subscribed only while _queryManager is non-null, so it can be dereferenced here.
            _view.ChangeSelectedTab(_queryManager.SelectedQuery.Value.Name);
        }

        private void queryManager_QueriesChanged(object sender, EventArgs e)
        {
            updateView();
        }

        #endregion

        #region View Events

        private void view_QuerySelected(object sender, DRAREREX.Framework.Utility.DataEventArgs<string> e)
        {
            // Tab selections are ignored while the player is closed.
            if (_channel.State == VideoChannelStateType.PlayerClosed)
                return;

            // The query id carried by the event data is selected for the channel's camera and then
            // executed.
            _queryManager.SelectQueryById(_channel.Camera, e.Data);
            _queryManager.ExecuteCurrentQuery();
        }

        #endregion
    }
}
