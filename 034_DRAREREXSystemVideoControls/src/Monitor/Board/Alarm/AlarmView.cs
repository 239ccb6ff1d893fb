/*
 * Builds one alarm row for the monitor board. A square thumbnail sits on the left with a priority
 * badge laid over its top-left area. To its right are the device, time and date labels, a
 * multi-line description and, unless the row is on the review layout, a bottom toolbar whose
 * resolve and escalate events are passed on as this view's own events. The constructor creates
 * each child through the controls factory and then pins them all with a spring layout. Update
 * later refreshes the review state, the description and the priority. An optional blink toggles
 * the background on a System.Timers timer for about four and a half seconds.
 */
using Norvivio.Bl.Events;
using static Norvivio.Bl.Events.AlertState.Types;
using ESeverity = Norvivio.Bl.Events.AlertState.Types.ESeverity;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Substrate;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.Label;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board.Alarm;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Threading;
using System.Timers;
using System.Windows.Forms.VisualStyles;
using Timer = System.Timers.Timer;

namespace DRAREREX.System.Video.Controls.Monitor.Board.Alarm
{
    public class AlarmView : BoardSelectableView, IAlarmView
    {
        /// <summary>
        /// Used as both the width and the height of the thumbnail, so the preview is square.
        /// </summary>
        public const int IMAGE_WIDTH = 204;
        /// <summary>
        /// The toolbar's height; together with its -32 top offset in setConstraints it leaves a 5
        /// pixel gap above the row's bottom edge.
        /// </summary>
        private const int BOTTOM_TOOLBAR_HEIGHT = 27;
        private const int MARGIN = 5;

        /// <summary>
        /// Skin identifiers handed to the controls factory to pick each child's style.
        /// </summary>
        public const string ALARM_PRIORITY_SKIN_ID = "{0D5A7882-80EA-4AAE-8CBE-9E8DAAEEFB29}";
        public const string VIEW_TIME_LABEL_SKIN_ID = "{C58A3144-A211-488E-8022-ED4375E91AED}";
        public const string VIEW_DATE_LABEL_SKIN_ID = "{E1E616B8-556E-487F-BD3A-5EBBC5FFD8F2}";
        public const string VIEW_CAMERA_LABEL_SKIN_ID = "{5B8E53A0-3430-43D5-BC99-D8A516A7C08C}";
        public const string VIEW_DESCRIPTION_LABEL_SKIN_ID = "{D89C30DE-548D-4F1B-B780-B87A4DCE3BAB}";

		// Controls:
		private readonly IAlarmPriorityView _priorityView;
        private readonly ILabel _cameraLabel;
        private readonly ILabel _timeLabel;
        private readonly ILabel _dateLabel;
        private readonly ILabel _descriptionLabel;
        private readonly ISearchFragmentThumbnail _imageThumbnail;
        private readonly ISubstrateBottomToolbar _toolbar;

        /// <summary>
        /// The same object that is assigned to Layout, kept with its concrete type so constraints
        /// can be set on it directly.
        /// </summary>
        private readonly SpringLayout _springLayout;
        /// <summary>
        /// Non-null only while blinking. _elapsed counts milliseconds in 500 ms steps, and
        /// _uiContext is the context captured in startBlink.
        /// </summary>
        private Timer _timer;
        private SynchronizationContext _uiContext;
        private long _elapsed;

        /// <summary>
        /// _onReviewLayout removes the toolbar entirely. _canReviewAlerts is read once and gates
        /// whether the toolbar is enabled.
        /// </summary>
        private readonly bool _onReviewLayout;
        private readonly bool _canReviewAlerts;

        public event DataEventHandler<ESeverity> AlertResolved;
        public event EventHandler AlertEscalated;

