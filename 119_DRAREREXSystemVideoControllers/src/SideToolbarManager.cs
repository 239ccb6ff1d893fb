/*
 * Keeps the left and right side toolbars of a video monitor view and the right-side button panel
 * in step with what the current camera selection supports. UpdateSideButtonsVisibility is the main
 * entry point: it sets the PTZ, archive and event buttons, closes right panels that no longer
 * apply, and decides whether the button panel shows in video-wall mode. Event-panel filtering is
 * lazy. Camera-list changes, archive range changes and archive position updates mark the filters
 * dirty, and updateEventList pushes new filters to the event board only while the Events panel is
 * visible. Showing that panel later applies the pending change through the toolbar visibility
 * handler. The ArchiveController setter must run before Dispose, which unsubscribes from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norvivio.Bl.Domain;
using Norvivio.Bl.Events;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.SideToolbar;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Controllers.Monitor.BoardController;
using DRAREREX.System.Video.Controllers.Monitor.BoardController.EventFilters;
using DRAREREX.System.Video.Contracts;
using DRAREREX.System.Video.Contracts.Controllers.Archive;
using DRAREREX.System.Video.Contracts.Controllers.Monitor.BoardController;

namespace DRAREREX.System.Video.Controllers
{
    public class SideToolbarManager : ISideToolbarManager, IDisposable
    {
        private readonly ISideToolbar _sideLeftToolbar;
        private readonly ISideToolbar _sideRightToolbar;
        private readonly IRightSideButtonsPanel _rightSideButtonsPanel;
        private readonly bool _isExternalSetup;
        private IArchiveController _archiveController;
        /// <summary>
        /// Decides whether the telemetry panel reopens by itself when a PTZ-capable selection
        /// arrives. It starts true, and toPTZButton_Click sets it to false when the user closes the
        /// panel with the PTZ button.
        /// </summary>
        private bool _isTelemetryPanelWasOpened = true;
        private readonly bool _isVideoWallMode;
        /// <summary>
        /// The camera selection the event filters were last built from. It is compared with
        /// SequenceEqual, so a change in order also counts as a change.
        /// </summary>
        private readonly List<ICameraAdapter> _lastList = new List<ICameraAdapter>();
        /// <summary>
        /// The filters last sent to the event board; it stays null until the first push.
        /// </summary>
        private IEnumerable<EventFilterQuery> _lastFilter;
        /// <summary>
        /// Marks that the event board needs new filters; it stays set until a push actually
        /// succeeds.
        /// </summary>
        private bool _isEventPanelNeedToUpdate;

        public SideToolbarManager(
            ISideToolbar sideLeftToolbar,
            ISideToolbar sideRightToolbar,
            ISimpleButton toObjectTreeButton,
            IRightSideButtonsPanel controlPanel,
            EventBoardController eventBoardController,
            bool isMain)
        {
            _sideLeftToolbar = Guard.ArgumentNotNull(sideLeftToolbar, nameof(sideLeftToolbar));
            _sideRightToolbar = Guard.ArgumentNotNull(sideRightToolbar, nameof(sideRightToolbar));
            // Must not be null: its buttons are subscribed to just below, and later calls use it
            // without checks.
            _rightSideButtonsPanel = controlPanel;

            ToObjectTreeButton = toObjectTreeButton;

            _rightSideButtonsPanel.ToEventButton.Click += toEventButton_Click;
            _rightSideButtonsPanel.ToPTZButton.Click += toPTZButton_Click;

            EventBoardController = eventBoardController;

            _sideRightToolbar.PanelHide += toolbar_PanelVisibilityChanged;
            _sideRightToolbar.PanelShow += toolbar_PanelVisibilityChanged;

            _sideLeftToolbar.PanelHide += toolbar_PanelVisibilityChanged;
            _sideLeftToolbar.PanelShow += toolbar_PanelVisibilityChanged;
            // After the object tree panel hides, the tree button follows the button panel's
            // visibility, so in video-wall mode with the button panel hidden, the tree button
            // hides too.
            _sideLeftToolbar.PanelHide += (o, e) =>
            {
                if (ToObjectTreeButton != null)
                {
                    ToObjectTreeButton.IsVisible = _rightSideButtonsPanel.IsVisible;
                }
            };

            IUIOptions mco = ServiceLocator.GetInstance<IBusinessLayerProvider>().MainConfigurationManager.UIOptions;
            // The video-wall option is chosen by whether this manager serves the main monitor or
            // an additional one.
            _isVideoWallMode = isMain
                ? mco.UseVideoWallModeOnMainMonitor
                : mco.UseVideoWallModeOnAdditionMonitor;
            // In external setup, UpdateSideButtonsVisibility skips syncing the event filters.
            _isExternalSetup = ServiceLocator.GetInstance<IApplicationEnvironment>().IsExternalSetup;
        }

        public IRightSideButtonsPanel RightSideButtonsPanel => _rightSideButtonsPanel;

        public ISimpleButton ToObjectTreeButton { get; }

        public void Dispose()
        {
            _rightSideButtonsPanel.ToEventButton.Click -= toEventButton_Click;
            _rightSideButtonsPanel.ToPTZButton.Click -= toPTZButton_Click;
            // Requires the ArchiveController setter to have been called; otherwise
            // _archiveController is null here.
            _archiveController.RangeChanged -= archiveController_RangeChanged;
            _archiveController.ArchivePositionUpdated -=
                archiveController_ArchivePositionUpdated;
        }

        public DRAREREX.System.Video.Contracts.Controllers.Archive.IArchiveController ArchiveController
        {
            set
            {
                // Each assignment subscribes to the new controller, and Dispose unsubscribes only
                // from the last one assigned.
                _archiveController = value;
                _archiveController.RangeChanged += archiveController_RangeChanged;
                _archiveController.ArchivePositionUpdated += archiveController_ArchivePositionUpdated;
            }
        }

        public void UpdateSideButtonsVisibility(bool ptz, bool archive,
            bool open, bool max, bool isSearch, IEnumerable<ICameraAdapter> cameras)
        {
            _rightSideButtonsPanel.ToPTZButton.IsVisible = ptz;
            // HideRight closes the whole right toolbar, so this only runs when telemetry is the
            // panel showing and PTZ is no longer offered.
            if (!ptz && IsRightPanelVisible(SidePanelsType.Telemetry))
            {
                HideRight();
            }
            // Telemetry reopens only when open is requested, PTZ is available, the panel is not
            // already visible, and the user did not close it with the PTZ button.
            if (open && ptz && !IsRightPanelVisible(SidePanelsType.Telemetry)
                && _isTelemetryPanelWasOpened)
            {
                Show(SidePanelsType.Telemetry);
            }

            _rightSideButtonsPanel.ToArchiveButton.IsVisible = archive;
            // The event button follows the archive flag, not a flag of its own.
            _rightSideButtonsPanel.ToEventButton.IsVisible = archive;
            if (!archive && IsRightPanelVisible(SidePanelsType.Archive))
            {
                HideRight();
            }

            // The button panel hides only in video-wall mode with no maximized view, no search and
            // no right panel open. Example: video wall, max=false, isSearch=false, no right panel
            // → the panel hides and the tree button mirrors IsLeftPanelVisible.
            if (!_isVideoWallMode || max || isSearch || _sideRightToolbar.IsAnyPanelVisible())
            {
                _rightSideButtonsPanel.IsVisible = true;
                if (ToObjectTreeButton != null)
                {
                    ToObjectTreeButton.IsVisible = true;
                }
            }
            else
            {
                if (ToObjectTreeButton != null)
                {
                    ToObjectTreeButton.IsVisible = IsLeftPanelVisible;
                }

                _rightSideButtonsPanel.IsVisible = false;
            }

            // The archive-max button exists only on some panels. It is assigned only when the
            // value differs, and it is visible exactly when archive and max are both true.
            if (_rightSideButtonsPanel.ToArchiveMaxButton != null
                && _rightSideButtonsPanel.ToArchiveMaxButton.IsVisible != (archive && max))
            {
                _rightSideButtonsPanel.ToArchiveMaxButton.IsVisible = (archive && max);
            }

            if (!_isExternalSetup)
            {
                // Filters are rebuilt when the selection changed, or when filters rebuilt from the
                // unchanged selection differ from those last pushed. For example, a detector
                // enabled on the same camera adds queries, so the sequences differ. When
                // _lastFilter is null, the second test is skipped.
                if ((!_lastList.SequenceEqual(cameras))
                    || ((_lastFilter != null) && !_lastFilter.SequenceEqual(buildEventFilter(_lastList))))
                {
                    _lastList.Clear();
                    _lastList.AddRange(cameras);
                    _isEventPanelNeedToUpdate = true;
                    // This may only set the flag; if the Events panel is hidden, the push waits
                    // until it is shown.
                    updateEventList();
                }
            }
        }

        private void archiveController_RangeChanged(object o, EventArgs e)
        {
            _isEventPanelNeedToUpdate = true;
            updateEventList();
        }

        private void archiveController_ArchivePositionUpdated(object o, DataEventArgs<DateTime> e)
        {
            // This only marks the filters dirty while the Events panel is hidden; it never pushes.
            // The type check matches the cast updateEventList needs.
            if (!_sideRightToolbar.IsPanelVisible(SidePanelsType.Events) && EventBoardController is EventBoardController)
            {
                _isEventPanelNeedToUpdate = true;
            }
        }

        private void updateEventList()
        {
            if (!_isEventPanelNeedToUpdate)
            {
                return;
            }

            // While the panel is hidden, the flag stays set, so the next time the Events panel
            // shows, the push happens.
            if (_sideRightToolbar.IsPanelVisible(SidePanelsType.Events))
            {
                var eventBoardController = EventBoardController as EventBoardController;
                // If the board is not the concrete EventBoardController, the flag stays set and
                // the update remains pending.
                if (eventBoardController != null)
                {
                    // The filters are built from _lastList, the stored selection, not from an
                    // argument.
                    _lastFilter = buildEventFilter(_lastList);
                    eventBoardController.SetSelectedFilters(_lastFilter);
                    _isEventPanelNeedToUpdate = false;
                }
            }
        }

        /// <summary>
        /// Emits one query per occasional event type of each enabled detector on each camera that
        /// has a Camera. Face detectors get an extra Succeeded query per type. Example: one camera
        /// with one face detector that has two types gives 2 + 2 = 4 queries.
        /// </summary>
        private IEnumerable<EventFilterQuery> buildEventFilter(IEnumerable<ICameraAdapter> cameras)
        {
            var res = new List<EventFilterQuery>();

            cameras.Where(cameraAdapter => cameraAdapter.Camera != null).ForEach(cameraAdapter =>
            {
                // The camera is referenced by the adapter's Name used as the access point.
                var cameraRef = new ComponentRef
                {
                    AccessPoint = cameraAdapter.Name
                };

                // Detectors with no occasional events are skipped entirely; GetOccasionalEvents is
                // called again for the loop below.
                cameraAdapter.Camera.NblDetectors.Where(
                    detector => detector.Enabled && detector.GetOccasionalEvents().Any()).ForEach(detector =>
                {
                    var detectorRef = new ComponentRef
                    {
                        AccessPoint = detector.AccessPoint
                    };

                    foreach (var occasionalType in detector.GetOccasionalEvents())
                    {
                        var detectorKind = new KeyValuePair<string, string>(occasionalType.Id, occasionalType.Name);

                        // Types marked Occasional filter on the Occasional alert state; every
                        // other type filters on Began.
                        var filter = occasionalType.EventType ==
                                     DetectorEventInfo.Types.EventType.Occasional
                            ? new DetectorSystemEventFilter(cameraRef,
                                DetectorEvent.Types.AlertState.Occasional, detectorRef,
                                detectorKind)
                            : new DetectorSystemEventFilter(cameraRef,
                                DetectorEvent.Types.AlertState.Began, detectorRef,
                                detectorKind);

                        res.Add(filter.CreateEventFilterQuery(filter.Name));

                        if (detector.IsFaceDetector())
                        {
                            var filter1 = new DetectorSystemEventFilter(cameraRef,
                                DetectorEvent.Types.AlertState.Succeeded, detectorRef,
                                detectorKind);
                            res.Add(filter1.CreateEventFilterQuery(filter1.Name));
                        }
                    }
                });
            });

            // When nothing matches, the list holds one null entry instead of being empty.
            // SetSelectedFilters receives that list, and later SequenceEqual checks compare
            // against a one-element sequence.
            if (!res.Any())
            {
                res.Add(null);
            }

            return res;
        }

        public bool IsRightPanelVisible(SidePanelsType panelType)
        {
            return _sideRightToolbar.IsPanelVisible(panelType);
        }

        public bool IsRightPanelEnabled(SidePanelsType panelType)
        {
            return _sideRightToolbar.IsPanelEnabled(panelType);
        }

        /// <summary>
        /// A toolbar collapsed to zero width counts as hidden even when IsVisible is true.
        /// </summary>
        public bool IsLeftPanelVisible => _sideLeftToolbar.Size.Width > 0 && _sideLeftToolbar.IsVisible;

        /// <summary>
        /// The object tree is the only panel on the left toolbar; every other panel type goes to the
        /// right one.
        /// </summary>
        public void Show(SidePanelsType panelType)
        {
            if (panelType == SidePanelsType.ObjectTreePanel)
            {
                // Showing a panel that is already visible does nothing.
                if (!_sideLeftToolbar.IsPanelVisible(panelType))
                {
                    _sideLeftToolbar.ShowPanel(panelType);
                }
            }
            else
            {
                if (!_sideRightToolbar.IsPanelVisible(panelType))
                {
                    _sideRightToolbar.ShowPanel(panelType);
                }
            }
        }

        public void EnablePanel(SidePanelsType panelType, bool isEnable)
        {
            // Routes by panel type the same way Show does.
            if (panelType == SidePanelsType.ObjectTreePanel)
            {
                _sideLeftToolbar.EnablePanel(panelType, isEnable);
                return;
            }

            _sideRightToolbar.EnablePanel(panelType, isEnable);
        }

        public void ShowPTZBlockingInfo(bool enable, string text)
        {
            _sideRightToolbar.ShowPTZBlockingInfo(enable, text);
        }

        public void HideLeft()
        {
            _sideLeftToolbar.Hide();
        }

        public void HideRight()
        {
            // Hides the right toolbar whichever panel it holds.
            _sideRightToolbar.Hide();
        }

        private void toEventButton_Click(object sender, EventArgs e)
        {
            // The event button toggles: it closes the right toolbar if Events is showing and
            // otherwise opens the Events panel.
            if (_sideRightToolbar.IsPanelVisible(SidePanelsType.Events))
            {
                _sideRightToolbar.Hide();
                return;
            }

            _sideRightToolbar.ShowPanel(SidePanelsType.Events);
        }

        private void toPTZButton_Click(object sender, EventArgs e)
        {
            // Captures telemetry visibility before the toggle. A click while the panel is open
            // leaves _isTelemetryPanelWasOpened false, so UpdateSideButtonsVisibility will not
            // reopen it; a click while closed sets it true.
            var isTelemetryPanelWasClosed = _sideRightToolbar.IsPanelVisible(SidePanelsType.Telemetry);
            _isTelemetryPanelWasOpened = !isTelemetryPanelWasClosed;
            if (_sideRightToolbar.IsPanelVisible(SidePanelsType.Telemetry))
            {
                _sideRightToolbar.Hide();
                return;
            }

            _sideRightToolbar.ShowPanel(SidePanelsType.Telemetry);
        }

        private void toolbar_PanelVisibilityChanged(object o, DataEventArgs<SidePanelsType> e)
        {
            // Subscribed to show and hide on both toolbars. Listeners are notified first; then any
            // change to the Events panel flushes pending filters, which only takes effect if the
            // panel is now visible.
            CallHelper.Call(SidePanelVisibilityChanged, this, e.Data);
            if (e.Data == SidePanelsType.Events)
            {
                updateEventList();
            }
        }

        public event DataEventHandler<SidePanelsType> SidePanelVisibilityChanged;

        /// <summary>
        /// Stored as the interface; the event-filter code casts it back to EventBoardController and
        /// does nothing for other types.
        /// </summary>
        public IBoardController EventBoardController { get; }
    }
}
