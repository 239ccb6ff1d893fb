/*
 * Shows one system event as a board entry made of a time label, a date label, a thin separator, a
 * thumbnail of the event moment and the event text. The constructor builds every child but adds
 * none of them to Controls. updateAppearance runs on every visibility change and on SetViewMode;
 * it clears all children and constraints, then adds back and lays out the set needed for the
 * current ViewState through the SpringLayout. The time and date column widths are static, so they
 * are measured once and shared by every instance. Clicks on any child are re-raised as a click on
 * the view itself.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms.VisualStyles;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.GraphicControls.ArchivePanel.SearchFragments;
using DRAREREX.Framework.UI.GraphicControls.Label;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controls.Boards;

namespace DRAREREX.System.Video.Controls.Monitor.Board
{
    /// <summary>
    /// Board entry for one event; background selection, blinking and relayout all depend on
    /// ViewState together with the selected, hovered and visible flags from the base view.
    /// </summary>
    public class EventView : BoardSelectableView, IEventView
    {
        /// <summary>
        /// Skin identifiers handed to the controls factory when each child control is created.
        /// </summary>
        public const string EVENT_VIEW_SEPARATOR_SKIN_ID =
            "D8C71738-A93D-479A-9749-363BD8F94507";

        public const string EVENT_VIEW_TIME_LABEL_SKIN_ID =
            "557D8A61-62D2-40C2-8593-CC28BD81712B";

        public const string EVENT_VIEW_DATE_LABEL_SKIN_ID =
            "09FFCAF9-7ACE-4E79-9C7B-538AD7084ABB";

        public const string EVENT_VIEW_EVENT_LABEL_SKIN_ID =
            "0C311727-70D2-4323-B5D3-CAF85273CB13";

        /// <summary>
        /// Width and height of the separator, which the text-only layout then stretches from the
        /// top edge to the bottom edge of the view.
        /// </summary>
        private const int SEPARATOR_DIMENSION = 1;
        private const int IMAGE_COLUMN_DIMENSION = 170;
        /// <summary>
        /// Offset of the thumbnail's right edge from the view's left edge in the image-and-text
        /// layout; with the 5 px left offset the thumbnail is 100 px wide.
        /// </summary>
        private const int IMAGE_AND_TEXT_COLUMN_WIDTH = 105;

        /// <summary>
        /// Static, so every EventView shares them; zero means not yet measured, and
        /// updateAppearance uses whatever value is stored at that moment.
        /// </summary>
        private static int _timeColumnWidth;
        private static int _dateColumnWidth;
        /// <summary>
        /// Used both as padding added to the measured label widths and as the left margin of the
        /// date label in the text-only layout.
        /// </summary>
        private const int TIME_COLUMN_ADD_WIDTH = 10;
        /// <summary>
        /// Label height in the text layouts, and also the bottom offset of the time and date labels
        /// in the image-and-text layout.
        /// </summary>
        private const int TEXT_COLUMN_HEIGHT = 13;

        private readonly ILabel _timeLabel;
        private readonly ILabel _dateLabel;
        private readonly ILabel _eventLabel;

        private readonly IWidget _separatorControl;
        private readonly SearchFragmentThumbnail _imageThumbnail;

        private readonly SpringLayout _springLayout;

        /// <summary>
        /// Hiding the view happens before any child exists, so the OnVisibleChanged it triggers
        /// finds _timeLabel null and returns early. All children are placed on the video elements
        /// layer.
        /// </summary>
        public EventView(
            ISystemEvent eventItem,
            IGraphicControlRenderer renderer,
            IGraphicControlsFactory controlsFactory,
            BoardViewState viewState)
            : base(renderer, controlsFactory.LayerFactory)
        {
            ApplySkinOnVisible = true;
            IsVisible = false;
            Event = eventItem;

            _timeLabel = controlsFactory.CreateLabel(EVENT_VIEW_TIME_LABEL_SKIN_ID);
            _timeLabel.Text = eventItem.EventTime.GetLongTimePreview();
            _timeLabel.SkinApplied += timeLabel_SkinApplied;
            _timeLabel.MouseClick += view_MouseClick;
            _timeLabel.PossibleLayers = new List<IGraphicControlLayer>
                {controlsFactory.LayerFactory.GetVideoElementsLayer()};
            _timeLabel.IsEnabled = false;

            _dateLabel = controlsFactory.CreateLabel(EVENT_VIEW_DATE_LABEL_SKIN_ID);
            _dateLabel.Text = eventItem.EventTime.GetShortDatePreview();
            _dateLabel.SkinApplied += dateLabel_SkinApplied;
            _dateLabel.MouseClick += view_MouseClick;
            _dateLabel.PossibleLayers = new List<IGraphicControlLayer>
                {controlsFactory.LayerFactory.GetVideoElementsLayer()};
            _dateLabel.IsEnabled = false;

            _separatorControl = controlsFactory
                .CreateWidget(EVENT_VIEW_SEPARATOR_SKIN_ID);
            _separatorControl.PossibleLayers = new List<IGraphicControlLayer>
                {controlsFactory.LayerFactory.GetVideoElementsLayer()};
            _separatorControl.IsEnabled = false;

            // Only detector events with a rectangle get a highlight. For example, Left 10, Top 20,
            // Right 50, Bottom 80 becomes RectangleF(10, 20, 40, 60); any other event gets
            // RectangleF.Empty and the flag is false.
            var detectorEvent = Event as IDetectorSystemEvent;
            bool containsDetectorRect = detectorEvent?.DetectorRectangle != null;
            var rect = containsDetectorRect
                ? new RectangleF(
                    (float)detectorEvent.DetectorRectangle.Left,
                    (float)detectorEvent.DetectorRectangle.Top,
                    (float)(detectorEvent.DetectorRectangle.Right -
                        detectorEvent.DetectorRectangle.Left),
                    (float)(detectorEvent.DetectorRectangle.Bottom -
                        detectorEvent.DetectorRectangle.Top)
                )
                : RectangleF.Empty;

            // The thumbnail gets empty ids and a time range at the event time; the result is cast
            // to the concrete type because SetDateVisibility and the pass-through properties below
            // are called on it.
            _imageThumbnail = controlsFactory.CreateSearchFragmentThumbnail(
                String.Empty,
                Guid.Empty,
                null,
                Guid.Empty,
                new TimeRange(Event.EventTime),
                null,
                containsDetectorRect,
                rect,
                null)
                    as SearchFragmentThumbnail;

            _imageThumbnail.Size = new Size(
                IMAGE_COLUMN_DIMENSION,
                IMAGE_COLUMN_DIMENSION);

            _imageThumbnail.MouseClick += view_MouseClick;
            _imageThumbnail.PossibleLayers = new List<IGraphicControlLayer>
                {controlsFactory.LayerFactory.GetVideoElementsLayer()};
            _imageThumbnail.IsEnabled = false;

            // The same text feeds the label and the tooltip; UpdateText later replaces both with
            // the latest linked event's text.
            string text = eventItem.LocalizationText;
            _eventLabel = controlsFactory.CreateLabel(EVENT_VIEW_EVENT_LABEL_SKIN_ID);
            _eventLabel.Text = text;

            _eventLabel.MouseClick += view_MouseClick;
            _eventLabel.SkinApplied += eventLabel_SkinApplied;
            _eventLabel.PossibleLayers = new List<IGraphicControlLayer>
                {controlsFactory.LayerFactory.GetVideoElementsLayer()};
            _eventLabel.IsEnabled = false;

            ToolTipInfo.Title = eventItem.EventTime.GetFullDateTimePreview();
            ToolTipInfo.Text = text;

            Layout = _springLayout = new SpringLayout();
            ViewState = viewState;

            Layer = controlsFactory.LayerFactory.GetVideoElementsLayer();
            PossibleLayers = new List<IGraphicControlLayer>
                {controlsFactory.LayerFactory.GetVideoElementsLayer()};
        }

        /// <summary>
        /// Runs the full relayout on every show or hide.
        /// </summary>
        protected override void OnVisibleChanged()
        {
            base.OnVisibleChanged();
            updateAppearance();
        }

        /// <summary>
        /// Children are disposed one by one because at this point they may have been removed from
        /// Controls.
        /// </summary>
        public override void Dispose()
        {
            _eventLabel?.Dispose();
            _timeLabel?.Dispose();
            _dateLabel?.Dispose();
            _separatorControl?.Dispose();
            _imageThumbnail?.Dispose();
            _springLayout?.Dispose();
            base.Dispose();
        }

        /// <summary>
        /// Takes the text of the last linked event, falling back to the event's own text. With two
        /// linked events A and B, B's text is used. If B's text is null, or the list is empty,
        /// Event.LocalizationText is used instead.
        /// </summary>
        public void UpdateText()
        {
            string lastLinkedEventText = null;

            if (Event.LinkedEvents.Count > 0)
            {
                lastLinkedEventText = Event.LinkedEvents[Event.LinkedEvents.Count - 1]
                    .LocalizationText;
            }

            if (lastLinkedEventText == null)
                lastLinkedEventText = Event.LocalizationText;

            _eventLabel.Text = lastLinkedEventText;
            ToolTipInfo.Text = lastLinkedEventText;
        }

        public ISystemEvent Event { get; }

        public ICameraAdapter Camera { get; set; }

        public BoardViewState ViewState { get; set; }

        public ITexture EventImage {
            get { return _imageThumbnail.Texture; }
        }

        public IEnumerable<IDetectorTrackingObject> TrackingObjects {
            get { return _imageThumbnail.TrackingObjects; }
        }

        public IPrivacyMaskSettings PrivacyMaskSettings {
            get { return _imageThumbnail.PrivacyMaskSettings; }
        }

        /// <summary>
        /// Pass-through to the thumbnail, which owns the archive state.
        /// </summary>
        public ThumbnailArchiveState ArchiveState {
            get { return _imageThumbnail.ArchiveState; }
            set { _imageThumbnail.ArchiveState = value; }
        }

        public string OddEventBackgroundImage { get; set; }

        public string HoveredBackgroundImage { get; set; }

        public string BlinkOnBackgroundImage { get; set; }

        public string BlinkOffBackgroundImage { get; set; }

        /// <summary>
        /// True while either blink image is the current background. If both blink images and
        /// BackgroundImage are null, this also reports true.
        /// </summary>
        public bool IsBlinked {
            get {
                return BackgroundImage == BlinkOnBackgroundImage ||
                    BackgroundImage == BlinkOffBackgroundImage;
            }
        }

        /// <summary>
        /// Blinking is skipped while the view is under the mouse, selected or hovered. A hidden
        /// view accepts only a reset, which puts back the normal background through
        /// UpdateBackground; otherwise the view switches between the on and off images.
        /// </summary>
        public void PulseBlink(bool blinkOn, bool resetBlink)
        {
            if (IsUnderMouse || IsSelected || IsHovered || (!IsVisible && !resetBlink))
                return;

            if (resetBlink)
                UpdateBackground();
            else if (blinkOn)
                BackgroundImage = BlinkOnBackgroundImage;
            else
                BackgroundImage = BlinkOffBackgroundImage;
        }

        public void SetContent(
            DateTime position,
            IVideoTexture texture,
            IEnumerable<IDetectorTrackingObject> trackingObjects,
            IPrivacyMaskSettings privacyMaskSettings,
            string watermark)
        {
            // A non-null texture is captured under this view's tag before the thumbnail gets it; a
            // null texture is passed on as is.
            texture?.CaptureTexture("EventView");
            _imageThumbnail.SetContent(
                position,
                texture,
                trackingObjects,
                privacyMaskSettings,
                watermark);
        }

        public void ClearContent()
        {
            _imageThumbnail.ClearContent();
        }

        /// <summary>
        /// Installs a new LabelStyle built from the skinned one before setEventLabelAppearance
        /// changes its vertical alignment, so the alignment tracks ViewState after each skin
        /// application.
        /// </summary>
        private void eventLabel_SkinApplied(object sender, EventArgs e)
        {
            _eventLabel.Style = new LabelStyle(_eventLabel.Style);
            setEventLabelAppearance();
        }

        /// <summary>
        /// Storing the state alone does nothing visible; updateAppearance rebuilds the children for
        /// it.
        /// </summary>
        public void SetViewMode(BoardViewState newState)
        {
            ViewState = newState;
            updateAppearance();
        }

        /// <summary>
        /// The first matching case wins: selected, then hovered or under the mouse, then odd-row
        /// striping. Striping applies only in the two text-showing states; in image-only mode the
        /// background is cleared.
        /// </summary>
        protected override void UpdateBackground()
        {
            if (IsSelected)
            {
              BackgroundImage = SelectedBackgroundImage;
            }
            else if (IsHovered || IsUnderMouse)
            {
              BackgroundImage = HoveredBackgroundImage;
            }
            else
            {
                if (IsOdd && (ViewState == BoardViewState.ImageAndText ||
                    ViewState == BoardViewState.TextOnly))
                    BackgroundImage = OddEventBackgroundImage;
                else
                  BackgroundImage = null;
            }
        }

        /// <summary>
        /// Measures the column once for all instances. For example, a required width of 48 stores
        /// 58. A zero measurement leaves the width unset, so the next skin application tries again;
        /// until then the label keeps a zero width.
        /// </summary>
        private void timeLabel_SkinApplied(object sender, EventArgs e)
        {
            if (_timeColumnWidth == 0)
            {
                var requiredWidth = _timeLabel.GetRequiredWidth(_timeLabel.Text);
                if (requiredWidth != 0)
                    _timeColumnWidth = requiredWidth + TIME_COLUMN_ADD_WIDTH;
            }
            _timeLabel.Size = new Size(_timeColumnWidth, _timeLabel.Height);
        }

        /// <summary>
        /// Same one-time measurement as for the time column, for the date text, with the same
        /// padding.
        /// </summary>
        private void dateLabel_SkinApplied(object sender, EventArgs e)
        {
            if (_dateColumnWidth == 0)
            {
                var requiredWidth = _dateLabel.GetRequiredWidth(_dateLabel.Text);
                if (requiredWidth != 0)
                    _dateColumnWidth = requiredWidth + TIME_COLUMN_ADD_WIDTH;
            }
            _dateLabel.Size = new Size(_dateColumnWidth, _dateLabel.Height);
        }

        /// <summary>
        /// The image-and-text layout gives the label the full height under the time row, so it
        /// wraps from the top; the text-only row keeps a single centred line.
        /// </summary>
        private void setEventLabelAppearance()
        {
            if (ViewState == BoardViewState.ImageAndText)
            {
                _eventLabel.IsMultiLine = true;
                _eventLabel.Style.VerticalTextAlign = VerticalAlignment.Top;
            }
            else
            {
                _eventLabel.IsMultiLine = false;
                _eventLabel.Style.VerticalTextAlign = VerticalAlignment.Center;
            }
        }

        /// <summary>
        /// The null check covers the call made while the constructor hides the view, before the
        /// children exist.
        /// </summary>
        private void updateAppearance()
        {
            if (_timeLabel == null)
                return;

            // Constraints and children are cleared before each rebuild, so re-adding children for
            // the new state does not duplicate them or leave constraints from the previous state.
            _springLayout.DiscardConstraints(); // To delete previous constraints
            Controls.Remove(_timeLabel);
            Controls.Remove(_dateLabel);
            Controls.Remove(_separatorControl);
            Controls.Remove(_imageThumbnail);
            Controls.Remove(_eventLabel);
            // Every relayout, including a hide, drops the selection.
            IsSelected = false;

            // A hidden view keeps no children until it is shown again.
            if (!IsVisible)
                return;

            setEventLabelAppearance();

            // Widths come from the shared static columns and are zero if no label has been
            // measured yet.
            _timeLabel.Size = new Size(_timeColumnWidth, TEXT_COLUMN_HEIGHT);
            _dateLabel.Size = new Size(_dateColumnWidth, TEXT_COLUMN_HEIGHT);
            _separatorControl.Size = new Size(SEPARATOR_DIMENSION, SEPARATOR_DIMENSION);

            UpdateBackground();

            // Any state other than the two image states falls through to the text-only row.
            switch (ViewState)
            {
                case BoardViewState.ImageOnly:
                    setImageOnlyConstraints();
                    break;

                case BoardViewState.ImageAndText:
                    setImageAndTextConstraints();
                    break;

                default:
                    setTextOnlyConstraints();
                    break;
            }
        }

        /// <summary>
        /// One row: 10 px margin, date, time, a 1 px separator, then the event text stretched to
        /// the right edge.
        /// </summary>
        private void setTextOnlyConstraints()
        {
            Controls.Add(_dateLabel);
            Controls.Add(_timeLabel);
            Controls.Add(_separatorControl);
            Controls.Add(_eventLabel);

            _separatorControl.IsVisible = _dateLabel.IsVisible = _timeLabel.IsVisible =
                _eventLabel.IsVisible = true;

            // The date label starts TIME_COLUMN_ADD_WIDTH pixels in from the view's left edge.
            _springLayout.SetConstraint(
                Edge.Left, _dateLabel,
                TIME_COLUMN_ADD_WIDTH,
                Edge.Left, this);

            _springLayout.SetConstraint(Edge.Height, _dateLabel, 0, Edge.Height, this);

            _springLayout.SetConstraint(
                Edge.Left,
                _timeLabel,
                0,
                Edge.Right,
                _dateLabel);

            _springLayout.SetConstraint(
                Edge.Height,
                _timeLabel,
                0,
                Edge.Height,
                this);

            _springLayout.SetConstraint(
                Edge.Top, _separatorControl, 0, Edge.Top, this);

            _springLayout.SetConstraint(
                Edge.Bottom, _separatorControl, 0, Edge.Bottom, this);

            // The separator follows the time label directly, and the event label follows the
            // separator.
            _springLayout.SetConstraint(
                Edge.Left,
                _separatorControl,
                0,
                Edge.Right,
                _timeLabel);

            _springLayout.SetConstraint(
                Edge.Height, _eventLabel, 0, Edge.Height, this);

            _springLayout.SetConstraint(
                Edge.Left,
                _eventLabel,
                0,
                Edge.Right,
                _separatorControl);

            _springLayout.SetConstraint(
                Edge.Right, _eventLabel, 0, Edge.Right, this);
        }

        /// <summary>
        /// The thumbnail fills the whole view and shows its own date, since no labels are added in
        /// this state.
        /// </summary>
        private void setImageOnlyConstraints()
        {
            Controls.Add(_imageThumbnail);

            _imageThumbnail.IsVisible = true;
            _imageThumbnail.SetDateVisibility(true);

            _springLayout.SetConstraint(
                Edge.Left, _imageThumbnail, 0, Edge.Left, this);

            _springLayout.SetConstraint(
                Edge.Right, _imageThumbnail, 0, Edge.Right, this);

            _springLayout.SetConstraint(
                Edge.Top, _imageThumbnail, 0, Edge.Top, this);

            _springLayout.SetConstraint(
                Edge.Bottom, _imageThumbnail, 0, Edge.Bottom, this);
        }

        /// <summary>
        /// The thumbnail spans x 5 to 105 at full height. Time and date share a 13 px strip to its
        /// right, and the event text fills the area below them down to the bottom edge.
        /// </summary>
        private void setImageAndTextConstraints()
        {
            Controls.Add(_timeLabel);
            Controls.Add(_dateLabel);
            Controls.Add(_imageThumbnail);
            Controls.Add(_eventLabel);

            _imageThumbnail.IsVisible = _dateLabel.IsVisible =
                _timeLabel.IsVisible = _eventLabel.IsVisible = true;
            // The date overlay on the thumbnail is hidden here because the date label already
            // shows it.
            _imageThumbnail.SetDateVisibility(false);

            _springLayout.SetConstraint(
                Edge.Left, _imageThumbnail, 5, Edge.Left, this);

            _springLayout.SetConstraint(
                Edge.Right,
                _imageThumbnail,
                IMAGE_AND_TEXT_COLUMN_WIDTH,
                Edge.Left, this);

            _springLayout.SetConstraint(
                Edge.Top, _imageThumbnail, 0, Edge.Top, this);

            _springLayout.SetConstraint(
                Edge.Bottom, _imageThumbnail, 0, Edge.Bottom, this);

            _springLayout.SetConstraint(
                Edge.Left,
                _timeLabel,
                0,
                Edge.Right,
                _imageThumbnail);

            _springLayout.SetConstraint(
                Edge.Top, _timeLabel, 0, Edge.Top, this);

            // The bottom is TEXT_COLUMN_HEIGHT below the view's top, fixing the strip at 13 px.
            _springLayout.SetConstraint(
                Edge.Bottom, _timeLabel, TEXT_COLUMN_HEIGHT, Edge.Top, this);

            _springLayout.SetConstraint(
                Edge.Left,
                _dateLabel,
                0,
                Edge.Right,
                _timeLabel);

            _springLayout.SetConstraint(
                Edge.Right, _dateLabel, 0, Edge.Right, this);

            _springLayout.SetConstraint(
                Edge.Top, _dateLabel, 0, Edge.Top, this);

            _springLayout.SetConstraint(
                Edge.Bottom, _dateLabel, TEXT_COLUMN_HEIGHT, Edge.Top, this);

            _springLayout.SetConstraint(
                Edge.Left,
                _eventLabel,
                0,
                Edge.Right,
                _imageThumbnail);

            _springLayout.SetConstraint(
                Edge.Right, _eventLabel, 0, Edge.Right, this);

            // The event text starts at the bottom of the time label, so it sits under the 13 px
            // strip.
            _springLayout.SetConstraint(
                Edge.Top,
                _eventLabel,
                0,
                Edge.Bottom,
                _timeLabel);

            _springLayout.SetConstraint(
                Edge.Bottom,
                _eventLabel,
                0,
                Edge.Bottom,
                this);
        }

        /// <summary>
        /// Marks the child's click as trapped and raises it as a click on this view, so a click
        /// anywhere on the entry is reported by the view.
        /// </summary>
        private void view_MouseClick(
            object sender,
            ChainedMouseEventArgs e)
        {
            e.Trapped = true;
            OnMouseClick(e);
        }
    }
}