        public AlarmView(IAlarmInfo alarmInfo,
            IGraphicControlRenderer renderer,
            IGraphicControlsFactory controlsFactory,
            bool onReviewLayout,
            bool isBlink) : base(renderer, controlsFactory.LayerFactory)
        {
            _onReviewLayout = onReviewLayout;
            // Checked only at construction, so a permission change does not affect a row that
            // already exists.
            _canReviewAlerts = SecurityPermissionChecker.CheckAlertAccess(Norvivio.Bl.Security.EAlertAccess.REVIEW);

            // startBlink captures SynchronizationContext.Current, so ticks reach the UI thread
            // only if the view is built on that thread.
            if (isBlink)
                startBlink();

            ApplySkinOnVisible = true;
            Alarm = alarmInfo;

            var raisedTime = Alarm.RaisedAt;

            Layout = _springLayout = new SpringLayout();

            var possibleLayers = new[]{controlsFactory.LayerFactory.GetVideoElementsLayer()};

            _cameraLabel = createLabel(controlsFactory, possibleLayers,
                VIEW_CAMERA_LABEL_SKIN_ID, $"{StringResources.Alarm_Device}: {Alarm.DeviceName}");

            _timeLabel = createLabel(controlsFactory, possibleLayers,
                VIEW_TIME_LABEL_SKIN_ID, raisedTime.GetLongTimePreview());

            _dateLabel = createLabel(controlsFactory, possibleLayers,
                VIEW_DATE_LABEL_SKIN_ID, raisedTime.GetShortDatePreview());

            // buildDescription runs here while OnReview is still false, so the first status line
            // never shows a reviewer.
            _imageThumbnail = createPreview(controlsFactory, possibleLayers);
            _descriptionLabel = createDescription(controlsFactory, possibleLayers, buildDescription());
            _toolbar = createToolbar(controlsFactory, possibleLayers);
            _priorityView = createPriority(controlsFactory, possibleLayers, Alarm.Alert.Priority);

            // Must run after every child exists, because setConstraints refers to all of them.
            updateAppearance();
        }

        public bool OnReview { get; private set; }

        /// <summary>Updates controls with new alert information</summary>
        /// <returns><c>True</c> when any control was updated</returns>
        public bool Update(IAlert alert)
        {
            // Set first because buildDescription reads OnReview.
            OnReview = alert.OnReview;

            // The toolbar is null on the review layout. Otherwise it is enabled only with the
            // review permission and while the alert is not on review.
            if (_toolbar != null)
                _toolbar.IsEnabled = _canReviewAlerts && !OnReview;

            // The description is rebuilt from Alarm.Alert, the alert held since construction. From
            // the argument, only OnReview feeds into it.
            var description = buildDescription();
            // When the text is unchanged, the priority and tooltip are left as they are and false
            // is returned. OnReview and the toolbar state are still applied above.
            if (description == _descriptionLabel.Text)
                return false;

            _descriptionLabel.Text = description;
            _priorityView.Priority = alert.Priority;
            ToolTipInfo.Text = description;
            InvalidateLayout();

            return true;
        }

        private IAlarmPriorityView createPriority(IGraphicControlsFactory controlsFactory,
            IEnumerable<IGraphicControlLayer> possibleLayers, EAlertPriority priority)
        {
            // Created directly with its own renderer rather than through a factory method, then
            // added like the other children.
            var priorityView = new AlarmPriorityView(ALARM_PRIORITY_SKIN_ID, controlsFactory.CreateGraphicControlRenderer(), controlsFactory)
            {
                Priority = priority,
                PossibleLayers = possibleLayers
            };

            Controls.Add(priorityView);

            return priorityView;
        }

        /// <summary>
        /// Each label forwards clicks through view_MouseClick so a click on it acts on the whole
        /// row. label_SkinApplied resizes the label to fit its text once a skin arrives.
        /// </summary>
        private ILabel createLabel(IGraphicControlsFactory controlsFactory, IEnumerable<IGraphicControlLayer> possibleLayers, string skinId, string text)
        {
            var label = controlsFactory.CreateLabel(skinId);

            label.Text = text;
            label.SkinApplied += label_SkinApplied;
            label.MouseClick += view_MouseClick;
            label.PossibleLayers = possibleLayers;
            label.IsEnabled = false;
            Controls.Add(label);

            return label;
        }

