/*
 * Provides a panel for choosing between the timeline's range and the whole range. It shows the
 * timeline range's start and end dates and times, and lets the user edit either bound through one
 * shared date-time picker panel. SetTimelineRange stores the range and a selection flag, fills the
 * labels, and shows the two picker buttons only while the timeline option is on. The two toggles,
 * and the labels that carry them in Tag, are kept opposite to each other. A picker button opens
 * the panel at its own location and subscribes to global mouse events. The panel's select-finished
 * signal, or a mouse down or wheel outside it, closes it, and a changed value raises RangeChanged
 * with ordered bounds.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ToggleButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.DateTimePickerControl;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.Framework.UI.GraphicControls.ArchivePanel.SearchFragments
{
    public class ArchiveSearchRangeSelector : Widget.Widget, IArchiveSearchRangeSelector
    {
        /// <summary>
        /// Skin identifier given to the factory for the two time-of-day labels; the date and option
        /// labels use a separate literal identifier.
        /// </summary>
        public const string TIME_TEXT_SKIN_ID = "{FF3600F5-3B5E-4A49-AEF2-CE74A5335786}";

        /// <summary>
        /// Offset of the first toggle from the widget's left and top edges in the spring layout.
        /// </summary>
        public const int BORDERS_CONTENT_PADDING = 11;

        /// <summary>
        /// Width set on the picker's inner control; the adapter's size is then copied from that
        /// control.
        /// </summary>
        private const int DEFAULT_DATETIME_PICKER_WIDTH = 85;
        /// <summary>
        /// Fixed size of each picker button; its height is also used to centre the button on its
        /// time label.
        /// </summary>
        private const int DATETIME_PICKER_BUTTON_HEIGHT = 14;
        private const int DATETIME_PICKER_BUTTON_WIDTH = 13;

        #region Fields

        private IToggleButton _timelineRange;
        private ILabel _timelineRangeLabel;
        private ILabel _timelineRangeStartLabel;
        private ILabel _timelineRangeEndLabel;
        private ILabel _timelineRangeStartTimeLabel;
        private ILabel _timelineRangeEndTimeLabel;

        private IToggleButton _wholeRange;
        private ILabel _wholeRangeLabel;

        /// <summary>
        /// Whether the current range is a user selection; it picks the header label text and is
        /// sent as the key of RangeChanged.
        /// </summary>
        private bool _isSelectedRange;
        /// <summary>
        /// Range last passed to SetTimelineRange; it seeds the picker and supplies the bound that
        /// is not being edited, and it is only replaced by SetTimelineRange.
        /// </summary>
        private TimeRange _timeRange;

        private ISimpleButton _rangeStartPickerButton;
        private ISimpleButton _rangeEndPickerButton;

        private readonly IGlobalEvents _globalEvents;
        private IWinFormsControlAdapter<IDateTimePickerPanel> _dateTimePickerPanel;

        /// <summary>
        /// Value the picker was opened with; hideDateTimePickerPanel compares it with
        /// _timeRange.Begin to tell which bound was edited.
        /// </summary>
        private DateTime _initialPickerTime;
        /// <summary>
        /// Set when a global mouse down closes the picker over an option label, so the click that
        /// follows is swallowed instead of toggling; the next toggle or label click clears it.
        /// </summary>
        private bool _suppressMouseDown;

        #endregion

        #region Events

        /// <summary>
        /// Raised with _isSelectedRange as key and the new, ordered range as value.
        /// </summary>
        public event KeyValueDataEventHandler<bool, TimeRange> RangeChanged;

        #endregion

        #region Props

        /// <summary>
        /// The setter keeps the two toggles opposite but does not refresh the picker buttons or
        /// header text; that happens in SetTimelineRange or after a click.
        /// </summary>
        public bool UseTimelineRange
        {
            get
            {
                return _timelineRange.IsToggleOn;
            }
            set
            {
                _timelineRange.IsToggleOn = value;
                _wholeRange.IsToggleOn = !value;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Controls are created before setContraints because every constraint refers to them; the
        /// timeline option starts on and the picker buttons start hidden.
        /// </summary>
        public ArchiveSearchRangeSelector(IGraphicControlRenderer renderer, IUIControlsFactory controlsFactory)
            : base(renderer, controlsFactory.LayerFactory)
        {
            _globalEvents = ServiceLocator.GetInstance<IGlobalEvents>();

            createTimelineRangeElements(controlsFactory);
            createTimePickersElements(controlsFactory);

            setContraints();
        }

        /// <summary>
        /// Detaches the global mouse handlers in case the picker is still open when the widget is
        /// disposed.
        /// </summary>
        public override void Dispose()
        {
            _globalEvents.GlobalMouseDown -= new EventHandler<GlobalMouseEventArgs>(globalEvents_GlobalMouseDown);
            _globalEvents.GlobalMouseWheel -= new EventHandler<GlobalMouseEventArgs>(globalEvents_GlobalMouseWheel);

            base.Dispose();
        }

        /// <summary>
        /// Dates are formatted from the .Date part and times from the full value; changing time
        /// label text can resize those labels, which repositions the picker buttons through
        /// rangeLabel_SizeChanged.
        /// </summary>
        public void SetTimelineRange(TimeRange timelineRange, bool isSelectedRange)
        {
            _isSelectedRange = isSelectedRange;
            _timeRange = timelineRange;

            _timelineRangeStartLabel.Text = _timeRange.Begin.Date.ToString(StringResources.Global_DateFormat);
            _timelineRangeEndLabel.Text = _timeRange.End.Date.ToString(StringResources.Global_DateFormat);
            _timelineRangeStartTimeLabel.Text = _timeRange.Begin.ToString(StringResources.Global_TimeFormat);
            _timelineRangeEndTimeLabel.Text = _timeRange.End.ToString(StringResources.Global_TimeFormat);

            updatePickerButtonsVisibility();
        }

        /// <summary>
        /// Also sets the header text, choosing the selected-range caption when _isSelectedRange is
        /// true.
        /// </summary>
        private void updatePickerButtonsVisibility()
        {
            _timelineRangeLabel.Text = _isSelectedRange
                ? StringResources.ArchiveSearchRange_SelectedTimelineRange
                : StringResources.ArchiveSearchRange_TimelineRange;

            _rangeStartPickerButton.IsVisible = _rangeEndPickerButton.IsVisible = UseTimelineRange;
        }

        /// <summary>
        /// Both toggles share the click and skin handlers; each option label keeps its toggle in
        /// Tag so label_MouseClick can flip it.
        /// </summary>
        private void createTimelineRangeElements(IUIControlsFactory controlsFactory)
        {
            _timelineRange = controlsFactory.CreateDefaultCheckBox();
            _timelineRange.Click += new EventHandler(checkBox_Click);
            _timelineRange.SkinApplied += new EventHandler(checkBox_SkinApplied);
            _timelineRange.IsToggleOn = true;
            Controls.Add(_timelineRange);

            _timelineRangeLabel = controlsFactory.CreateLabel("{E2EE6436-2FAF-44b6-9D74-01FC289B741A}");
            _timelineRangeLabel.Text = StringResources.ArchiveSearchRange_TimelineRange;
            _timelineRangeLabel.MouseClick += new EventHandler<ChainedMouseEventArgs>(label_MouseClick);
            _timelineRangeLabel.Tag = _timelineRange;
            Controls.Add(_timelineRangeLabel);

            _timelineRangeStartLabel = controlsFactory.CreateLabel("{E2EE6436-2FAF-44b6-9D74-01FC289B741A}");
            Controls.Add(_timelineRangeStartLabel);

            _timelineRangeEndLabel = controlsFactory.CreateLabel("{E2EE6436-2FAF-44b6-9D74-01FC289B741A}");
            Controls.Add(_timelineRangeEndLabel);

            _timelineRangeStartTimeLabel = controlsFactory.CreateLabel(TIME_TEXT_SKIN_ID);
            // Picker buttons sit right after the time text, so a size change of either time label
            // must move them.
            _timelineRangeStartTimeLabel.SizeChanged += rangeLabel_SizeChanged;
            Controls.Add(_timelineRangeStartTimeLabel);

            _timelineRangeEndTimeLabel = controlsFactory.CreateLabel(TIME_TEXT_SKIN_ID);
            _timelineRangeEndTimeLabel.SizeChanged += rangeLabel_SizeChanged;
            Controls.Add(_timelineRangeEndTimeLabel);

            _wholeRange = controlsFactory.CreateDefaultCheckBox();
            _wholeRange.Click += new EventHandler(checkBox_Click);
            _wholeRange.SkinApplied += new EventHandler(checkBox_SkinApplied);
            _wholeRange.IsToggleOn = false;
            Controls.Add(_wholeRange);

            _wholeRangeLabel = controlsFactory.CreateLabel("{E2EE6436-2FAF-44b6-9D74-01FC289B741A}");
            _wholeRangeLabel.Text = StringResources.ArchiveSearchRange_WholeRange;
            _wholeRangeLabel.MouseClick += new EventHandler<ChainedMouseEventArgs>(label_MouseClick);
            _wholeRangeLabel.Tag = _wholeRange;
            Controls.Add(_wholeRangeLabel);
        }

        /// <summary>
        /// Both buttons start hidden and open the same picker panel, which stays invisible until a
        /// button is clicked.
        /// </summary>
        private void createTimePickersElements(IUIControlsFactory controlsFactory)
        {
            _rangeStartPickerButton = controlsFactory.CreateSimpleButton("{EE9234BF-68D8-470b-A383-464DE620EDD0}");
            _rangeStartPickerButton.IsVisible = false;
            _rangeStartPickerButton.Size = new Size(DATETIME_PICKER_BUTTON_WIDTH, DATETIME_PICKER_BUTTON_HEIGHT);
            _rangeStartPickerButton.Click += new EventHandler(rangeStartPickerButton_Click);
            _rangeStartPickerButton.ToolTipInfo.Title = StringResources.ArchiveSearchRange_RangeBegin_ToolTipTitle;
            Controls.Add(_rangeStartPickerButton);

            _rangeEndPickerButton = controlsFactory.CreateSimpleButton("{EE9234BF-68D8-470b-A383-464DE620EDD0}");
            _rangeEndPickerButton.IsVisible = false;
            _rangeEndPickerButton.Size = new Size(DATETIME_PICKER_BUTTON_WIDTH, DATETIME_PICKER_BUTTON_HEIGHT);
            _rangeEndPickerButton.Click += new EventHandler(rangeEndPickerButton_Click);
            _rangeEndPickerButton.ToolTipInfo.Title = StringResources.ArchiveSearchRange_RangeEnd_ToolTipTitle;
            Controls.Add(_rangeEndPickerButton);

            _dateTimePickerPanel = controlsFactory.CreateWinFormsControlAdapter<IDateTimePickerPanel>(controlsFactory.CreateDateTimePickerPanel());

            _dateTimePickerPanel.IsVisible = false;
            _dateTimePickerPanel.IsFocusable = true;

            _dateTimePickerPanel.Adaptee.SelectFinished += new DataEventHandler<bool>(dateTimePickerPanel_SelectFinished);
            // The width is set on the inner control first, then the adapter takes that control's
            // full size.
            _dateTimePickerPanel.Adaptee.Control.Width = DEFAULT_DATETIME_PICKER_WIDTH;
            _dateTimePickerPanel.Size = _dateTimePickerPanel.Adaptee.Control.Size;

            // Key down, up and press events on the panel are marked handled.
            _dateTimePickerPanel.KeyDown += dateTimePickerPanel_KeyDownUp;
            _dateTimePickerPanel.KeyUp += dateTimePickerPanel_KeyDownUp;
            _dateTimePickerPanel.KeyPressed += picker_KeyPressed;

            Controls.Add(_dateTimePickerPanel);
        }

        private void picker_KeyPressed(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        private void dateTimePickerPanel_KeyDownUp(object sender, KeyEventArgs e)
        {
            e.Handled = true;
        }

        private void rangeLabel_SizeChanged(object sender, EventArgs e)
        {
            setRangePickerButtonsPosition();
        }

        /// <summary>
        /// Resizes a toggle to its normal background image once its skin is applied; nothing
        /// changes when that image is null.
        /// </summary>
        private void checkBox_SkinApplied(object sender, EventArgs e)
        {
            var checkbox = sender as IToggleButton;
            if (checkbox != null && checkbox.SimpleButtonStyle.NormalBackgroundImage != null)
            {
                checkbox.Size = ResourceManager.GetResourceSize(checkbox.SimpleButtonStyle.NormalBackgroundImage);
            }
        }

        /// <summary>
        /// A click arriving after the picker was closed over a label only clears the suppress flag.
        /// </summary>
        private void checkBox_Click(object sender, EventArgs e)
        {
            if (_suppressMouseDown)
            {
                _suppressMouseDown = false;
                return;
            }

            processCheckBoxClick(sender as IToggleButton);
        }

        /// <summary>
        /// Assumes the clicked toggle already holds its new state and sets the other to the
        /// opposite, so one option is on at a time; any other sender only refreshes the buttons and
        /// header.
        /// </summary>
        private void processCheckBoxClick(IToggleButton checkBox)
        {
            if (checkBox == _timelineRange)
            {
                _wholeRange.IsToggleOn = !_timelineRange.IsToggleOn;
            }
            if (checkBox == _wholeRange)
            {
                _timelineRange.IsToggleOn = !_wholeRange.IsToggleOn;
            }

            updatePickerButtonsVisibility();
        }

        /// <summary>
        /// A label click flips its tagged toggle itself, since the toggle received no click, then
        /// applies the same exclusivity; labels without a toggle in Tag are ignored.
        /// </summary>
        private void label_MouseClick(object sender, MouseEventArgs e)
        {
            if (_suppressMouseDown)
            {
                _suppressMouseDown = false;
                return;
            }

            var label = sender as ILabel;
            if (label != null)
            {
                var toggleBtn = label.Tag as IToggleButton;
                if (toggleBtn != null)
                {
                    toggleBtn.IsToggleOn = !toggleBtn.IsToggleOn;
                    processCheckBoxClick(toggleBtn);
                }
            }
        }

        private void rangeStartPickerButton_Click(object sender, EventArgs e)
        {
            showDateTimePickerPanel(_rangeStartPickerButton, _timeRange.Begin);
        }

        /// <summary>
        /// An end at DateTime.MaxValue, an open end, is replaced by the current time before the
        /// picker opens.
        /// </summary>
        private void rangeEndPickerButton_Click(object sender, EventArgs e)
        {
            DateTime initialTime = _timeRange.End;
            if (initialTime >= DateTime.MaxValue)
            {
                initialTime = DateTime.Now;
            }

            showDateTimePickerPanel(_rangeEndPickerButton, initialTime);
        }

        /// <summary>
        /// Example with padding 11: the timeline toggle sits at (11, 11), its label 5 to the right,
        /// the date labels indented 10 below it, the time labels 3 right of the dates, and the
        /// whole-range toggle 10 from the left below the end date.
        /// </summary>
        private void setContraints()
        {
            var layout = new SpringLayout();
            Layout = layout;

            layout.SetConstraint(Edge.Left, _timelineRange, BORDERS_CONTENT_PADDING, Edge.Left, this);
            layout.SetConstraint(Edge.Top, _timelineRange, BORDERS_CONTENT_PADDING, Edge.Top, this);

            layout.SetConstraint(Edge.Left, _timelineRangeLabel, 5, Edge.Right, _timelineRange);
            layout.SetConstraint(Edge.Right, _timelineRangeLabel, 0, Edge.Right, this);
            layout.SetConstraint(Edge.VerticalCenter, _timelineRangeLabel, 0, Edge.VerticalCenter, _timelineRange);

            layout.SetConstraint(Edge.Left, _timelineRangeStartLabel, 10, Edge.Left, _timelineRangeLabel);
            layout.SetConstraint(Edge.Top, _timelineRangeStartLabel, 0, Edge.Bottom, _timelineRangeLabel);

            layout.SetConstraint(Edge.Left, _timelineRangeEndLabel, 10, Edge.Left, _timelineRangeLabel);
            layout.SetConstraint(Edge.Top, _timelineRangeEndLabel, 0, Edge.Bottom, _timelineRangeStartLabel);

            layout.SetConstraint(Edge.Left, _timelineRangeStartTimeLabel, 3, Edge.Right, _timelineRangeStartLabel);
            layout.SetConstraint(Edge.Right, _timelineRangeStartTimeLabel, 0, Edge.Right, this);
            layout.SetConstraint(Edge.Top, _timelineRangeStartTimeLabel, 0, Edge.Top, _timelineRangeStartLabel);

            layout.SetConstraint(Edge.Left, _timelineRangeEndTimeLabel, 3, Edge.Right, _timelineRangeEndLabel);
            layout.SetConstraint(Edge.Right, _timelineRangeEndTimeLabel, 0, Edge.Right, this);
            layout.SetConstraint(Edge.Top, _timelineRangeEndTimeLabel, 0, Edge.Top, _timelineRangeEndLabel);

            layout.SetConstraint(Edge.Left, _wholeRange, 10, Edge.Left, this);
            layout.SetConstraint(Edge.Top, _wholeRange, 0, Edge.Bottom, _timelineRangeEndLabel);

            layout.SetConstraint(Edge.Left, _wholeRangeLabel, 5, Edge.Right, _wholeRange);
            layout.SetConstraint(Edge.Right, _wholeRangeLabel, 0, Edge.Right, this);
            layout.SetConstraint(Edge.VerticalCenter, _wholeRangeLabel, 0, Edge.VerticalCenter, _wholeRange);
        }

        /// <summary>
        /// Each button goes right after its label's visible text: X is the label's X plus the
        /// text's required width, capped by the widget width. Y centres the button, so a label at Y
        /// 40 with height 20 gives 40 + 10 - 7 = 43.
        /// </summary>
        private void setRangePickerButtonsPosition()
        {
            _rangeStartPickerButton.Location = new Point(_timelineRangeStartTimeLabel.Location.X + _timelineRangeStartTimeLabel.GetRequiredSize(_timelineRangeStartTimeLabel.VisibleText, Width).Width,
                                                         _timelineRangeStartTimeLabel.Location.Y + _timelineRangeStartTimeLabel.Height / 2 - _rangeStartPickerButton.Height / 2);

            _rangeEndPickerButton.Location = new Point(_timelineRangeEndTimeLabel.Location.X + _timelineRangeEndTimeLabel.GetRequiredSize(_timelineRangeEndTimeLabel.VisibleText, Width).Width,
                                                       _timelineRangeEndTimeLabel.Location.Y + _timelineRangeEndTimeLabel.Height / 2 - _rangeEndPickerButton.Height / 2);
        }

        /// <summary>
        /// The flag from the panel says whether its value should be applied.
        /// </summary>
        private void dateTimePickerPanel_SelectFinished(object sender, DataEventArgs<bool> e)
        {
            hideDateTimePickerPanel(e.Data);
        }

        /// <summary>
        /// The panel takes the button's location, since both are children of this widget. Global
        /// handlers are attached on every open and detached in hideDateTimePickerPanel, so opening
        /// and closing must stay paired.
        /// </summary>
        private void showDateTimePickerPanel(IWidget control, DateTime initialTime)
        {
            _dateTimePickerPanel.Location = control.Location;
            _initialPickerTime = initialTime;
            _dateTimePickerPanel.Adaptee.Value = _initialPickerTime;
            _dateTimePickerPanel.IsVisible = true;
            _dateTimePickerPanel.RequestFocus();
            _dateTimePickerPanel.Adaptee.Control.Focus();
            _dateTimePickerPanel.Adaptee.RestoreFocus();

            _globalEvents.GlobalMouseDown += new EventHandler<GlobalMouseEventArgs>(globalEvents_GlobalMouseDown);
            _globalEvents.GlobalMouseWheel += new EventHandler<GlobalMouseEventArgs>(globalEvents_GlobalMouseWheel);
        }

        /// <summary>
        /// Handlers are detached first so nothing reopens the closing path. A value is applied only
        /// when apply is true and DateTimeCompare, with 1000L, finds it different from the start
        /// value. Min and Max keep begin before end: editing the begin of 10:00–12:00 to 13:00
        /// yields 12:00–13:00.
        /// </summary>
        private void hideDateTimePickerPanel(bool apply)
        {
            _globalEvents.GlobalMouseDown -= new EventHandler<GlobalMouseEventArgs>(globalEvents_GlobalMouseDown);
            _globalEvents.GlobalMouseWheel -= new EventHandler<GlobalMouseEventArgs>(globalEvents_GlobalMouseWheel);

            _dateTimePickerPanel.Adaptee.SaveFocus();
            _dateTimePickerPanel.IsVisible = false;

            if (apply && MathHelper.DateTimeCompare(_dateTimePickerPanel.Adaptee.Value, _initialPickerTime, 1000L) != 0)
            {
                if (_initialPickerTime == _timeRange.Begin)
                {
                    onRangeChanged(new TimeRange(MathHelper.Min(_dateTimePickerPanel.Adaptee.Value, _timeRange.End),
                                                 MathHelper.Max(_dateTimePickerPanel.Adaptee.Value, _timeRange.End)));
                }
                else
                {
                    onRangeChanged(new TimeRange(MathHelper.Min(_timeRange.Begin, _dateTimePickerPanel.Adaptee.Value),
                                                 MathHelper.Max(_timeRange.Begin, _dateTimePickerPanel.Adaptee.Value)));
                }
            }
        }

        /// <summary>
        /// A wheel outside the picker closes it and applies the value; a wheel inside is ignored.
        /// </summary>
        private void globalEvents_GlobalMouseWheel(object sender, GlobalMouseEventArgs e)
        {
            Control dateTimePicker = _dateTimePickerPanel.Adaptee.Control;

            if (_dateTimePickerPanel.IsVisible)
            {
                // The point is tested against the picker's Bounds and against its client rectangle
                // in screen coordinates, counting it as inside if either matches.
                if (dateTimePicker.Bounds.Contains(e.Location) || (dateTimePicker.RectangleToScreen(dateTimePicker.ClientRectangle).Contains(e.Location)))
                {
                    return;
                }
                hideDateTimePickerPanel(true);
            }
        }

        private void globalEvents_GlobalMouseDown(object sender, GlobalMouseEventArgs e)
        {
            Control dateTimePicker = _dateTimePickerPanel.Adaptee.Control;

            if (_dateTimePickerPanel.IsVisible)
            {
                if (dateTimePicker.Bounds.Contains(e.Location) || (dateTimePicker.RectangleToScreen(dateTimePicker.ClientRectangle).Contains(e.Location)))
                {
                    return;
                }

                // The option label rectangles are moved to root coordinates to test them against
                // the mouse location.
                var timelineRangeLabelRectangle = new Rectangle(this.ClientPointToRoot(_timelineRangeLabel.Location), _timelineRangeLabel.Size);
                var wholeRangeLabelRectangle = new Rectangle(this.ClientPointToRoot(_wholeRangeLabel.Location), _wholeRangeLabel.Size);

                if (timelineRangeLabelRectangle.Contains(e.Location) || wholeRangeLabelRectangle.Contains(e.Location))
                {
                    // The following label click would toggle an option as well as closing the
                    // picker, so it is marked to be skipped.
                    _suppressMouseDown = true;
                }

                hideDateTimePickerPanel(true);
            }
        }

        /// <summary>
        /// The event fires only when it has subscribers.
        /// </summary>
        private void onRangeChanged(TimeRange timeRange)
        {
            if (RangeChanged != null)
            {
                RangeChanged(this, new KeyValueDataEventArgs<bool, TimeRange>(_isSelectedRange, timeRange));
            }
        }

        #endregion
    }
}
