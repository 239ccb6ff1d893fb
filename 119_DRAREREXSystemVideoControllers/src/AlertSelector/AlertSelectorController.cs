/*
 * Keeps a bounded, ordered strip of alert thumbnails in step with the active alerts of a set of
 * camera zones, and shows each one as a paused archive still or a short archive preview in a video
 * viewport. Start builds the alert table from each zone's current alerts that pass the state
 * filter and registers a video source for each shown alert. Only after that does it subscribe to
 * the zones' change streams. Two collections are shared by all handlers: _alertInfoCollection
 * holds tracked alerts by id, and _displayedAlerts holds the subset with thumbnails, sorted by its
 * comparer and trimmed to _maxAlertCount. Zone changes pass through zone_ActiveAlertsChanged into
 * add, update or remove paths, and the paths that change the shown alerts end by re-evaluating
 * NeedAttention.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.System.Video.Contracts.Controllers.AlertSelector;
using DRAREREX.System.Video.Contracts.Controls.AlertSelector;
using DRAREREX.System.Video.Contracts.Controls.CameraSelector;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Contracts.Model.AsyncProcessor;
using DRAREREX.System.Video.Controls.AlertSelector;
using DRAREREX.System.Video.Factories.Contracts;
using DRAREREX.System.Video.OpenGL.Model;
using DRAREREX.System.Video.OpenGL.ArchiveIterator;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using DynamicData;
using System.Reactive.Disposables;

using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Logging;

using garvito.ngp.BusinessLayer;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.System.Video.Controllers;
using DRAREREX.System.Video.Controllers.Monitor;

namespace DRAREREX.System.Video.Controllers.AlertSelector
{
    public class AlertSelectorController : IAlertSelectorController
    {
        #region Construction' area

        /// <summary>
        /// Create AlertSelectorController instance.
        /// </summary>
        /// <param name="alertSelectorView">Alert selector view interface (e.g. AlertSelector) presenter will communicate through.</param>
        /// <param name="maxAlertCount">Maximal amount of the alerts which can be displayed.</param>
        /// <param name="alertStateFilter">Defines state of the active alerts which need to be displayed.</param>
        /// <param name="needAttentionAlertState">State for the alert which attracts operator attention.</param>
        /// <param name="businessProvider">Used to request additional information and perform actions.</param>
        /// <param name="controlFactory">Get an instance of a control</param>
        /// <param name="videoRendererFactory">Get an instance of a IVideoRenderer.</param>
        public AlertSelectorController(IAlertSelectorView alertSelectorView, int maxAlertCount, AlertState alertStateFilter, AlertState needAttentionAlertState, IBusinessLayerProvider businessProvider, 
            IUIControlsFactory controlFactory, IVideoRendererFactory videoRendererFactory)
        {
            // Guard.ArgumentNotNull hands back its argument, so each value is checked and stored
            // in the same step.
            _view = Guard.ArgumentNotNull(alertSelectorView, "alertSelectorView");
            _businessProvider = Guard.ArgumentNotNull(businessProvider, "businessProvider");

            _maxAlertCount = maxAlertCount;
            _alertStateFilter = alertStateFilter;
            _needAttentionAlertState = needAttentionAlertState;
            // The builder starts from the view's current detector image keys and is re-styled from
            // view_SkinApplied whenever the view applies a skin.
            _thumbnailBuilder = new ThumbnailBuilder(controlFactory, videoRendererFactory, _view.DetectorImageKeys);

            // This handler is attached at construction, not in Start, so skin changes are followed
            // whether or not the controller is running, across repeated Start/Stop cycles.
            _view.SkinApplied += view_SkinApplied;
        }

        #endregion

        #region Controller' interface implementation

        public void Start(IEnumerable<ICameraAdapter> cameraAdapters, IVideoMonitorModel model)
        {
            Log.Debug("[AlertSelectorController]: begin starting");

            // A second Start without a Stop in between logs a failure and returns, leaving the
            // current state untouched.
            if (_isStarted)
            {
                Guard.LogAndFail("[AlertSelectorController]: Controller was started earlier");
                return;
            }

            _cameraAdapterCollection = Guard.ArgumentNotNull(cameraAdapters, "cameraAdapters");
            _videoModel = Guard.ArgumentNotNull(model, "model");
            _videoModel.ViewportUpdated += model_ViewportUpdated;

            _archiveIteratorAdapter = new ArchiveIteratorAdapter(_videoModel);

            // The camera count is only an initial capacity, and the dictionary grows when there
            // are more alerts than cameras.
            _alertInfoCollection = new Dictionary<Guid, IAlertInfo>(_cameraAdapterCollection.Count());
            // The index of a key in this list is the position used for its thumbnail in the view.
            // The list can briefly hold one more than _maxAlertCount, because showAlert adds an
            // entry before it trims the list.
            _displayedAlerts = new SortedList<IAlertInfo, IAlertThumbnail>(_maxAlertCount, new AlertInfoSortedListComparer());

            subscribeToView();
            // On this first fill every alert is new to _alertInfoCollection, so createAlertInfo
            // gives it viewport -1 and showAlert registers a fresh video source for it.
            fillAndShowAlertsCollection();
            findAlertThatNeedAttention();

            // Subscribing last pairs with SkipInitial in subscribeToZoneEvents: the fill above has
            // already shown the alerts that are present, and only later changes come through the
            // streams.
            subscribeToZoneEvents();

            Log.Debug("[AlertSelectorController]: end starting");
            // The flag is set only at the end, so if a step above throws, the controller counts as
            // stopped.
            _isStarted = true;
        }

        public void Stop()
        {
            Log.Debug("[AlertSelectorController]: begin stoping.");

            if (!_isStarted)
            {
                Guard.LogAndFail("[AlertSelectorController]: Controller not stoped");
                return;
            }

            // Handlers are detached before the thumbnails are cleared, so zone and view events can
            // no longer reach the collections being emptied.
            unsubscribeFromView();
            unsubscribeFromZoneEvents();
            _videoModel.ViewportUpdated -= model_ViewportUpdated;

            // This must come before _videoModel is nulled, because clearing removes each displayed
            // alert's video source through the model.
            clearDisplayedAlerts();

            _videoModel = null;

            Log.Debug("[AlertSelectorController] end stopping.");
            _isStarted = false;
        }

        #endregion

        #region Control of the controller state
        /// <summary>
        /// True between a completed Start and the next Stop. Both methods check it to turn away
        /// calls made out of order.
        /// </summary>
        private bool _isStarted;

        /// <summary>
        /// Raises when the operator selects an alert to see a related video data.
        /// </summary>
        public event DataEventHandler<IAlertInfo> AlertSelected;

        /// <summary>
        /// Raises when alert selector need attention.
        /// </summary>
        public event DataEventHandler<bool> NeedAttention;
        #endregion

        #region View-related

        private readonly IAlertSelectorView _view;
        private readonly int _maxAlertCount;
        private readonly TimeSpan _alertPreviewDuration;
        /// <summary>
        /// A bit mask of the alert states to show. isMatchedToAlertFilter shows how an alert's
        /// state is tested against it.
        /// </summary>
        private readonly AlertState _alertStateFilter;
        /// <summary>
        /// In findAlertThatNeedAttention this is compared for exact equality with an alert's state
        /// flags, not used as a mask.
        /// </summary>
        private readonly AlertState _needAttentionAlertState;

        #region Event handlers
        private void view_SkinApplied(object sender, EventArgs e)
        {
            _thumbnailBuilder.ApplyStyle(_view.DetectorImageKeys);
        }
        #endregion

        #endregion

        #region Data-related

        /// <summary>
        /// Tracked alerts by id, shown or not. Alerts trimmed from the strip stay here, so
        /// updateAlertSelectorView can bring them back when a slot frees up.
        /// </summary>
        private Dictionary<Guid, IAlertInfo> _alertInfoCollection;
        /// <summary>
        /// Key lookups, ordering and indexes in this list all go through
        /// AlertInfoSortedListComparer, not reference equality.
        /// </summary>
        private SortedList<IAlertInfo, IAlertThumbnail> _displayedAlerts;

        private IEnumerable<ICameraAdapter> _cameraAdapterCollection;
        private readonly IBusinessLayerProvider _businessProvider;
        /// <summary>
        /// Sets the archive, position and play speed for the thumbnails' viewports. A new one is
        /// built on each Start from the current video model.
        /// </summary>
        private ArchiveIteratorAdapter _archiveIteratorAdapter;

        #endregion

        #region Video-related

        private IVideoMonitorModel _videoModel;
        private readonly ThumbnailBuilder _thumbnailBuilder;

        #endregion

        /// <summary>
        /// The id of the alert the operator selected last. Preview play and stop do nothing for
        /// that alert's thumbnail. It stays Guid.Empty until the first selection.
        /// </summary>
        private Guid _selectedAlertId;

        /// <summary>
        /// Holds one subscription per camera zone. Clear in unsubscribeFromZoneEvents disposes them
        /// and leaves the container usable for the next Start.
        /// </summary>
        private readonly CompositeDisposable _zoneSubscriptions = new CompositeDisposable();

        #region Subscription

        private void subscribeToView()
        {
            _view.AlertSelected += view_AlertSelected;
            _view.ViewportSizeChanged += view_ViewportSizeChanged;

            _view.AlertPreviewPlay += view_AlertPreviewPlay;
            _view.AlertPreviewStop += view_AlertPreviewStop;
        }

        private void subscribeToZoneEvents()
        {
            foreach (var cameraAdapter in _cameraAdapterCollection)
            {
                cameraAdapter.IsConnectionBrokenChanged += cameraAdapter_IsConnectionBrokenChanged;
                var zoneCameraAdapter = cameraAdapter;
                // SkipInitial drops the first change set, which describes the zone's existing
                // alerts. Each later set goes to zone_ActiveAlertsChanged with the adapter it came
                // from, and that adapter becomes the sender for the alert handlers.
                _zoneSubscriptions.Add(cameraAdapter.Zone.ActiveAlerts.Connect().SkipInitial().ObserveOnMain()
                    .Subscribe(changes => zone_ActiveAlertsChanged(zoneCameraAdapter, changes)));
            }
        }

        private void unsubscribeFromView()
        {
            _view.AlertSelected -= view_AlertSelected;
            _view.ViewportSizeChanged -= view_ViewportSizeChanged;
            _view.AlertPreviewPlay -= view_AlertPreviewPlay;
            _view.AlertPreviewStop -= view_AlertPreviewStop;
        }

        private void unsubscribeFromZoneEvents()
        {
            foreach (var cameraAdapter in _cameraAdapterCollection)
            {
                cameraAdapter.IsConnectionBrokenChanged -= cameraAdapter_IsConnectionBrokenChanged;
            }
            // Clear disposes every zone subscription, which ends this controller's change streams.
            _zoneSubscriptions.Clear();
        }
        #endregion

        #region Methods

        /// <summary>
        /// An alert passes when all of its state flags lie inside the filter mask. With a filter of
        /// X|Y, a state of Y gives (X|Y)&amp;Y = Y and passes, while a state of Y|Z gives Y, which
        /// is not Y|Z, and fails.
        /// </summary>
        private bool isMatchedToAlertFilter(IAlert alert)
        {
            return (_alertStateFilter & alert.State.ToFlags()) == alert.State.ToFlags();
        }

        /// <summary>
        /// Find active alerts on the current site and show them.
        /// </summary>
        private void fillAndShowAlertsCollection()
        {
            // The lazy pair sequence is materialized once. ToDictionary throws if the same alert
            // key comes from two adapters, and the Add below throws if two alerts share an id.
            var zoneCameraPairs = getZoneAlertByCameraAdapterCollection().ToDictionary(p => p.Key, p => p.Value);

            foreach (var zoneCamera in zoneCameraPairs)
            {
                var info = createAlertInfo(zoneCamera.Key, zoneCamera.Value);
                _alertInfoCollection.Add(info.AlertId, info);
                showAlert(info);
            }
        }

        private void findAlertThatNeedAttention()
        {
            Log.Debug("[AlertSelectorController]: Find alert that need attention start.");
            // An alert counts when it passes the filter and its state flags equal
            // _needAttentionAlertState exactly. One such alert in any zone is enough, and
            // FirstOrDefault stops at the first match.
            bool attentionIsNeeded = _cameraAdapterCollection.SelectMany(cameraAdapter => cameraAdapter.Zone.ActiveAlerts.Items)
                .Where(currentAlert => isMatchedToAlertFilter(currentAlert) && currentAlert.State.ToFlags() == _needAttentionAlertState).FirstOrDefault() != null;
            Log.Debug("[AlertSelectorController]: Find alert that need attenshin finish. Attention is needed - {0}", attentionIsNeeded);

            // The event is raised on every evaluation, with true or false, even when the answer
            // has not changed.
            onNeedAttention(attentionIsNeeded);
        }

        /// <summary>
        /// Create a dictionary with pairs where key is an alert and value is a camera adapter of the corresponding zone.
        /// </summary>
        private IEnumerable<KeyValuePair<IAlert, ICameraAdapter>> getZoneAlertByCameraAdapterCollection()
        {
            // Each active alert of each adapter's zone is paired with that adapter. The filter
            // runs lazily, when the result is enumerated.
            return _cameraAdapterCollection.SelectMany
            (
                cameraAdapter => cameraAdapter.Zone.ActiveAlerts.Items, 
                (currentCameraAdapter, activeAlert) => new KeyValuePair<IAlert, ICameraAdapter>(activeAlert, currentCameraAdapter)
            )
            .Where(pair => isMatchedToAlertFilter(pair.Key));
        }

        private IAlertInfo createAlertInfo(IAlert alert, ICameraAdapter cameraAdapter)
        {
            string userName = getUserName(alert);

            IVideoData data = null;
            // For an alert that is already tracked, the viewport and video data of its previous
            // info carry over, so replacing the info on an update keeps the registered source. An
            // unknown alert gets -1 and null.
            int viewportNumber = getSource(alert, out data);

            var detector = alert.DetectorEvent;
            // The detector event decides, and NONE is used when there is none (the current alert has
            // no call-button initiator).
            DetectorType alarmType = detector == null ? DetectorType.NONE : detector.Type;

            return new AlertInfo(
                alert.Id, cameraAdapter, AlertProxy.GetWritingArchives(cameraAdapter, alert), alert.ArchiveName,
                alert.RaisedAt.ToLocalTime(), alert.Priority, alert.State, alarmType, detector, userName,
                AlertTooltip.GetAlertTooltipText(alert, detector, cameraAdapter)) { ViewportId = viewportNumber, Data = data };
        }

        /// <summary>
        /// -1 marks "no registered video source". showAlert, the preview handler, removeAlertSource
        /// and the connection handler all test for it.
        /// </summary>
        private int getSource(IAlert alert, out IVideoData videoData)
        {
            IAlertInfo alertInfo;
            if (_alertInfoCollection.TryGetValue(alert.Id, out alertInfo))
            {
                videoData = alertInfo.Data;
                return alertInfo.ViewportId;
            }

            videoData = null;
            return -1;
        }

        private static string getUserName(IAlert alert)
        {
            string result = null;

            // Only an exact Review state gives a reviewer name. Every other state, including
            // Review combined with other flags, gives null.
            if (alert.State.ToFlags() == AlertState.Review)
            {
                result = alert.Reviewer;

                if (String.IsNullOrEmpty(result))
                    Log.Debug("[AlertSelectorController]: Alert reviewer is null or empty");
            }

            return result;
        }

        private void onAlertSelected(IAlertInfo alertInfo)
        {
            // The delegate is copied to a local first, so a handler removed between the null check
            // and the call cannot cause a null invocation.
            DataEventHandler<IAlertInfo> handler = AlertSelected;

            if (handler != null)
            {
                handler(this, new DataEventArgs<IAlertInfo>(alertInfo));
            }
        }

        private void onNeedAttention(bool isNeedAttention)
        {
            DataEventHandler<bool> handler = NeedAttention;

            if (handler != null)
            {
                handler(this, new DataEventArgs<bool>(isNeedAttention));
            }
        }

        private void registerSource(IAlertInfo alertInfo)
        {
            IVideoData videoData;
            var cameraAdapter = alertInfo.Camera;
            // The source starts with an empty size. displayVideoSnapshot or the preview handler
            // later gives it the thumbnail's size.
            alertInfo.ViewportId = _videoModel.RegisterSource(cameraAdapter, Size.Empty, out videoData);
            alertInfo.Data = videoData;
        }

        private void displayVideoSnapshot(IAlertInfo alertInfo)
        {
            if (alertInfo == null)
            {
                Guard.LogAndFail("AlertInfo is null object.");
                return;
            }

            IAlertThumbnail alertThumbnail;
            // Only displayed alerts get a snapshot. The lookup uses the sorted list's comparer,
            // and nothing happens for an alert that is not in the list.
            if (_displayedAlerts.TryGetValue(alertInfo, out alertThumbnail))
            {
                var viewModel = _videoModel.GetSource(alertInfo.ViewportId);
                // The thumbnail's broken-connection state is copied from the source registered for
                // this viewport.
                alertThumbnail.SetConnectionBrokenState(viewModel.IsConnectionBroken);
                alertThumbnail.Frame.IsContentReceived = false;

                // The thumbnail shows a paused still from the alert's archive, taken at the
                // alert moment. The content-received state is reset first so that the next
                // viewport update counts as new content.
                _archiveIteratorAdapter.ConnectViewportToSingleArchive(alertInfo.ViewportId, alertInfo.Archives, new DRAREREX.BusinessLayer.Contracts.MediaSource.IVmdaSource[0], "");
                _archiveIteratorAdapter.ChangeArchivePosition(alertInfo.ViewportId, alertInfo.AlertDateTime, SeekPosition.Begin);
                _archiveIteratorAdapter.ChangeArchivePlaySpeed(alertInfo.ViewportId, new PlaySpeed(1, 1) { IsPause = true }, false);
                // The viewport was registered with an empty size, so it takes the thumbnail's size
                // as the last step.
                _videoModel.ChangeViewportSize(alertInfo.ViewportId, alertThumbnail.ViewportSize);
            }
        }

        private void showAlert(IAlertInfo alertInfo)
        {
            // Registration comes before the duplicate check, so an alert that is already displayed
            // but has no source gets one here as well.
            if (alertInfo.ViewportId == -1)
            {
                registerSource(alertInfo);
            }

            if (_displayedAlerts.ContainsKey(alertInfo))
                return;

            var alertThumbnail = _thumbnailBuilder.CreateThumbnail(alertInfo);

            // The thumbnail enters the sorted list before the view, and its index there becomes
            // its insertion position in the view, so both keep the same order.
            _displayedAlerts.Add(alertInfo, alertThumbnail);

            displayVideoSnapshot(alertInfo);

            int alertThumbnailIndex = _displayedAlerts.IndexOfKey(alertInfo);
            _view.Insert(alertThumbnail, alertThumbnailIndex);

            // Trimming runs after the insertion. If the new alert is itself the minimum under
            // IAlertInfo's default ordering, it is the one removed again.
            removeOldestAlertsFromView();
        }

        private void removeAlerts(IAlertInfo alertsToRemove)
        {
            // The alert leaves the tracked table first. Every other tracked alert already in Close
            // state is pruned with it, and then its thumbnail and video source go.
            _alertInfoCollection.Remove(alertsToRemove.AlertId);
            removeClosedAlerts();

            removeDisplayedAlert(alertsToRemove);
            removeAlertSource(alertsToRemove);
        }

        private void removeClosedAlerts()
        {
            if (_alertInfoCollection.Count == 0)
                return;

            // Entries are removed while the keys are walked, so the keys come through
            // CreateBufferedIterator instead of straight from the dictionary.
            var keys = _alertInfoCollection.Keys.CreateBufferedIterator();
            foreach (var key in keys)
            {
                if (_alertInfoCollection[key].State.ToFlags() == AlertState.Close)
                {
                    _alertInfoCollection.Remove(key);
                }
            }
        }

        private void updateAlert(IAlertInfo alertInfo)
        {
            IAlertThumbnail alertThumbnail;
            // The lookup uses the sorted list's comparer, so the fresh info built in
            // zone_AlertChanged is found only if the comparer ranks it equal to the stored entry.
            // If it is not found, the update is dropped.
            if (!_displayedAlerts.TryGetValue(alertInfo, out alertThumbnail))
                return;

            // The entry is removed and added again because the new info may sort to a different
            // place, while the old key would keep its old position.
            _displayedAlerts.Remove(alertInfo);

            alertThumbnail.ToolTipInfo.Title = alertInfo.Caption;
            alertThumbnail.ToolTipInfo.Text = alertInfo.Description;
            _thumbnailBuilder.UpdateThumbnail(alertThumbnail, alertInfo);
            // Tag now points at the fresh info, which the selection and preview handlers cast and
            // read.
            alertThumbnail.Tag = alertInfo;
            _displayedAlerts.Add(alertInfo, alertThumbnail);

            int alertThumbnailIndex = _displayedAlerts.IndexOfKey(alertInfo);
            // Move uses the index in the re-sorted list, so the view follows the new order.
            _view.Move(alertThumbnail, alertThumbnailIndex);
        }

        private void removeDisplayedAlert(IAlertInfo alertsToRemove)
        {
            // An alert in Review state keeps its video source when its thumbnail goes. Any other
            // state releases the source first.
            if (alertsToRemove.State.ToFlags() != AlertState.Review)
            {
                removeAlertSource(alertsToRemove);
            }

            IAlertThumbnail alertThumbnail;
            if (_displayedAlerts.TryGetValue(alertsToRemove, out alertThumbnail))
            {
                _view.Remove(alertThumbnail);
                _displayedAlerts.Remove(alertsToRemove);
                _videoModel.DisconnectViewport(alertsToRemove.ViewportId);
            }
        }

        private void removeAlertSource(IAlertInfo alertInfo)
        {
            // Resetting to -1 means that a second call for the same alert does nothing.
            if (alertInfo.ViewportId != -1)
            {
                _videoModel.RemoveSource(alertInfo.ViewportId);
                alertInfo.ViewportId = -1;
                alertInfo.Data = null;
            }
        }

        private void removeOldestAlertsFromView()
        {
            // With _maxAlertCount 4 and five thumbnails, one pass removes the minimum key and the
            // loop ends at four. Removed alerts stay in _alertInfoCollection.
            while (_displayedAlerts.Count > _maxAlertCount)
            {
                // Min uses IAlertInfo's default ordering, not the sorted list's comparer. A null
                // result ends the loop.
                var oldestAlert = _displayedAlerts.Keys.Min();

                if (oldestAlert == null)
                {
                    Log.Debug("[AlertSelectorController]: Alert info to remove is null.");
                    return;
                }

                removeDisplayedAlert(oldestAlert);
            }
        }

        private void updateAlertSelectorView()
        {
            Log.Debug("[AlertSelectorController]: Update alert selector view start.");
            // While there is room, each pass shows the greatest tracked alert that has no
            // thumbnail yet. The loop stops at the cap or when no candidate is left.
            while (_displayedAlerts.Count < _maxAlertCount)
            {
                var latestAlertInfoNotDisplayed = getLatestNotDisplayedAlert();

                if (latestAlertInfoNotDisplayed == null)
                    break;

                showAlert(latestAlertInfoNotDisplayed);
            }
            Log.Debug("[AlertSelectorController]: Update alert selector view finish.");
        }

        private IAlertInfo getLatestNotDisplayedAlert()
        {
            // Max returns null for an empty candidate set, and that null ends the refill loop.
            // Contains goes through the sorted list's comparer, while Max uses IAlertInfo's
            // default ordering.
            return _alertInfoCollection.Values.Where(alert => !_displayedAlerts.Keys.Contains(alert)).Max();
        }

        private void clearDisplayedAlerts()
        {
            // Inside the loop the list is only read, so its keys can be enumerated while
            // thumbnails and sources are removed. Both collections are emptied afterwards.
            foreach (var alertInfo in _displayedAlerts.Keys)
            {
                removeAlertSource(alertInfo);
                IAlertThumbnail thumbnail;
                if (_displayedAlerts.TryGetValue(alertInfo, out thumbnail))
                {
                    _view.Remove(thumbnail);
                }
            }

            _displayedAlerts.Clear();
            _alertInfoCollection.Clear();
        }
        #endregion

        #region Event handlers

        #region Event handlers for ViewModel
        private void model_ViewportUpdated(object sender, DataEventArgs<IEnumerable<int>> e)
        {
            if (_displayedAlerts.Values.Count > 0)
            {
                // e.Data lists the viewport ids that received new content. Each displayed
                // thumbnail on one of those viewports processes the update.
                var pairsToUpdate = _displayedAlerts.Where(pair => e.Data.Contains(pair.Key.ViewportId));

                foreach (var pair in pairsToUpdate)
                {
                    pair.Value.ProcessContentUpdate();
                }
            }
        }
        #endregion

        #region Event handlers for IAlertSelectorView
        void view_ViewportSizeChanged(object sender, ViewportSizeChangedEventArgs e)
        {
            // The new size is passed unchanged to the model for that viewport.
            _videoModel.ChangeViewportSize(e.ViewportId, e.NewSize);
        }

        private void view_AlertSelected(object sender, DataEventArgs<IAlertThumbnail> e)
        {
            // Tag is expected to hold the thumbnail's IAlertInfo, as updateAlert sets it. A tag of
            // any other type makes the cast throw.
            var selectedAlertInfo = (IAlertInfo)e.Data.Tag;

            // Storing the id makes later preview play and stop events on this alert do nothing.
            _selectedAlertId = selectedAlertInfo.AlertId;

            onAlertSelected(selectedAlertInfo);
        }

        private void view_AlertPreviewPlay(object sender, DataEventArgs<IAlertThumbnail> e)
        {
            var alertInfo = (IAlertInfo)e.Data.Tag;
            if (_selectedAlertId != alertInfo.AlertId)
            {
                // A source released earlier is registered again before the archive is connected.
                if (alertInfo.ViewportId == -1)
                {
                    registerSource(alertInfo);
                }

                // The preview starts SHIFT_FROM_ALERT before the alert moment, the beginning of the
                // window around it (the archive connection has no play range to loop in).
                var range = new TimeRange(alertInfo.AlertDateTime - AlertPreviewFiller.SHIFT_FROM_ALERT, alertInfo.AlertDateTime + AlertPreviewFiller.SHIFT_FROM_ALERT);
                _archiveIteratorAdapter.ConnectViewportToSingleArchive(alertInfo.ViewportId, alertInfo.Archives, new DRAREREX.BusinessLayer.Contracts.MediaSource.IVmdaSource[0], "");
                // Playback seeks from range.Begin with FirstFlag and then runs at PlaySpeed(1, 4).
                // With a shift of 30 seconds, for instance, an alert at 10:00:30 would start
                // playing from 10:00:00.
                _archiveIteratorAdapter.ChangeArchivePosition(alertInfo.ViewportId, range.Begin, SeekPosition.FirstFlag, true);
                _archiveIteratorAdapter.ChangeArchivePlaySpeed(alertInfo.ViewportId, new PlaySpeed(1, 4), false);

                // The viewport takes its size from the thumbnail that raised the event.
                _videoModel.ChangeViewportSize(alertInfo.ViewportId, e.Data.ViewportSize);
            }
        }

        private void view_AlertPreviewStop(object sender, DataEventArgs<IAlertThumbnail> e)
        {
            var alertInfo = (IAlertInfo)e.Data.Tag;
            if (_selectedAlertId != alertInfo.AlertId)
            {
                // Stopping a preview puts the thumbnail back on its paused still at the alert
                // moment.
                displayVideoSnapshot(alertInfo);
            }
        }
        #endregion

        #region Event handlers for ICameraAdapter
        void cameraAdapter_IsConnectionBrokenChanged(object sender, EventArgs e)
        {
            var cameraAdapter = sender as ICameraAdapter;

            // Every tracked alert with a source is checked, but only displayed thumbnails whose
            // registered source is the sender object itself get the new state.
            foreach (var alertInfo in _alertInfoCollection.Values)
            {
                if (alertInfo.ViewportId != -1)
                {
                    var source = _videoModel.GetSource(alertInfo.ViewportId);
                    if (source == sender)
                    {
                        IAlertThumbnail alertThumbnail;
                        if (_displayedAlerts.TryGetValue(alertInfo, out alertThumbnail))
                        {
                            alertThumbnail.SetConnectionBrokenState(cameraAdapter.IsConnectionBroken);
                        }
                    }
                }
            }
        }
        #endregion

        #region Event handlers for ISecuredZone

        private void zone_AlertChanged(object sender, DataEventArgs<IAlert> e)
        {
            Log.Debug("[AlertSelectorController]: Zone alert changed event handler start.");

            var alert = e.Data;

            // A change with no alert object is ignored.
            if(alert == null)
            {
                return;
            }

            var cameraAdapter = (ICameraAdapter)sender;
            IAlertInfo existingAlertInfo;
            // Whether the alert is new has to be settled here, because the table entry is
            // overwritten a few lines below.
            bool isAlertNew = !_alertInfoCollection.TryGetValue(alert.Id, out existingAlertInfo);
            // The info is built before the state checks because it carries over the viewport and
            // data of any existing info.
            IAlertInfo receivedAlertInfo = createAlertInfo(alert, cameraAdapter);

            // A Close for an alert that was never tracked is logged and ignored, and the table
            // stays unchanged.
            if (alert.State.ToFlags() == AlertState.Close)
            {
                if (isAlertNew)
                {
                    Log.Info("[AlertSelectorController] alert is new and alert state is closed. {0}", receivedAlertInfo);
                    return;
                }
            }
            Log.Debug("[AlertSelectorController] Alert changed  {0}", receivedAlertInfo);

            // New or known, matching or not, the fresh info enters the table here. The branches
            // below remove it again where it does not belong.
            _alertInfoCollection[receivedAlertInfo.AlertId] = receivedAlertInfo;
            existingAlertInfo = receivedAlertInfo;

            if (alert.State.ToFlags() == AlertState.Close)
            {
                if (!isAlertNew)
                {
                    // A tracked alert that turns Close leaves the table and the strip and its
                    // source is released. updateAlertSelectorView then fills the freed slot with
                    // the greatest remaining tracked alert.
                    removeAlerts(existingAlertInfo);
                    updateAlertSelectorView();
                }
                findAlertThatNeedAttention();
                Log.Debug("[AlertSelectorController]: Zone alert changed event handler finish.");
                return;
            }

            // A tracked alert whose new state falls outside the filter is removed in the same way.
            // A new alert that fails the filter is dropped from the table again, so it is never
            // tracked.
            if (!isMatchedToAlertFilter(alert))
            {
                if (!isAlertNew)
                {
                    removeAlerts(existingAlertInfo);
                    updateAlertSelectorView();
                    findAlertThatNeedAttention();
                }
                else
                {
                    _alertInfoCollection.Remove(receivedAlertInfo.AlertId);
                }
                Log.Debug("[AlertSelectorController]: Zone alert changed event handler finish.");
                return;
            }

            // A matching new alert gets a thumbnail and may push out the minimum. A matching known
            // alert keeps its thumbnail with refreshed text, tag and position.
            if (isAlertNew)
            {
                showAlert(receivedAlertInfo);
            }
            else
            {
                updateAlert(receivedAlertInfo);
            }

            findAlertThatNeedAttention();
            Log.Debug("[AlertSelectorController]: Zone alert changed event handler finish.");
        }

        /// <summary>
        /// The zone's active alerts as the older zone events: an alert added or changed, an alert gone.
        /// </summary>
        private void zone_ActiveAlertsChanged(ICameraAdapter cameraAdapter, IChangeSet<IAlert, Guid> changes)
        {
            foreach (var change in changes)
            {
                // Remove goes to zone_AlertMissed with the key. Every other reason, such as Add,
                // Update or Refresh, goes to zone_AlertChanged with the current alert, and the
                // adapter is passed as the sender that zone_AlertChanged casts back.
                if (change.Reason == ChangeReason.Remove)
                    zone_AlertMissed(cameraAdapter, new DataEventArgs<Guid>(change.Key));
                else
                    zone_AlertChanged(cameraAdapter, new DataEventArgs<IAlert>(change.Current));
            }
        }

        private void zone_AlertMissed(object sender, DataEventArgs<Guid> e)
        {
            Log.Debug("[AlertSelectorController]: Zone alert missed event handler start.");
            IAlertInfo alertInfo;
            // An id that is not tracked, for example one filtered out or never seen, is ignored.
            if (!_alertInfoCollection.TryGetValue(e.Data, out alertInfo))
            {
                return;
            }

            // These are the same removal, refill and attention steps used for a tracked alert that
            // turns Close.
            removeAlerts(alertInfo);
            updateAlertSelectorView();
            findAlertThatNeedAttention();
            Log.Debug("[AlertSelectorController]: Zone alert missed event handler finish.");
        }
        #endregion
        #endregion
    }
}
