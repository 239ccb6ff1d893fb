using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reactive.Disposables;
using System.Windows.Forms;

using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Horizontal;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.OEM;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;

using JetBrains.Annotations;

using TreeItemDescription = DRAREREX.Framework.UI.GraphicControls.UniversalControls.TreeItemDescription;

namespace DRAREREX.Framework.UI.GraphicControls.Timeline.Horizontal
{
    /// <summary>
    /// Horizontal interactive timeline.
    /// </summary>
    // ReSharper disable once TypeLacksDocumentationAttributeExplanation
    public class HorizontalTimeline : global::DRAREREX.Framework.UI.GraphicControls.Widget.Widget,
                                      IHorizontalTimeline
    {
        /* ReSharper disable InconsistentNaming */
        /// <summary>
        /// The size of thumbnail image.
        /// </summary>
        [NotNull]
        // ReSharper disable InconsistentNaming
        public static readonly Size THUMBNAIL_SIZE = new Size(256, 144);
        // ReSharper restore InconsistentNaming
        /* ReSharper restore InconsistentNaming */

        // Default request rate is 25 frame per second (one request per frame)
        // Once per 80 ms is equal to 12.5 requests per second.
        // It's a compromise between high rate and speed of loading, because if you send request every third frame,
        // then you can not load the low density archive faster.
        private const int FRAME_REQUEST_DELAY_IN_MILLISECONDS = 80;
        /// <summary>
        /// Skin for button to moving the cursor to the previous frame.
        /// </summary>
        public const string PREVIOUS_FRAME_BUTTON_SKIN_ID = "{248CBCEF-10CE-43FF-8AFD-8EBA345581E0}";
        /// <summary>
        /// Skin for button to moving the cursor to the next frame.
        /// </summary>
        public const string NEXT_FRAME_BUTTON_SKIN_ID = "{4FA20ACF-C92E-46B8-A17A-B22C590F63A8}";
        /// <summary>
        /// Skin for button to moving the cursor to the previous fragment.
        /// </summary>
        public const string PREVIOUS_FRAGMENT_BUTTON_SKIN_ID = "{1FCD0E0D-4696-49CA-8D0D-6EA4D41A011D}";
        /// <summary>
        /// Skin for button to moving the cursor to the next fragment.
        /// </summary>
        public const string NEXT_FRAGMENT_BUTTON_SKIN_ID = "{826B30A8-B408-4C72-98D2-9960C59D1E47}";
        /// <summary>
        /// Skin for button to start playing.
        /// </summary>
        public const string PLAY_BUTTON_SKIN_ID = "{B1D4D8A9-689D-4D6F-8CF5-23B158CAD132}";
        /// <summary>
        /// Skin for button to pause playing.
        /// </summary>
        public const string PAUSE_BUTTON_SKIN_ID = "{f632d759-1cb3-48cb-806e-507faaaf877c}";
        /// <summary>
        /// Skin for button increased play speed.
        /// </summary>
        public const string INCREASE_SPEED_BUTTON_SKIN_ID = "{0125c331-ddfc-413d-9a16-caf3b7a0cf8d}";
        /// <summary>
        /// Skin for button reduce play speed.
        /// </summary>
        public const string REDUCE_SPEED_BUTTON_SKIN_ID = "{04146ead-9456-4348-8181-7cf46038701b}";
        /// <summary>
        /// Skin for background under playback cursor.
        /// </summary>
        public const string CURSOR_BACKGROUND_SKIN_ID = "{6BBBE7AB-3A91-410F-A21A-CD889A7D76CE}";
        /// <summary>
        /// Skin for background under playback buttons.
        /// </summary>
        public const string PLAY_CONTROLS_BACKGROUND_SKIN_ID = "{F5CC45DF-7A1E-494C-8F7D-D0F7C52251F2}";
        /// <summary>
        /// Skin for  button to moving the cursor backward by user-defined period.
        /// </summary>
        public const string BACKWARD_TIMESPAN_BUTTON_SKIN_ID = "{CDFA54B2-652B-4D1E-8365-14DFC9BC01FE}";
        /// <summary>
        /// Skin for  button to moving the cursor forward by user-defined period.
        /// </summary>
        public const string FORWARD_TIMESPAN_BUTTON_SKIN_ID = "{3910B0F6-3D6F-40FF-B8DA-73D501C44742}";
        /// <summary>
        /// Skin for thumbnail.
        /// </summary>
        public const string THUMBNAIL_SKIN_ID = "{E1FE125A-C2E0-4C26-B70B-DA817861CE90}";
        private const float SECONDS_IN_ONE_PIXEL = 0.05f;

        /// <summary>
        /// Happens when the thumbnail visible is changed.
        /// </summary>
        public event DataEventHandler<bool> ThumbnailVisibleChanged;

        /// <summary>
        /// Happens when requested cursor time is changed.
        /// </summary>
        public event KeyValueDataEventHandler<DateTime, bool> CursorTimeChangeRequested;
        /// <summary>
        /// Happens when play button is pressed.
        /// </summary>
        public event EventHandler PlayRequested;
        /// <summary>
        /// Happens when increase speed button is pressed.
        /// </summary>
        public event EventHandler IncreaseSpeedRequested;
        /// <summary>
        /// Happens when decrease speed button is pressed.
        /// </summary>
        public event EventHandler DecreaseSpeedRequested;
        /// <summary>
        /// Happens when play with specific speed is requested
        /// </summary>
        public event DataEventHandler<float> PlayRequestedWithSpeed
        {
            // This control never raises speed-specific play requests; subscribers are ignored.
            add { }
            remove { }
        }
        /// <summary>
        /// Happens when pause button is pressed.
        /// </summary>
        public event EventHandler PauseRequested;
        /// <summary>
        /// Happens when the move to left button has been requested.
        /// </summary>
        public event EventHandler MoveToLeftRequested;
        /// <summary>
        /// Happens when move to begin of range requested.
        /// </summary>
        public event EventHandler MoveToBeginRequested;
        /// <summary>
        /// Happens when move to end of range requested.
        /// </summary>
        public event EventHandler MoveToEndRequested;
        /// <summary>
        /// Happens when the move to right button has been requested.
        /// </summary>
        public event EventHandler MoveToRightRequested;
        /// <summary>
        /// Happens when the time zone segment has moved to the next fragment.
        /// </summary>
        public event EventHandler MoveToNextFragmentRequested
        {
            add { _moveToNextFragment.Click += value; }
            remove { _moveToNextFragment.Click -= value; }
        }
        /// <summary>
        /// Happens when the time zone segment has moved to the previous fragment.
        /// </summary>
        public event EventHandler MoveToPreviousFragmentRequested
        {
            add { _moveToPreviousFragment.Click += value; }
            remove { _moveToPreviousFragment.Click -= value; }
        }
        /// <summary>
        /// Happens when the timespan move forward has been used.
        /// </summary>
        public event EventHandler MoveForwardTimeSpanRequested
        {
            add { _moveForwardTimeSpan.Click += value; }
            remove { _moveForwardTimeSpan.Click -= value; }
        }
        /// <summary>
        /// Happens when the timespan move backward has been used.
        /// </summary>
        public event EventHandler MoveBackwardTimeSpanRequested
        {
            add { _moveBackwardTimeSpan.Click += value; }
            remove { _moveBackwardTimeSpan.Click -= value; }
        }
        /// <summary>
        /// Happens when playback speed has been changed.
        /// </summary>
        public event EventHandler<ChainedMouseEventArgs> ChangeMoveTimeSpanRequested
        {
            add
            {
                _moveForwardTimeSpan.MouseWheel += value;
                _moveBackwardTimeSpan.MouseWheel += value;
            }
            remove
            {
                _moveForwardTimeSpan.MouseWheel -= value;
                _moveBackwardTimeSpan.MouseWheel -= value;
            }
        }

        /// <summary>
        /// Represents a logger for monitor errors.
        /// </summary>
        private ILogger Log
        {
            get { return Framework.BaseUtils.Logging.Log.WithContext(this); }
        }

        /// <summary>
        /// Happens when the timeline selection has been changed.
        /// </summary>
        public event EventHandler SelectionBorderChanged;
        /// <summary>
        /// Happens when the mouse time position has been changed.
        /// </summary>
        public event EventHandler MouseTimePositionChanged;

        private bool _playRequestAvailable = true;

        private DateTime _cursorTime;
        private TimeRange _range;
        [NotNull]
        private readonly IHorizontalTimelineRenderer _renderer;
        private Point _lastMouseMovePoint;
        private Point _lastMouseDownPoint;
        private DateTime _lastMouseDownTime;

        /// <summary>
        /// Gets or sets related SecuredZone
        /// </summary>
        public ISecuredZoneProxy SecuredZone { get; set; }

        private ISimpleButton _reduceSpeed;
        private ISimpleButton _increaseSpeed;
        private DateTime _lastPressedDown;
        private bool _moveToPreviousFragmentPressed;
        private bool _moveToPreviousFramePressed;
        private bool _moveToNextFragmentPressed;
        private bool _moveToNextFramePressed;
        private bool _mouseDownPressed;
        private DateTime _lastFrameRequestSent;
        private ISimpleButton _moveToPreviousFrame;
        private ISimpleButton _moveToNextFrame;
        private ISimpleButton _moveToPreviousFragment;
        private ISimpleButton _moveToNextFragment;
        private ISimpleButton _moveForwardTimeSpan;
        private ISimpleButton _moveBackwardTimeSpan;
        private IGraphicControl _exportLeftButton;
        private IGraphicControl _exportRightButton;
        private CheckTreeComboBox _archiveCombo;
        private readonly SpringLayout _layout;
        private IImageBox _cursorBackground;
        private IImageBox _controlsBackground;
        private ISimpleButton _playButton;
        private ISimpleButton _pauseButton;
        [NotNull]
        private readonly IGraphicControlsFactory _factory;
        private TimeRange _selection;
        private TimeRange _archiveRange;
        private DateTime _currentAlertTime;
        private bool _liveMode;
        private DateTime _updatedCursorTime;
        private bool _hasPermissionToSelectRange;

        private bool _pausePlayOnMove;

        private ISearchFragmentThumbnail _thumbnail;

        private IBaseRootPane _rootPane;

        private bool _showArchiveTimelineThumbnail;
        private volatile IDictionary<float, string> _timePoints;

        private readonly CompositeDisposable _cleanup = new CompositeDisposable();

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="renderer">Renderer.</param>
        /// <param name="controlsFactory">Graphic controls factory.</param>
        // ReSharper disable once SuggestBaseTypeForParameter
        // ReSharper disable once HideNonPublicMember.Global
        public HorizontalTimeline([NotNull] IHorizontalTimelineRenderer renderer, [NotNull] IGraphicControlsFactory controlsFactory)
            : base(renderer, controlsFactory.LayerFactory)
        {
            // Kept on the top layer (as the rollback timeline is), so its play buttons take the
            // mouse before the channel's elements view, which lies under them and traps presses.
            PossibleLayers = new List<IGraphicControlLayer>() { LayerFactory.GetTopLayer() };
            _factory = Guard.ArgumentNotNull(controlsFactory, "controlsFactory");
            _renderer = Guard.ArgumentNotNull(renderer, "renderer");

            _timePoints = new ConcurrentDictionary<float, string>();

            Style = new HorizontalTimelineStyle();

            Segments = new List<ISegmentWithRange>();
            WithoutArchiveSegments = new List<ISegmentWithRange>();

            // Called before any child control exists; it is safe only because HideThumbnail checks
            // for a null thumbnail.
            setCursorTime(DateTime.Now);

            _cleanup.Add(_renderer);

            createThumbnail();

            createPlayControlsBackground();

            createCursor();

            createMoveToFrameButtons();

            createChangeSpeedButtons();

            createPlayButton();

            createPauseButton();

            createArchiveTreeComboBox();

            // Layout constraints reference the buttons, so they must be created first.
            _layout = new SpringLayout();
            Layout = _layout;

            Layer = LayerFactory.GetVideoElementsLayer();

            setConstraints();
        }

        private void createThumbnail()
        {
            _thumbnail = _factory.CreateSearchFragmentThumbnail(THUMBNAIL_SKIN_ID,
                Guid.Empty,
                null,
                Guid.Empty,
                TimeRange.Empty,
                null,
                false,
                RectangleF.Empty,
                null);

            // The preview goes on the dialog layer so it draws above the video. It is disabled so
            // it does not take input.
            _thumbnail.PossibleLayers = new List<IGraphicControlLayer>() { _factory.LayerFactory.GetDialogLayer() };
            _thumbnail.IsEnabled = false;

            _thumbnail.VisibleChanged += thumbnail_VisibleChanged;
        }

        private void thumbnail_VisibleChanged(object sender, EventArgs e)
        {
            var thumbnail = sender as ISearchFragmentThumbnail;
            if (thumbnail != null)
            {
                ThumbnailVisibleChanged.Call(this, thumbnail.IsVisible);
            }
        }

        private void createArchiveTreeComboBox()
        {
            _archiveCombo = new CheckTreeComboBox(archiveDataSourceComparer, null, string.Empty, "HorizontalTimeline_DropDownArch", "ComboBox.Popup")
                            {
                                ReadOnly = true,
                                NeedSelection = true,
                                PopupAlignment = ContentAlignment.TopLeft
                            };
            _archiveCombo.SetFontParams(new FontParams(ThemeManager.CurrentTheme.GetShortSpaceFont(10f, FontStyle.Regular), OemUiTuning.HorizontalTimeLineArchiveReplicasTextColor), TextFormatFlags.EndEllipsis | TextFormatFlags.Right);
            Controls.Add(_archiveCombo);
        }

        /// <summary>
        /// Frame-step and play buttons show only while paused in archive mode; speed and pause
        /// buttons only while playing. Nothing shows in live mode.
        /// </summary>
        private void updateButtonsVisibility()
        {
            _moveToPreviousFrame.IsVisible =
                _moveToNextFrame.IsVisible =
                _playButton.IsVisible =
                !_liveMode && _playRequestAvailable;

            _controlsBackground.IsVisible =
                _moveBackwardTimeSpan.IsVisible =
                _moveForwardTimeSpan.IsVisible =
                _moveToPreviousFragment.IsVisible =
                _moveToNextFragment.IsVisible =
                !_liveMode;

            _increaseSpeed.IsVisible =
                _reduceSpeed.IsVisible =
                _pauseButton.IsVisible =
                !_liveMode && !_playRequestAvailable;

            // Assumes AddChangeSelectionButtons ran before LiveMode or PlayRequestAvailable is
            // set; otherwise these fields are null.
            _exportLeftButton.IsVisible =
                _exportRightButton.IsVisible =
                !_liveMode && _hasPermissionToSelectRange;

            // The archive choice is offered only when there is more than one source.
            _archiveCombo.IsVisible = _archiveCombo.Items.Count > 1 && !_liveMode;
        }

        /// <summary>
        /// Gets the time under the mouse pointer or <see cref="DateTime.MinValue"/> if there is none.
        /// </summary>
        public DateTime MouseTimePosition { get; private set; }

        /// <summary>
        /// Gets or sets real-time thumbnail visibility.
        /// </summary>
        public bool ShowArchiveTimelineThumbnail
        {
            get
            {
                // The preview is shown only in archive mode while paused, with a resolved time
                // under the pointer.
                return _showArchiveTimelineThumbnail && MouseTimePosition != DateTime.MinValue && !_liveMode && _playRequestAvailable;
            }
            set
            {
                if (_showArchiveTimelineThumbnail == value)
                {
                    return;
                }

                _showArchiveTimelineThumbnail = value;
                if (!_showArchiveTimelineThumbnail)
                {
                    // Turning previews off hides one that is already shown.
                    updateThumbnailLocation(null);
                }
            }
        }

        /// <summary>
        /// Fills archive combo.
        /// </summary>
        /// <param name="items">Items. First - Name and archive data source (if any), second - item color.</param>
        /// <param name="selectedItems">Selected items.</param>
        /// <exception cref="ArgumentException">if <param name="items"/> is null.</exception>
        public void FillArchiveCombo(IEnumerable<Pair<Pair<string, object>, Color>> items, IEnumerable<IArchiveDataSource> selectedItems)
        {
            // With an explicit checked set, selection is not required; it is re-required below
            // only when exactly one item is checked.
            if (selectedItems != null)
            {
                _archiveCombo.NeedSelection = false;
            }

            var description = items.Select(o => new TreeItemDescription(o.First.First, o.First.Second, false, tooltipTitle: String.Empty) { Checkable = true, TextColor = o.Second });
            _archiveCombo.CreateItems(description);

            // Count enumerates the projection again, building the descriptions a second time.
            _archiveCombo.IsVisible = description.Count() > 1 && !LiveMode;

            if (selectedItems != null)
            {
                CheckedArchiveComboItems = selectedItems;
            }
        }

        /// <summary>
        /// Gets or sets selected item in archive combo.
        /// </summary>
        public object SelectedArchiveComboItem
        {
            get
            {
               return _archiveCombo.SelectedData;                
            }
            set
            {
                _archiveCombo.SelectedData = value;
            }
        }

        /// <summary>
        /// Gets or sets archives which must be checked in archive combo.
        /// </summary>
        public IEnumerable<IArchiveDataSource> CheckedArchiveComboItems
        {
            get
            {
                return _archiveCombo.Items.Where(o =>
                {
                    TreeItem checkableItem = o as TreeItem;
                    return checkableItem.IsChecked;
                }).Select(o => o.Data as IArchiveDataSource);
            }
            set
            {
                _archiveCombo.Items.ForEach(o =>
                {
                    TreeItem checkableItem = o as TreeItem;
                    checkableItem.IsChecked = value.Contains(o.Data);
                });

                // A single checked archive also becomes the selected one.
                if (value.Count() != 1)
                {
                    return;
                }

                SelectedArchiveComboItem = value.First();
                _archiveCombo.NeedSelection = true;
            }
        }

        /// <summary>
        /// Happens when the archive combo item has been selected.
        /// </summary>
        public event EventHandler ArchiveComboItemSelected
        {
            add
            {
                _archiveCombo.ItemSelected += value;
            }
            remove
            {
                _archiveCombo.ItemSelected -= value;
            }
        }
        /// <summary>
        /// Happens when the state of archive combo item has been changed.
        /// </summary>
        public event EventHandler ArchiveComboItemCheckedChanged
        {
            add
            {
                _archiveCombo.ItemButtonCheckedChanged += value;
            }
            remove
            {
                _archiveCombo.ItemButtonCheckedChanged -= value;
            }
        }

        /// <summary>
        /// The alert date and time has been updated.
        /// </summary>
        /// <param name="time">The last alert time.</param>
        /// <param name="securedZone"></param>
        public void SetCurrentAlertTime(DateTime time, ISecuredZoneProxy securedZone)
        {
            SecuredZone = securedZone;
            _currentAlertTime = time;
            updateCurrentAlertTime(SecuredZone.HasActiveAlert);
        }

        /// <summary>
        /// Sets the segments and the without archive segments.
        /// </summary>
        /// <param name="segments">Segments.</param>
        /// <param name="withoutArchiveSegments">Without archive segments.</param>
        public void SetSegments(IEnumerable<ISegmentWithRange> segments, IEnumerable<ISegmentWithRange> withoutArchiveSegments)
        {
            Segments = Guard.ArgumentNotNull(segments, "segments");
            WithoutArchiveSegments = Guard.ArgumentNotNull(withoutArchiveSegments, "withoutArchiveSegments");
            updateTimePoints();
        }

        /// <summary>
        /// Updates the current alert time offset.
        /// </summary>
        private void updateCurrentAlertTime(bool hasAlert = false)
        {
            // The alert marker is clamped to the control bounds; -1 means there is no active
            // alert.
            CurrentAlertTimeOffset =
                hasAlert
                    ? Math.Max(Bounds.Left, Math.Min(Bounds.Right, GetOffsetForTime(_currentAlertTime)))
                    : -1;
        }

        #region IHorizontalTimeline Members

        /// <summary>
        /// Gets the style parameters for horizontal timeline control.
        /// </summary>
        [NotNull]
        public IHorizontalTimelineStyle Style { get; set; }

        /// <summary>
        /// Gets a seconds in one pixel.
        /// </summary>
        public float SecondsInOnePixel
        {
            get { return SECONDS_IN_ONE_PIXEL; }
        }

        /// <summary>
        /// Gets or sets the selection zone.
        /// </summary>
        [NotNull]
        public TimeRange Selection
        {
            get
            {
                return _selection;
            }
            set
            {
                if (_selection == value)
                {
                    return;
                }

                _selection = value;
                updateSelectionBorders();
            }
        }

        /// <summary>
        /// Gets or sets the archive range.
        /// </summary>
        [NotNull]
        public TimeRange ArchiveRange
        {
            get { return _archiveRange; }
            set
            {
                if (_archiveRange == value)
                {
                    return;
                }

                _archiveRange = value;
                updateArchiveBorders();
            }
        }

        /// <summary>
        /// Gets the X offset for the last alert time.
        /// </summary>
        public float CurrentAlertTimeOffset { get; private set; }

        /// <summary>
        /// Gets cursor time.
        /// </summary>
        [NotNull]
        public DateTime CursorTime
        {
            get { return _cursorTime; }
        }

        /// <summary>
        /// Gets the offset of the cursor.
        /// </summary>
        public float CursorXOffset
        {
            get { return ClientSize.Width/2f; }
        }


        /// <summary>
        /// Gets or sets the current timeline range.
        /// </summary>
        [NotNull]
        public TimeRange Range
        {
            get { return _range; }
            set
            {
                if (_range == value)
                {
                    return;
                }

                _range = value;

                updateArchiveBorders();
                updateSelectionBorders();

                updateCurrentAlertTime(SecuredZone != null && SecuredZone.HasActiveAlert);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show play request button or not.
        /// </summary>
        public bool PlayRequestAvailable
        {
            get { return _playRequestAvailable; }
            set
            {
                _playRequestAvailable = value;
                HideThumbnail();
                updateButtonsVisibility();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the live mode has been activated.
        /// </summary>
        public bool LiveMode
        {
            get { return _liveMode; }
            set
            {
                _liveMode = value;
                updateButtonsVisibility();
            }
        }

        /// <summary>
        /// Gets the selection border [beginOffset, endOffset].
        /// </summary>
        public Pair<float, float> SelectionBorder { get; private set; }

        /// <summary>
        /// Gets the offset of archive range border.
        /// </summary>
        public float ArchiveBorder { get; private set; }

        /// <summary>
        /// Gets the dictionary with time points.
        /// Key: time point offset, value: time string.
        /// </summary>
        public IDictionary<float, string> TimePoints
        {
            get { return _timePoints; }
        }

        /// <summary>
        /// Gets the collection of segments.
        /// </summary>
        [NotNull]
        public IEnumerable<ISegmentWithRange> Segments { get; private set; }

        /// <summary>
        /// Gets the collection of all archive segments.
        /// </summary>
        [NotNull]
        public IEnumerable<ISegmentWithRange> WithoutArchiveSegments { get; private set; }

        /// <summary>
        /// Gets the offset for specified time using segments which are before the cursor time and its time offset correction.
        /// </summary>
        /// <param name="time">Time to get offset.</param>
        /// <param name="beforeCursorTimeSegments">Segments which were before the cursor time.</param>
        /// <param name="afterCursorTimeSegments">Segments which were after the cursor time.</param>
        /// <returns>Offset for time.</returns>
        public float GetOffsetForTime(
            DateTime time, IEnumerable<ISegmentWithRange> beforeCursorTimeSegments, IEnumerable<ISegmentWithRange> afterCursorTimeSegments)
        {
            float offsetCorrection;
            // The right-half correction is used only for times strictly after the cursor; a time
            // equal to the cursor takes the left path, which finds no gaps.
            time =
                (time > CursorTime)
                    ? correctTimeForRightHalf(time, afterCursorTimeSegments, out offsetCorrection)
                    : correctTimeForLeftHalf(time, beforeCursorTimeSegments, out offsetCorrection);

            return GetOffsetForTime(time, offsetCorrection);
        }

        /// <summary>
        /// Gets the offset for specified time.
        /// </summary>
        /// <param name="time">Time to get offset.</param>
        /// <returns>Offset for time.</returns>
        public float GetOffsetForTime(DateTime time)
        {
            float offsetCorrection;
            time =
                (time > CursorTime)
                    ? correctTimeForRightHalf(time, GetSegmentsAfterCursorTime(WithoutArchiveSegments), out offsetCorrection)
                    : correctTimeForLeftHalf(time, GetSegmentsBeforeCursorTime(WithoutArchiveSegments), out offsetCorrection);

            return GetOffsetForTime(time, offsetCorrection);
        }

        /// <summary>
        /// Gets the offset for specified time using its timeOffset correction.
        /// </summary>
        /// <param name="time">Time to get offset.</param>
        /// <param name="offsetCorrection">Time offset correction.</param>
        /// <returns>Offset for time.</returns>
        public float GetOffsetForTime(DateTime time, float offsetCorrection)
        {
            // Linear mapping: the cursor sits at the centre, and each pixel is 0.05 s (20 px per
            // second). The gap correction is added on top.
            return CursorXOffset + (float)(time - CursorTime).TotalSeconds / SECONDS_IN_ONE_PIXEL + offsetCorrection;
        }

        /// <summary>
        /// Gets time for <see cref="offset"/>.
        /// </summary>
        /// <param name="offset">Offset.</param>
        /// <param name="timeFound">True if time found.</param>
        /// <returns>Time for offset or current time if time can not be found.</returns>
        public DateTime GetTimeForOffset(float offset, out bool timeFound)
        {
            DateTime time;
            // Both the gap segments and the drawn Archive and Motion segments are searched, so any
            // pixel over recorded or missing footage resolves to a time.
            timeFound = tryGetTimeForOffset(offset, WithoutArchiveSegments.Union(Segments.Where(s => s.Type == SegmentTypeUI.Archive || s.Type == SegmentTypeUI.Motion)), out time);

            return time;
        }

        /// <summary>
        /// Gets or sets a value indicating whether timeline animation is active.
        /// </summary>
        public bool IsAnimationActive { get; set; }

        /// <summary>
        /// Updates the cursor time while mouse is down.
        /// </summary>
        /// <param name="newCursorTime">New cursor time.</param>
        /// <param name="segments">Segments which must be updated.</param>
        /// <param name="withoutArchiveSegments">Without archive segments which must be updated.</param>
        public void UpdateCursorTime(DateTime newCursorTime, [NotNull] IEnumerable<ISegmentWithRange> segments, [CanBeNull] IEnumerable<ISegmentWithRange> withoutArchiveSegments = null)
        {
            _updatedCursorTime = newCursorTime;

            if (MouseTimePosition != DateTime.MinValue)
            {
                MouseTimePosition = DateTime.MinValue;
                onMouseTimePositionChanged();
            }

            if (Capture)
            {
                return;
            }

            var update = false;
            if (_cursorTime != newCursorTime)
            {
                _cursorTime = newCursorTime;
                update = true;
            }

            if (segments != null)
            {
                Segments = segments;
                update = true;
            }

            if (withoutArchiveSegments != null)
            {
                WithoutArchiveSegments = withoutArchiveSegments;
                update = true;
            }
            else if (!WithoutArchiveSegments.Any())
            {
                WithoutArchiveSegments = new List<ISegmentWithRange>();
                update = true;
            }

            if (!update)
            {
                return;
            }

            // If the time marks could not be rebuilt because the control has no size, at least
            // repaint.
            if (!updateTimePoints())
            {
                invalidate();
            }
        }

        /// <summary>
        /// Gets the segments which end after the cursor time.
        /// </summary>
        /// <param name="segments">Segments to test.</param>
        /// <returns>Collection of segments which end after <see cref="CursorTime"/>.</returns>
        public IEnumerable<ISegmentWithRange> GetSegmentsAfterCursorTime(IEnumerable<ISegmentWithRange> segments)
        {
            // Returned in the given order, so the right half walks gaps outward from the cursor.
            return segments.Where(segment => segment.Range.End > CursorTime).ToList();
        }

        /// <summary>
        /// Gets the segments which are a before the cursor time.
        /// </summary>
        /// <param name="segments">Segments to test.</param>
        /// <returns>Collection of segments which are before <see cref="CursorTime"/>.</returns>
        public IEnumerable<ISegmentWithRange> GetSegmentsBeforeCursorTime(IEnumerable<ISegmentWithRange> segments)
        {
            // Reversed so the left half walks gaps from the cursor outward, assuming the input is
            // in time order.
            return segments.Where(segment => segment.Range.Begin < CursorTime).Reverse().ToList();
        }

        /// <summary>
        /// Gets the size for without archive fragment.
        /// </summary>
        /// <param name="span">Time span for fragment</param>
        /// <returns>Width of without archive fragment</returns>
        public int GetWithoutArchiveFragmentImageWidth(TimeSpan span)
        {
            return ResourceManager.GetResourceSize(GetWithoutArchiveFragmentImage(span)).Width - Style.HoleImagePadding.Horizontal;
        }

        /// <summary>
        /// Gets the resource name for without archive fragment.
        /// </summary>
        /// <param name="span">The size of time span.</param>
        /// <returns>Resource name</returns>
        public string GetWithoutArchiveFragmentImage(TimeSpan span)
        {
            if (Math.Abs(span.TotalHours) < 1)
            {
                return Style.ArchiveHoleInMinutesImage;
            }

            if (Math.Abs(span.TotalDays) < 1)
            {
                return Style.ArchiveHoleInHoursImage;
            }

            return Style.ArchiveHoleInDaysImage;
        }

        /// <summary>
        /// Returns timeline length in seconds.
        /// </summary>
        /// <returns>Length in seconds.</returns>
        public float GetTimelineLengthInSeconds()
        {
            return Width * SECONDS_IN_ONE_PIXEL;
        }

        /// <summary>
        /// Adds the buttons for selecting export range of the time line.
        /// </summary>
        /// <param name="leftButton">The button to control left export range border.</param>
        /// <param name="rightButton">The button to control right export range border.</param>
        /// <param name="hasPermissionToSelectRange">Indicates if user has permission to use export buttons.</param>
        public void AddChangeSelectionButtons(IGraphicControl leftButton, IGraphicControl rightButton, bool hasPermissionToSelectRange)
        {
            _hasPermissionToSelectRange = hasPermissionToSelectRange;

            _exportLeftButton = Guard.ArgumentNotNull(leftButton, "leftButton");
            _exportRightButton = Guard.ArgumentNotNull(rightButton, "rightButton");

            if (!Controls.Contains(leftButton))
            {
                Controls.Add(leftButton);
                _layout.SetConstraint(Edge.Right, leftButton, -5, Edge.Left, _moveBackwardTimeSpan);
                _layout.SetConstraint(Edge.CenterY, leftButton, 0, Edge.CenterY, _moveBackwardTimeSpan);
                leftButton.Layer = LayerFactory?.GetVideoElementsLayer();
            }

            if (!Controls.Contains(rightButton))
            {
                Controls.Add(rightButton);
                _layout.SetConstraint(Edge.Left, rightButton, 5, Edge.Right, _moveForwardTimeSpan);
                _layout.SetConstraint(Edge.CenterY, rightButton, 0, Edge.CenterY, _moveForwardTimeSpan);
                rightButton.Layer = LayerFactory?.GetVideoElementsLayer();
            }
        }

        /// <summary>
        /// Disposes of the object.
        /// </summary>
        public override void Dispose()
        {
            // The thumbnail lives in the root pane, not in Controls, so it must be removed and
            // disposed here.
            if (IsDisposed)
            {
                return;
            }

            if (_rootPane != null)
            {
                _rootPane.Controls.Remove(_thumbnail);
            }

            _thumbnail.VisibleChanged -= thumbnail_VisibleChanged;
            _thumbnail.Dispose();

            // Disposes the renderer registered in the constructor.
            _cleanup.Dispose();

            base.Dispose();
        }

        /// <summary>
        /// Processes mouse leaving from the control.
        /// </summary>
        public override void ProcessMouseLeave()
        {
            HideThumbnail();
            base.ProcessMouseLeave();
        }

        /// <summary>
        /// Processes down mouse event.
        /// </summary>
        /// <param name="e">Event args.</param>
        public override void ProcessMouseDown(ChainedMouseEventArgs e)
        {
            if (_liveMode)
            {
                var point = e.Location;
                if (point.Y < Style.SegmentYOffset)
                {
                    return;
                }
            }

            // Capture makes later moves drag the cursor. _updatedCursorTime is seeded so that a
            // release without a newer update restores this time.
            _mouseDownPressed = true;

            Capture = true;
            _updatedCursorTime = CursorTime;
            _lastMouseMovePoint = _lastMouseDownPoint = e.Location;
            _lastMouseDownTime = DateTime.Now;

            IsAnimationActive = true;

            e.Trapped = true;

            HideThumbnail();

            base.ProcessMouseDown(e);
        }

        /// <summary>
        /// Processes mouse move event.
        /// </summary>
        /// <param name="e">Event args.</param>
        public override void ProcessMouseMove(ChainedMouseEventArgs e)
        {
            // Any move cancels the long-press seek.
            _mouseDownPressed = false;

            if (Capture)
            {
                HideThumbnail();

                // Dragging during playback pauses it once; playback is resumed on release.
                if (_pauseButton.IsVisible)
                {
                    PauseRequested.Call(this);
                    _pausePlayOnMove = true;
                }

                // The cursor follows the drag locally, and each step is sent as a drag request.
                var time = GetTimeForOffset(getOffset(e.Location.X), out bool _);
                setCursorTime(time);
                onCursorTimeChangeRequested(time, true);
                _lastMouseMovePoint = e.Location;
            }
            else
            {
                changeMouseTimePosition(e);
            }

            e.Trapped = true;
            base.ProcessMouseMove(e);
        }

        /// <summary>
        /// Processes up mouse event.
        /// </summary>
        /// <param name="e">Event args.</param>
        public override void ProcessMouseUp(ChainedMouseEventArgs e)
        {
            _mouseDownPressed = false;
            HideThumbnail();

            if (Capture)
            {
                Capture = false;
                // Restores the last time pushed from outside during the drag, then asks for the
                // time under the release point, unless the release happened over the archive
                // combo.
                setCursorTime(_updatedCursorTime);

                if (!_archiveCombo.Bounds.Contains(e.Location))
                {
                    var time = GetTimeForOffset(getOffset(e.Location.X), out bool _);
                    onCursorTimeChangeRequested(time);
                }

                // Resumes playback paused by the drag.
                if (_pausePlayOnMove)
                {
                    _pausePlayOnMove = false;
                    PlayRequested.Call(this);
                }
            }

            e.Trapped = true;
            base.ProcessMouseUp(e);
        }

        /// <summary>
        /// Updates the thumbnail texture.
        /// </summary>
        /// <param name="position">The timestamp of the frame selected onto timeline.</param>
        /// <param name="texture">The texture to show onto the thumbnail.</param>
        /// <param name="trackingObjects">Collection of detected objects</param>
        /// <param name="privacyMaskSettings">Privacy mask settings.</param>
        /// <param name="watermark">The text to display as the frame watermark.</param>
        public void UpdateThumbnail([NotNull] DateTime position,
            [NotNull] IVideoTexture texture,
            [CanBeNull] IEnumerable<IDetectorTrackingObject> trackingObjects,
            [CanBeNull] IPrivacyMaskSettings privacyMaskSettings,
            [CanBeNull] string watermark)
        {
            // The texture is captured before it is handed to the thumbnail; the string tags this
            // owner.
            texture.CaptureTexture("HorizontalTimeline");

            _thumbnail.SetContent(position, texture, trackingObjects, privacyMaskSettings, watermark);
        }

        /// <summary>
        /// Hides the frame thumbnail.
        /// </summary>
        public void HideThumbnail()
        {
            // Does nothing if the preview is already hidden, so the many callers stay cheap.
            if (_thumbnail == null || !_thumbnail.IsVisible)
            {
                return;
            }

            updateThumbnailLocation(null);
            _thumbnail.ClearContent();
            _thumbnail.Text = string.Empty;
        }

        /// <summary>
        /// Displays a loading icon in place of the thumbnail image.
        /// </summary>
        /// <param name="position">Time to show loading icon for</param>
        public void ShowThumbnailLoading(DateTime position)
        {
            _thumbnail.ShowLoading(position);
        }

        #endregion

        /// <summary>
        /// Sets the buttons ToolTips depending on TimeSpan of move button
        /// </summary>
        /// <param name="moveTomeSpan">The time span.</param>
        public void UpdateMoveButtonsToolTips(TimeSpan moveTomeSpan)
        {
            _moveBackwardTimeSpan.ToolTipInfo.Title = StringResources.PlayControl_MoveBackwardTimeStampButton_ToolTipTitleFormat(moveTomeSpan.TotalSeconds);
            _moveForwardTimeSpan.ToolTipInfo.Title = StringResources.PlayControl_MoveForwardTimeStampButton_ToolTipTitleFormat(moveTomeSpan.TotalSeconds);
        }

        /// <summary>
        /// Processes a new frame received.
        /// </summary>
        public void FrameReceived()
        {
            // Frames arriving during a press keep the animation running until the press is
            // resolved.
            if (_mouseDownPressed)
            {
                IsAnimationActive = true;
            }
        }

        /// <summary>
        /// Called when skin for this control has been applied.
        /// </summary>
        protected override void OnSkinApplied()
        {
            base.OnSkinApplied();
            // Height is fixed at 43 px after skinning; the width is left to the layout.
            Size = new Size(0, 43);
        }

        /// <summary>
        /// Is being executed before <see cref="GraphicControl.SizeChanged"/> event is been fired.
        /// </summary>
        protected override void OnSizeChanged()
        {
            HideThumbnail();
            base.OnSizeChanged();
        }

        /// <summary>
        /// This method is called when a new location has been set to the control.
        /// </summary>
        protected override void OnLocationChanged()
        {
            HideThumbnail();
            base.OnLocationChanged();
        }

        /// <summary>
        /// Is being executed before <see cref="LostFocus"/> event is been fired.
        /// </summary>
        protected override void OnLostFocus()
        {
            HideThumbnail();
            base.OnLostFocus();
        }

        /// <summary>
        /// Is being executed before <see cref="GraphicControl.VisibleChanged"/> event is fired.
        /// </summary>
        protected override void OnVisibleChanged()
        {
            HideThumbnail();
            base.OnVisibleChanged();
        }

        /// <summary>
        /// Draws itself using specified graphics.
        /// </summary>
        /// <param name="graphics">Graphics.</param>
        /// <param name="selector">The layer selector.</param>
        protected override void OnDraw(IGraphics graphics, ILayerSelector selector)
        {
            base.OnDraw(graphics, selector);

            _renderer.Draw(this);
        }

        /// <summary>
        /// Processes preparations before rendering.
        /// </summary>
        protected override void ProcessPrepareScene()
        {
            // Runs every frame. It turns held buttons and held mouse presses into repeated
            // requests, and turns animation off once nothing is held.
            base.ProcessPrepareScene();

            // Frame stepping is repeated while held, but throttled by
            // FRAME_REQUEST_DELAY_IN_MILLISECONDS.
            onMoveToLeftRequested();
            onMoveToRightRequested();

            if (_moveToNextFragmentPressed)
            {
                // Holding a fragment or timespan button for at least 1 s jumps to the end of the
                // range. The request repeats each frame while the button stays down.
                if ((DateTime.Now - _lastPressedDown).TotalSeconds >= 1)
                {
                    MoveToEndRequested.Call(this);
                    IsAnimationActive = false;
                }
            }

            if (_moveToPreviousFragmentPressed)
            {
                if ((DateTime.Now - _lastPressedDown).TotalSeconds >= 1)
                {
                    MoveToBeginRequested.Call(this);
                    IsAnimationActive = false;
                }
            }

            // A press on the track held longer than 300 ms without moving seeks to the pressed
            // point. Any mouse move clears _mouseDownPressed and cancels this.
            if (!_moveToPreviousFramePressed && !_moveToNextFramePressed && !_moveToPreviousFragmentPressed && !_moveToNextFragmentPressed && _mouseDownPressed)
            {
                if ((DateTime.Now - _lastMouseDownTime).TotalMilliseconds > 300)
                {
                    onMouseDownRequested();
                    IsAnimationActive = false;
                }
            }

            if (!_moveToPreviousFramePressed && !_moveToNextFramePressed && !_moveToPreviousFragmentPressed && !_moveToNextFragmentPressed && !_mouseDownPressed)
            {
                IsAnimationActive = false;
            }
        }

        /// <summary>
        /// Converts a pixel offset back to a time by linear interpolation inside the segment that
        /// covers the offset. Outside every segment it extrapolates at SECONDS_IN_ONE_PIXEL from
        /// the nearest segment border. It returns false with CursorTime when there are no segments,
        /// or when the date arithmetic goes out of range.
        /// </summary>
        private bool tryGetTimeForOffset(float offset, IEnumerable<ISegmentWithRange> segments, out DateTime foundTime)
        {
            var nearestBorderTime = DateTime.MinValue;
            // The nearest border starts at pixel 0, so a border only wins if it is closer than
            // pixel 0 to the offset.
            float nearestBorder = 0;
            double delta = 0;
            foundTime = CursorTime;
            ISegmentWithRange currentSegment = null;

            try
            {
                foreach (var segment in segments)
                {
                    currentSegment = segment;
                    // The error is only logged; a zero width still reaches the division below if
                    // the offset hits that segment.
                    if (MathHelper.FloatEqual(segment.Width, 0f))
                    {
                        Log.Error("GetTimeForOffset : Segment width can not be equal to 0.");
                    }

                    if (offset >= segment.Top && offset <= segment.Bottom)
                    {
                        // Fraction across the segment. For example, an offset 25 px into a 100 px
                        // segment spanning 60 s gives delta 0.25 and a time 15 s after its begin.
                        delta = (double)(offset - segment.Top) / segment.Width;
                        foundTime = segment.Range.Begin + new TimeSpan((long)(segment.Range.Span.Ticks * delta));
                        return true;
                    }

                    if (Math.Abs(offset - segment.Top) < Math.Abs(offset - nearestBorder))
                    {
                        nearestBorder = segment.Top;
                        nearestBorderTime = segment.Range.Begin;
                    }

                    if (Math.Abs(offset - segment.Bottom) < Math.Abs(offset - nearestBorder))
                    {
                        nearestBorder = segment.Bottom;
                        nearestBorderTime = segment.Range.End;
                    }
                }

                // DateTime.MinValue marks that no border was nearer than pixel 0, so extrapolation
                // is skipped and false is returned.
                if (nearestBorderTime != DateTime.MinValue)
                {
                    // For example, 40 px to the right of a border at 12:00:00 gives 12:00:02.
                    foundTime = nearestBorderTime.AddSeconds((offset - nearestBorder) * SECONDS_IN_ONE_PIXEL);
                    return true;
                }
            }
            catch (ArgumentOutOfRangeException ex)
            {
                if (currentSegment != null)
                {
                    Log.Info(ex, string.Format("GetTimeForOffset : ArgumentOutOfRangeException catch, segment.Range = {0}, (long)(segment.Range.Span.Ticks * delta) = {1}",
                        currentSegment.Range, (long)(currentSegment.Range.Span.Ticks * delta)));
                    Log.Info(string.Format("GetTimeForOffset : segment.Top = {0}, segment.Bottom = {1}, offset = {2}, delta = {3}",
                        currentSegment.Top, currentSegment.Bottom, offset, delta));
                }

                Log.Info(ex, string.Format("GetTimeForOffset, ArgumentOutOfRangeException catch, nearestBorderTime = {0}, (offset - nearestBorder) * SECONDS_IN_ONE_PIXEL = {1}",
                    nearestBorderTime, (offset - nearestBorder) * SECONDS_IN_ONE_PIXEL));
                Log.Error(ex, "GetTimeForOffset : argument exception occur in attempt to get time for offset.");
            }

            return false;
        }

        /// <summary>
        /// Every cursor change hides the preview, since its frame no longer matches.
        /// </summary>
        private void setCursorTime(DateTime value)
        {
            if (_cursorTime == value)
            {
                return;
            }

            _cursorTime = value;
            HideThumbnail();

            if (!updateTimePoints())
            {
                invalidate();
            }
        }

        /// <summary>
        /// While dragging, the offset is mirrored around the cursor. Moving the mouse right by d
        /// pixels gives CursorXOffset - d, so the content follows the pointer and the time moves
        /// earlier. With no movement since the press, the raw x is returned, as a click.
        /// </summary>
        private float getOffset(int xMouseCoordinate)
        {
            if (_lastMouseDownPoint.X == xMouseCoordinate && _lastMouseMovePoint.X == xMouseCoordinate)
            {
                return xMouseCoordinate;
            }

            return CursorXOffset - xMouseCoordinate + _lastMouseMovePoint.X;
        }

        private void changeMouseTimePosition(ChainedMouseEventArgs e)
        {
            var playPosition = GetTimeForOffset(e.Location.X, out bool timeFound);
            MouseTimePosition = timeFound ? playPosition : DateTime.MinValue;

            onMouseTimePositionChanged();
            updateThumbnailLocation(e);
        }

        /// <summary>
        /// A null argument, or thumbnails being off, hides the preview and detaches it from the
        /// root pane. Otherwise it is attached on first show and centred above the pointer.
        /// </summary>
        private void updateThumbnailLocation(ChainedMouseEventArgs e)
        {
            if (_rootPane == null)
            {
                // The root pane is looked up lazily, because the control may not be attached when
                // it is constructed.
                _rootPane = GetRootPane();
            }

            if (_rootPane == null || _thumbnail == null)
            {
                return;
            }

            if (e == null || !ShowArchiveTimelineThumbnail)
            {
                if (_thumbnail.IsVisible)
                {
                    _thumbnail.IsVisible = false;
                    _rootPane.Controls.Remove(_thumbnail);
                }
            }
            else
            {
                if (!_thumbnail.IsVisible)
                {
                    _rootPane.Controls.Add(_thumbnail);
                    _thumbnail.IsVisible = true;
                }

                // Extra height leaves room for the date text under the 256x144 image.
                _thumbnail.Size = new Size(THUMBNAIL_SIZE.Width, THUMBNAIL_SIZE.Height + _thumbnail.DateTextHeight);

                var locationInRootX = this.ClientPointToRoot(e.Location).X - _thumbnail.Width / 2;
                // Uses the timeline's own top so the preview sits just above the control.
                var locationInRootY = this.ClientPointToRoot(Location).Y - _thumbnail.Height;
                var thumbnailLocation = new Point(locationInRootX, locationInRootY);
                if (thumbnailLocation != _thumbnail.Location)
                {
                    _thumbnail.Location = thumbnailLocation;
                    _thumbnail.InvalidateLayout();
                }
            }
        }

        private void onMouseTimePositionChanged()
        {
            MouseTimePositionChanged.Call(this);
        }

        private void setConstraints()
        {
            _layout.SetConstraint(Edge.Top, _controlsBackground, 0, Edge.Top, this);
            // The controls background is the top 20 px band.
            _layout.SetConstraint(Edge.Bottom, _controlsBackground, 20, Edge.Top, this);
            _layout.SetConstraint(Edge.Left, _controlsBackground, 0, Edge.Left, this);
            _layout.SetConstraint(Edge.Right, _controlsBackground, 0, Edge.Right, this);

            _layout.SetConstraint(Edge.CenterY, _cursorBackground, 0, Edge.CenterY, this);
            _layout.SetConstraint(Edge.CenterX, _cursorBackground, 0, Edge.CenterX, this);

            _layout.SetConstraint(Edge.Top, _moveToPreviousFrame, 0, Edge.Top, _playButton);
            _layout.SetConstraint(Edge.Right, _moveToPreviousFrame, 0, Edge.Left, _cursorBackground);

            _layout.SetConstraint(Edge.Top, _moveToPreviousFragment, 0, Edge.Top, _playButton);
            _layout.SetConstraint(Edge.Right, _moveToPreviousFragment, 0, Edge.Left, _moveToPreviousFrame);

            _layout.SetConstraint(Edge.Top, _moveBackwardTimeSpan, 0, Edge.Top, _playButton);
            _layout.SetConstraint(Edge.Right, _moveBackwardTimeSpan, 0, Edge.Left, _moveToPreviousFragment);

            _layout.SetConstraint(Edge.Top, _moveToNextFrame, 0, Edge.Top, _playButton);
            _layout.SetConstraint(Edge.Left, _moveToNextFrame, 0, Edge.Right, _cursorBackground);

            _layout.SetConstraint(Edge.Top, _moveToNextFragment, 0, Edge.Top, _playButton);
            _layout.SetConstraint(Edge.Left, _moveToNextFragment, 0, Edge.Right, _moveToNextFrame);

            _layout.SetConstraint(Edge.Top, _moveForwardTimeSpan, 0, Edge.Top, _playButton);
            _layout.SetConstraint(Edge.Left, _moveForwardTimeSpan, 0, Edge.Right, _moveToNextFragment);

            _layout.SetConstraint(Edge.Top, _reduceSpeed, 0, Edge.Top, _playButton);
            _layout.SetConstraint(Edge.Right, _reduceSpeed, 0, Edge.Left, _cursorBackground);

            _layout.SetConstraint(Edge.Top, _increaseSpeed, 0, Edge.Top, _playButton);
            _layout.SetConstraint(Edge.Left, _increaseSpeed, 0, Edge.Right, _cursorBackground);

            _layout.SetConstraint(Edge.Top, _playButton, 1, Edge.Top, _cursorBackground);
            _layout.SetConstraint(Edge.CenterX, _playButton, 0, Edge.CenterX, _cursorBackground);

            _layout.SetConstraint(Edge.Top, _pauseButton, 1, Edge.Top, _cursorBackground);
            _layout.SetConstraint(Edge.CenterX, _pauseButton, 0, Edge.CenterX, _cursorBackground);

            _layout.SetConstraint(Edge.Top, _archiveCombo, -2, Edge.Top, _cursorBackground);
            // The archive combo fills the space right of the timespan buttons.
            _layout.SetConstraint(Edge.Left, _archiveCombo, 30, Edge.Right, _moveForwardTimeSpan);
            _layout.SetConstraint(Edge.Right, _archiveCombo, -5, Edge.Right, this);
        }

        /// <summary>
        /// Maps a time right of the cursor onto the pixel axis where archive gaps have their own
        /// drawn width instead of their real duration. Each gap between the cursor and the time is
        /// removed from the time and its drawn width is added to the offset correction. For
        /// example, a 60 s gap drawn 30 px wide, lying wholly between the cursor and the time,
        /// moves the time back 60 s (1200 px at 0.05 s per pixel) and adds 30 px.
        /// </summary>
        private DateTime correctTimeForRightHalf(DateTime time, IEnumerable<ISegmentWithRange> afterCursorTimeSegments, out float offsetCorrection)
        {
            var correctedTime = time;
            offsetCorrection = 0;
            foreach (var withoutArchiveSegment in afterCursorTimeSegments.Where(withoutArchiveSegment => withoutArchiveSegment.Range.Begin < time))
            {
                // A gap that starts at or after the cursor is either fully passed or contains the
                // time; only the part before the time counts.
                if (withoutArchiveSegment.Range.Begin >= CursorTime)
                {
                    if (withoutArchiveSegment.Range.IsInRange(time))
                    {
                        // Fraction of the gap already passed; a gap with zero span would divide by
                        // zero here.
                        var deltaTime = (time - withoutArchiveSegment.Range.Begin).TotalMilliseconds /
                                        withoutArchiveSegment.Range.Span.TotalMilliseconds;
                        correctedTime -= time - withoutArchiveSegment.Range.Begin;
                        offsetCorrection +=
                            (float)
                            ((withoutArchiveSegment.Bottom - withoutArchiveSegment.Top) * deltaTime);
                    }
                    else
                    {
                        correctedTime -= withoutArchiveSegment.Range.Span;
                        offsetCorrection += withoutArchiveSegment.Bottom - withoutArchiveSegment.Top;
                    }
                }
                else
                {
                    // A gap that started before the cursor but ends after it counts only from the
                    // cursor onward, so the half of it left of the cursor is not counted twice.
                    var deltaTime = (withoutArchiveSegment.Range.End - CursorTime).TotalMilliseconds /
                                    withoutArchiveSegment.Range.Span.TotalMilliseconds;
                    correctedTime -= withoutArchiveSegment.Range.End - CursorTime;
                    offsetCorrection +=
                        (float)((withoutArchiveSegment.Bottom - withoutArchiveSegment.Top) * deltaTime);
                }
            }

            return correctedTime;
        }

        /// <summary>
        /// Mirror of correctTimeForRightHalf for times at or left of the cursor. Gap durations are
        /// added back to the time, and drawn gap widths are subtracted from the offset.
        /// </summary>
        private DateTime correctTimeForLeftHalf(DateTime time, IEnumerable<ISegmentWithRange> beforeCursorTimeSegments, out float offsetCorrection)
        {
            var correctedTime = time;
            offsetCorrection = 0;
            foreach (var withoutArchiveSegment in beforeCursorTimeSegments.Where(withoutArchiveSegment => withoutArchiveSegment.Range.End > time))
            {
                // A gap that ends at or before the cursor is either fully passed or contains the
                // time.
                if (withoutArchiveSegment.Range.End <= CursorTime)
                {
                    if (withoutArchiveSegment.Range.IsInRange(time))
                    {
                        var deltaTime = (withoutArchiveSegment.Range.End - time).TotalMilliseconds /
                                        withoutArchiveSegment.Range.Span.TotalMilliseconds;
                        correctedTime += withoutArchiveSegment.Range.End - time;
                        offsetCorrection -= (float) ((withoutArchiveSegment.Bottom - withoutArchiveSegment.Top)*deltaTime);
                    }
                    else
                    {
                        correctedTime += withoutArchiveSegment.Range.Span;
                        offsetCorrection -= withoutArchiveSegment.Bottom - withoutArchiveSegment.Top;
                    }
                }
                else
                {
                    // A gap that spans the cursor counts only from its begin up to the cursor.
                    var deltaTime = (CursorTime - withoutArchiveSegment.Range.Begin).TotalMilliseconds/
                                    withoutArchiveSegment.Range.Span.TotalMilliseconds;
                    correctedTime += CursorTime - withoutArchiveSegment.Range.Begin;
                    offsetCorrection -=
                        (float) ((withoutArchiveSegment.Bottom - withoutArchiveSegment.Top)*deltaTime);
                }
            }

            return correctedTime;
        }

        /// <summary>
        /// Rebuilds the labelled time marks every 5 s inside visible Archive and Motion segments.
        /// It returns false without doing anything while the control has no size. On false, callers
        /// invalidate the control themselves; the true path has already invalidated it.
        /// </summary>
        private bool updateTimePoints()
        {
            if (ClientSize.Width == 0 || ClientSize.Height == 0)
            {
                return false;
            }

            // Range must be recomputed first, because its setter also refreshes the archive,
            // selection and alert offsets from the new cursor time.
            Range = getRange();

            var timePoints = new ConcurrentDictionary<float, string>();

            var timeDelta = new TimeSpan(0, 0, 5);
            var beforeCursorTimeSegments = GetSegmentsBeforeCursorTime(WithoutArchiveSegments);
            var afterCursorTimeSegments = GetSegmentsAfterCursorTime(WithoutArchiveSegments);

            foreach (var segment in Segments.Where(
                segment => (segment.Type == SegmentTypeUI.Motion || segment.Type == SegmentTypeUI.Archive) && !isSegmentOutOfVisibleRange(segment)))
            {
                var begin = segment.Range.Begin;
                // Rounds up to the next whole 5 s tick strictly after the segment begin. For
                // example, a begin of 12:00:03 gives 12:00:05, and 12:00:05 gives 12:00:10.
                var firstPoint = new DateTime((begin.Ticks / timeDelta.Ticks + 1) * timeDelta.Ticks);
                var end = segment.Range.End;

                float offset = 0;
                // Stops at the segment end or once a mark passes the right edge. Offset starts at
                // 0 so the first mark is always computed.
                while (firstPoint < end && offset <= ClientSize.Width)
                {
                    offset = GetOffsetForTime(firstPoint, beforeCursorTimeSegments, afterCursorTimeSegments);

                    //To avoid unnecessary time points generation with negative offsets rendering, because they will not be visible
                    if (offset > -100)
                    {
                        timePoints[offset] = firstPoint.ToLongTimeString();
                    }
                    firstPoint = firstPoint.AddTicks(timeDelta.Ticks);
                }

                // Segments are taken to be in time order, so once one runs past the right edge the
                // later ones are not visible either.
                if (offset > ClientSize.Width)
                {
                    break;
                }
            }

            // A new dictionary is built and swapped in whole, so a renderer reading the volatile
            // field never sees a half-built set.
            _timePoints = timePoints;

            invalidate();

            return true;
        }

        private void createChangeSpeedButtons()
        {
            _reduceSpeed = _factory.CreateSimpleButton(REDUCE_SPEED_BUTTON_SKIN_ID);
            _reduceSpeed.ToolTipInfo.Title = StringResources.HorizontalTimelinePanel_ReduceSpeedButton_ToolTip;
            _reduceSpeed.IsVisible = false;
            _reduceSpeed.Click += reduceSpeed_Click;
            Controls.Add(_reduceSpeed);
            
            _increaseSpeed = _factory.CreateSimpleButton(INCREASE_SPEED_BUTTON_SKIN_ID);
            _increaseSpeed.ToolTipInfo.Title = StringResources.HorizontalTimelinePanel_IncreaseSpeedButton_ToolTip;
            _increaseSpeed.IsVisible = false;
            _increaseSpeed.Click += increaseSpeed_Click;
            Controls.Add(_increaseSpeed);
        }

        private void createMoveToFrameButtons()
        {
            _moveToPreviousFrame = _factory.CreateSimpleButton(PREVIOUS_FRAME_BUTTON_SKIN_ID);
            _moveToPreviousFrame.ToolTipInfo.Title = StringResources.PlayControl_MoveToPreviousFrameButton_ToolTipTitle;

            _moveToNextFrame = _factory.CreateSimpleButton(NEXT_FRAME_BUTTON_SKIN_ID);
            _moveToNextFrame.ToolTipInfo.Title = StringResources.PlayControl_MoveToNextFrameButton_ToolTipTitle;

            _moveToPreviousFrame.MouseDown += moveToPreviousFrame_MouseDown;
            _moveToPreviousFrame.MouseUp += moveToPreviousFrame_MouseUp;

            _moveToNextFrame.MouseDown += moveToNextFrame_MouseDown;
            _moveToNextFrame.MouseUp += moveToNextFrame_MouseUp;

            Controls.Add(_moveToPreviousFrame);
            Controls.Add(_moveToNextFrame);

            _moveToPreviousFragment = _factory.CreateSimpleButton(PREVIOUS_FRAGMENT_BUTTON_SKIN_ID);
            _moveToPreviousFragment.ToolTipInfo.Title = StringResources.PlayControl_MoveToPreviousFragmentButton_ToolTipTitle;

            _moveToNextFragment = _factory.CreateSimpleButton(NEXT_FRAGMENT_BUTTON_SKIN_ID);
            _moveToNextFragment.ToolTipInfo.Title = StringResources.PlayControl_MoveToNextFragmentButton_ToolTipTitle;

            _moveToPreviousFragment.MouseDown += moveToPreviousFragment_MouseDown;
            _moveToPreviousFragment.MouseUp += moveToPreviousFragment_MouseUp;

            _moveToNextFragment.MouseDown += moveToNextFragment_MouseDown;
            _moveToNextFragment.MouseUp += moveToNextFragment_MouseUp;

            Controls.Add(_moveToPreviousFragment);
            Controls.Add(_moveToNextFragment);

            _moveBackwardTimeSpan = _factory.CreateSimpleButton(BACKWARD_TIMESPAN_BUTTON_SKIN_ID);
            _moveForwardTimeSpan = _factory.CreateSimpleButton(FORWARD_TIMESPAN_BUTTON_SKIN_ID);

            // The timespan buttons share the fragment handlers, so holding them for 1 s also jumps
            // to the begin or end. Their Click events raise the timespan requests separately.
            _moveBackwardTimeSpan.MouseDown += moveToPreviousFragment_MouseDown;
            _moveBackwardTimeSpan.MouseUp += moveToPreviousFragment_MouseUp;

            _moveForwardTimeSpan.MouseDown += moveToNextFragment_MouseDown;
            _moveForwardTimeSpan.MouseUp += moveToNextFragment_MouseUp;

            Controls.Add(_moveBackwardTimeSpan);
            Controls.Add(_moveForwardTimeSpan);
        }

        private void createPauseButton()
        {
            _pauseButton = _factory.CreateSimpleButton(PAUSE_BUTTON_SKIN_ID);
            _pauseButton.ToolTipInfo.Title = StringResources.HorizontalTimelinePanel_PausePlayingButton_ToolTip;
            _pauseButton.Click += cursorPause_Click;
            _pauseButton.IsVisible = false;
            Controls.Add(_pauseButton);
        }

        private void createPlayButton()
        {
            _playButton = _factory.CreateSimpleButton(PLAY_BUTTON_SKIN_ID);
            _playButton.Click += playButton_Click;
            _playButton.ToolTipInfo.Title = StringResources.HorizontalTimelinePanel_PlayingButton_ToolTip;

            Controls.Add(_playButton);
        }

        private void createCursor()
        {
            _cursorBackground = _factory.CreateImageBox(CURSOR_BACKGROUND_SKIN_ID);
            _cursorBackground.SkinApplied += cursor_SkinApplied;

            Controls.Add(_cursorBackground);
        }

        private void createPlayControlsBackground()
        {
            _controlsBackground = _factory.CreateImageBox(PLAY_CONTROLS_BACKGROUND_SKIN_ID);
            _controlsBackground.SkinApplied += cursor_SkinApplied;

            Controls.Add(_controlsBackground);
        }

        /// <summary>
        /// Image boxes take the natural size of their skin image.
        /// </summary>
        private void cursor_SkinApplied(object sender, EventArgs e)
        {
            var cursor = sender as IImageBox;

            if (cursor != null)
            {
                cursor.Size = ResourceManager.GetResourceSize(cursor.Image);
            }
        }

        /// <summary>
        /// Only segments fully outside the width are skipped.
        /// </summary>
        private bool isSegmentOutOfVisibleRange(ISegmentWithRange segmentUi)
        {
            // this code skips segments that are not fully visible
            // it's ok for horizontal timeline
            // it could not be applied for other purposes such as event search timeline
            // so it would be nice to move this logic to a specific renderer
            return segmentUi.Bottom < 0 || segmentUi.Top > ClientSize.Width;
        }

        /// <summary>
        /// The visible range is centred on the cursor. For example, an 800 px width gives 400 px
        /// (20 s) before the cursor and 40 s in all.
        /// </summary>
        private TimeRange getRange()
        {
            // At DateTime.MinValue, subtracting seconds would throw, so begin stays at the cursor.
            var begin = CursorTime > DateTime.MinValue ? CursorTime.AddSeconds(-CursorXOffset * SECONDS_IN_ONE_PIXEL) : CursorTime;

            var end = begin.AddSeconds(ClientSize.Width * SECONDS_IN_ONE_PIXEL);

            return new TimeRange(begin, end);
        }

        private void moveToNextFrame_MouseUp(object sender, MouseEventArgs e)
        {
            _moveToNextFramePressed = false;
        }

        private void moveToNextFrame_MouseDown(object sender, MouseEventArgs e)
        {
            _moveToNextFramePressed = true;
            IsAnimationActive = true;
            onMoveToRightRequested();
        }

        private void moveToPreviousFrame_MouseUp(object sender, MouseEventArgs e)
        {
            _moveToPreviousFramePressed = false;
        }

        private void moveToPreviousFrame_MouseDown(object sender, MouseEventArgs e)
        {
            _moveToPreviousFramePressed = true;
            IsAnimationActive = true;
            onMoveToLeftRequested();
        }

        private void moveToNextFragment_MouseUp(object sender, MouseEventArgs e)
        {
            _moveToNextFragmentPressed = false;
        }

        private void moveToNextFragment_MouseDown(object sender, MouseEventArgs e)
        {
            _lastPressedDown = DateTime.Now;

            _moveToNextFragmentPressed = true;
            IsAnimationActive = true;
        }

        private void moveToPreviousFragment_MouseUp(object sender, MouseEventArgs e)
        {
            _moveToPreviousFragmentPressed = false;
        }

        private void moveToPreviousFragment_MouseDown(object sender, MouseEventArgs e)
        {
            _lastPressedDown = DateTime.Now;

            _moveToPreviousFragmentPressed = true;
            IsAnimationActive = true;
        }

        private void increaseSpeed_Click(object sender, EventArgs e)
        {
            IncreaseSpeedRequested.Call(this);
        }

        private void reduceSpeed_Click(object sender, EventArgs e)
        {
            DecreaseSpeedRequested.Call(this);
        }

        /// <summary>
        /// Seeks to the pressed point and marks the time, so frame stepping stays throttled against
        /// this request too.
        /// </summary>
        private void onMouseDownRequested()
        {
            if (!_mouseDownPressed)
            {
                return;
            }

            var time = GetTimeForOffset(getOffset(_lastMouseDownPoint.X), out bool _);
            setCursorTime(time);
            onCursorTimeChangeRequested(time, true);
            _lastFrameRequestSent = DateTime.UtcNow;
        }

        private void onMoveToRightRequested()
        {
            if (_moveToNextFramePressed)
            {
                // At most one step request per 80 ms (12.5 per second). Both directions share one
                // timestamp.
                if ((DateTime.UtcNow - _lastFrameRequestSent).TotalMilliseconds >= FRAME_REQUEST_DELAY_IN_MILLISECONDS)
                {
                    MoveToRightRequested.Call(this);
                    _lastFrameRequestSent = DateTime.UtcNow;
                }
            }
        }

        private void onMoveToLeftRequested()
        {
            if (_moveToPreviousFramePressed)
            {
                if ((DateTime.UtcNow - _lastFrameRequestSent).TotalMilliseconds >= FRAME_REQUEST_DELAY_IN_MILLISECONDS)
                {
                    MoveToLeftRequested.Call(this);
                    _lastFrameRequestSent = DateTime.UtcNow;
                }
            }
        }

        private void playButton_Click(object sender, EventArgs e)
        {
            HideThumbnail();
            PlayRequested.Call(this);
        }

        private void cursorPause_Click(object sender, EventArgs e)
        {
            PauseRequested.Call(this);
        }

        private void onCursorTimeChangeRequested(DateTime time, bool byDrag = false)
        {
            CursorTimeChangeRequested.Call(this, time, byDrag);
        }

        private void invalidate()
        {
            Invalidate();
        }

        /// <summary>
        /// Publishes the selection as pixel offsets and notifies listeners even when the offsets
        /// did not move.
        /// </summary>
        private void updateSelectionBorders()
        {
            var start = GetOffsetForTime(Selection.Begin);
            var end = GetOffsetForTime(Selection.End);

            if (Selection.Span.Ticks != 0)
            {
                // An open-ended selection (End == MaxValue) is drawn to the right edge, because
                // mapping MaxValue would not give a usable offset.
                end = (Selection.End == DateTime.MaxValue) ? Bounds.Right : end;
            }

            SelectionBorder = new Pair<float, float>(start, end);
            SelectionBorderChanged.Call(this);
        }

        private void updateArchiveBorders()
        {
            // Clamped so an archive begin far off screen still draws at an edge.
            ArchiveBorder = Math.Max(Bounds.Left, Math.Min(Bounds.Right, GetOffsetForTime(ArchiveRange.Begin)));
        }

        /// <summary>
        /// Archive sources match on the same runtime type and a case-insensitive name. Non-archive
        /// data never matches.
        /// </summary>
        private bool archiveDataSourceComparer(object objA, object objB)
        {
            var archA = objA as IArchiveDataSource;

            if (archA != null)
            {
                var archB = objB as IArchiveDataSource;

                if (archB != null)
                {
                    return objA.GetType() == objB.GetType() &&
                           String.Equals(archA.Name, archB.Name, StringComparison.OrdinalIgnoreCase);
                }
            }

            return false;
        }

        /// <summary>
        /// Gets the helptext for internal state of the control used by automation framework in the methods.
        /// </summary>
        public override HelpText HelpText
        {
            get
            {
                var baseHelpText = base.HelpText;

                baseHelpText.AddValue("Selection", Selection, false);
                baseHelpText.AddValue("PlayRequestAvailable", PlayRequestAvailable, false);
                baseHelpText.AddValue("LiveMode", LiveMode, false);
                baseHelpText.AddValue("SelectionBorder", SelectionBorder, false);
                baseHelpText.AddValue("ArchiveBorder", ArchiveBorder, false);
                baseHelpText.AddValue("CurrentAlertTimeOffset", CurrentAlertTimeOffset, false);
                baseHelpText.AddValue("TimePoints", TimePoints, false);
                baseHelpText.AddValue("CursorTime", CursorTime, false);
                baseHelpText.AddValue("ArchiveRange", ArchiveRange, false);
                baseHelpText.AddValue("Range", Range, false);
                baseHelpText.AddValue("CursorXOffset", CursorXOffset, false);
                baseHelpText.AddValue("SecondsInOnePixel", SecondsInOnePixel, false);
                baseHelpText.AddValue("Segments", Segments, false);
                baseHelpText.AddValue("WithoutArchiveSegments", WithoutArchiveSegments, false);
                return baseHelpText;
            }
        }
    }
}