        private ISearchFragmentThumbnail createPreview(IGraphicControlsFactory controlsFactory, IEnumerable<IGraphicControlLayer> possibleLayers)
        {
            // Created with empty identifiers, range and area. The picture arrives later through
            // SetContent.
            var thumbnail = controlsFactory.CreateSearchFragmentThumbnail(
                string.Empty, Guid.Empty, null, Guid.Empty, TimeRange.Empty, null, false, RectangleF.Empty, null);

            thumbnail.Size = new Size(IMAGE_WIDTH, IMAGE_WIDTH);
            thumbnail.MouseClick += view_MouseClick;

            thumbnail.PossibleLayers = possibleLayers;
            thumbnail.IsEnabled = false;
            thumbnail.IsVisible = true;
            thumbnail.SetDateVisibility(false);
            Controls.Add(thumbnail);

            return thumbnail;
        }

        private ILabel createDescription(IGraphicControlsFactory controlsFactory, IEnumerable<IGraphicControlLayer> possibleLayers, string description)
        {
            var label = controlsFactory.CreateLabel(VIEW_DESCRIPTION_LABEL_SKIN_ID);

            label.Text = description;
            label.MouseClick += view_MouseClick;
            label.SkinApplied += descriptionLabel_SkinApplied;
            label.PossibleLayers = possibleLayers;
            label.IsEnabled = false;
            label.IsMultiLine = true;

            label.Style.VerticalTextAlign = VerticalAlignment.Top;
            Controls.Add(label);

            return label;
        }

        /// <summary>
        /// Returns null on the review layout; every later use of _toolbar checks for null.
        /// </summary>
        private ISubstrateBottomToolbar createToolbar(IGraphicControlsFactory controlsFactory, IEnumerable<IGraphicControlLayer> possibleLayers)
        {
            if (_onReviewLayout)
                return null;

            var toolbar = controlsFactory.CreateAlarmViewBottomToolbar("{1877246D-1CF4-416D-877D-9655366711A8}");

            // Fixed width of 120; its position comes from setConstraints.
            toolbar.Size = new Size(120, BOTTOM_TOOLBAR_HEIGHT);
            toolbar.Name = "{1877246D-1CF4-416D-877D-9655366711A8}";
            toolbar.AlertResolved += toolbar_AlertResolved;
            toolbar.AlertEscalated += toolbar_AlertEscalated;
            toolbar.PossibleLayers = possibleLayers;
            toolbar.Populate();
            Controls.Add(toolbar);

            // Enabled only with the review permission. Update additionally disables it while the
            // alert is on review.
            toolbar.IsEnabled = _canReviewAlerts;

            return toolbar;
        }

        private void toolbar_AlertEscalated(object sender, EventArgs e)
        {
            // Passed on with this view as the sender, so subscribers can tell which row acted.
            CallHelper.Call(AlertEscalated, this);
        }

        private void toolbar_AlertResolved(object sender, DataEventArgs<ESeverity> e)
        {
            // Passes on the severity carried by the toolbar's event unchanged.
            CallHelper.Call(AlertResolved, this, e.Data);
        }

        public IAlarmInfo Alarm { get; }

        public ThumbnailArchiveState ArchiveState
        {
            get => _imageThumbnail.ArchiveState;
            set => _imageThumbnail.ArchiveState = value;
        }

        /// <summary>
        /// These images are set from outside and read by UpdateBackground and by the blink ticks.
        /// </summary>
        public string OddEventBackgroundImage { get; set; }

        public string HoveredBackgroundImage { get; set; }

        public string BlinkOnBackgroundImage { get; set; }

        public string BlinkOffBackgroundImage { get; set; }

        public void SetContent(DateTime position, IVideoTexture texture, IEnumerable<IDetectorTrackingObject> trackingObjects,
            IPrivacyMaskSettings privacyMaskSettings, string watermark)
        {
			// A null texture skips the capture, but it is still handed to the thumbnail.
			texture?.CaptureTexture(nameof(AlarmView));
			_imageThumbnail.SetContent(position, texture, trackingObjects, privacyMaskSettings, watermark);
        }

        public void ClearContent()
        {
			_imageThumbnail.ClearContent();
        }

        private void descriptionLabel_SkinApplied(object sender, EventArgs e)
        {
            _descriptionLabel.Style = new LabelStyle(_descriptionLabel.Style);
        }

        protected override void UpdateBackground()
        {
            // Precedence is selected, then hovered, then odd row, then no image.
            if (IsSelected) BackgroundImage = SelectedBackgroundImage;
            else if (IsHovered) BackgroundImage = HoveredBackgroundImage;
            else if (IsOdd) BackgroundImage = OddEventBackgroundImage;
            else BackgroundImage = null;
        }

        private void label_SkinApplied(object sender, EventArgs e)
        {
            if (!(sender is ILabel label))
                return;

            // Example: a required width of 80 gives 90, and the label is resized only when its
            // width differs.
            var width = label.GetRequiredWidth(label.Text) + 10; //1 symbol reserve
            if (label.Size.Width != width)
                label.Size = new Size(width, label.Height);
        }

        private void updateAppearance()
        {
            IsSelected = false;
            UpdateBackground();

            setConstraints();
        }

        private void setConstraints()
        {
            // Clears earlier constraints first, so repeated calls do not pile up conflicting ones.
            _springLayout.DiscardConstraints();

            // The toolbar positions its own inner controls; this method places only the toolbar
            // itself.
            _toolbar?.SetConstraints();

            // The thumbnail spans the full height at the left edge, with its width fixed at
            // IMAGE_WIDTH.
            _springLayout.SetConstraint(Edge.Left, _imageThumbnail, 0, Edge.Left, this);
            _springLayout.SetConstraint(Edge.Top, _imageThumbnail, 0, Edge.Top, this);
            _springLayout.SetConstraint(Edge.Bottom, _imageThumbnail, 0, Edge.Bottom, this);

            _springLayout.SetConstraint(Edge.Left, _priorityView, MARGIN, Edge.Left, _imageThumbnail);
            _springLayout.SetConstraint(Edge.Top, _priorityView, 8, Edge.Top, _imageThumbnail);

            // Text columns start at the thumbnail's right edge. Time and date sit on one line
            // under the camera label, 10 pixels apart.
            _springLayout.SetConstraint(Edge.Left, _cameraLabel, 0, Edge.Right, _imageThumbnail);
            _springLayout.SetConstraint(Edge.Top, _cameraLabel, MARGIN, Edge.Top, this);

            _springLayout.SetConstraint(Edge.Left, _timeLabel, 0, Edge.Right, _imageThumbnail);
            _springLayout.SetConstraint(Edge.Top, _timeLabel, 0, Edge.Bottom, _cameraLabel);

            _springLayout.SetConstraint(Edge.Left, _dateLabel, 10, Edge.Right, _timeLabel);
            _springLayout.SetConstraint(Edge.Top, _dateLabel, 0, Edge.Bottom, _cameraLabel);

            // Only the description is stretched to the row's right edge, so its multi-line text
            // wraps within the remaining width.
            _springLayout.SetConstraint(Edge.Left, _descriptionLabel, 0, Edge.Right, _imageThumbnail);
            _springLayout.SetConstraint(Edge.Right, _descriptionLabel, 0, Edge.Right, this);
            _springLayout.SetConstraint(Edge.Top, _descriptionLabel, 0, Edge.Bottom, _timeLabel);

            if (_toolbar != null)
            {
                _springLayout.SetConstraint(Edge.Left, _toolbar, 0, Edge.Right, _imageThumbnail);
                // The top edge is 32 pixels above the bottom; with a height of 27 this leaves 5
                // pixels below the toolbar.
                _springLayout.SetConstraint(Edge.Top, _toolbar, -32, Edge.Bottom, this);
            }
        }

        private void view_MouseClick(object sender, ChainedMouseEventArgs e)
        {
            // Marks the child's click as trapped and raises it as this view's own click, so any
            // child click behaves like a click on the row.
            e.Trapped = true;
            OnMouseClick(e);
        }

        public override void Dispose()
        {
            // The timer is stopped before base disposal, so no later tick touches a disposed view.
            disposeTimer();
            base.Dispose();
        }

        private void disposeTimer()
        {
            // Does nothing when no timer exists, so Dispose, startBlink and the final tick can all
            // call it.
            if (_timer == null)
                return;

            _timer.Stop();
            // Detached before Dispose so the handler is no longer subscribed.
            _timer.Elapsed -= timer_Elapsed;
            _timer.Dispose();
            _timer = null;
        }

        /// <summary>
        /// Raised on a thread-pool thread from System.Timers; the tick is passed on to the UI
        /// context captured when blinking started.
        /// </summary>
        private void timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // A real tick has non-null args and is re-posted with null args, so the second pass
            // runs on the captured context. Without a context, the logic runs on the timer thread.
            if (e != null && _uiContext != null)
            {
                _uiContext.Post(_ => timer_Elapsed(sender, null), null);
                return;
            }

            // Ticks queued from a timer that has since been disposed or replaced no longer match
            // _timer and are ignored.
            if (sender != _timer)
                return;
            // Ticks 1 to 8 reach 500 to 4000 ms and toggle the background. Tick 9 reaches 4500 ms,
            // so the timer is disposed and the normal background is restored.
            if ((_elapsed += 500) > 4000)
            {
                disposeTimer();
                UpdateBackground();
            }
            else if (!IsSelected && !IsHovered)
            {
                // The first toggle shows BlinkOn and later ones alternate. While the row is
                // selected or hovered it is left alone, so those backgrounds stay.
                BackgroundImage = BackgroundImage != BlinkOnBackgroundImage
                    ? BlinkOnBackgroundImage
                    : BlinkOffBackgroundImage;
            }
        }

        private void addProperty(List<KeyValuePair<string, string>> properties, string name, string value)
        {
            properties.Add(new KeyValuePair<string,string>(name, value));
        }

        private void startBlink()
        {
            // Restarting discards any running timer and resets the count, so a new blink always
            // lasts the full span.
            disposeTimer();

            _elapsed = 0;
            _uiContext = SynchronizationContext.Current;
            // System.Timers.Timer repeats by default, so this ticks every 500 ms until
            // disposeTimer.
            _timer = new Timer { Enabled = true, Interval = 500d };
            _timer.Elapsed += timer_Elapsed;
        }

        private string buildDescription()
        {
            // A list keeps the lines in the order they are added.
            var properties = new List<KeyValuePair<string, string>>();
            var alert = Alarm.Alert;

            // Low priority is left out of the text; any other priority is shown first.
            if (alert.Priority != EAlertPriority.LOW)
                addProperty(properties, StringResources.Priority, alert.Priority.GetLocalizedText());

            addProperty(properties, StringResources.Alert_Initiator, alert.Initiator);

            if (alert.DetectorEvent != null)
                addProperty(properties, StringResources.ParameterView_Detector, alert.DetectorEvent.GetDetectorName(Alarm.CameraAdapter));

            // While on review, the reviewer is appended in parentheses, for example "Status:
            // <state> (<reviewer>)".
            addProperty(properties, StringResources.Status, OnReview
                ? localizedName(alert.State.State) + $" ({alert.Reviewer})"
                : localizedName(alert.State.State));

            var result = new StringBuilder();
            properties.ForEach(property =>
            {
                // A line break goes only between entries, so the text has no trailing newline.
                if (result.Length > 0)
                    result.AppendLine();

                result.AppendFormat("{0}: {1}", property.Key, property.Value);
            });

            return result.ToString();
        }

        private static string localizedName(EState state)
        {
            switch (state)
            {
                case EState.PENDING:
                    return StringResources.Alert_State_Pending;

                case EState.ON_REVIEW:
                    return StringResources.Alert_State_OnReview;

                case EState.CLOSED:
                    return StringResources.Alert_State_Closed;

                default:
                    // Any state other than the three handled is passed to the guard. If control
                    // comes back from it, the enum's own name is shown.
                    Guard.ThrowValueNotSupported(state, nameof(state));
                    return state.ToString();
            }
        }
    }
}
