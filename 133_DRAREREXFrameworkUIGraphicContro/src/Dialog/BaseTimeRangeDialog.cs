/*
 * Drives an abstract popup dialog that shows and edits a begin/end time range, kept in sync with
 * an archive selection manager. A user changes either bound in one of three ways: through a
 * calendar picker dialog opened by a browse button, through an inline time editor opened by
 * clicking the time label, or from outside through the selection manager's SelectionChanged event.
 * Every path clamps the bounds against each other, then calls OnTimeRangeChanged, which refreshes
 * the label and editor texts and control visibility and pushes a copy of the range back to the
 * selection manager. InitControls must run before visibility or layout code, because those read
 * the period labels it creates.
 */
using System;
using System.Drawing;
using System.Reactive.Disposables;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Calendar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Dialog;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Contracts.Controllers.Archive;

namespace DRAREREX.Framework.UI.GraphicControls.Dialog
{
    using Button = DRAREREX.Framework.UI.GraphicControls.UniversalControls.Button;
    using Label = DRAREREX.Framework.UI.GraphicControls.UniversalControls.Label;

    public abstract class BaseTimeRangeDialog : BaseContextDialog, ITimeRangeDialog
    {
        #region Private Fields

        /// <summary>
        /// Placeholder text shown in both time labels until updateTime finds a non-empty range.
        /// </summary>
        private const string DEFAULT_LABEL_TIME = "00:00:00 00.00.00";

        private Label _periodFromLabel;
        private Label _periodToLabel;
        private TimeRange _timeRange;
        /// <summary>
        /// Resolved once in the constructor and may be null; OnTimeRangeChanged therefore calls it
        /// through a null-conditional.
        /// </summary>
        private readonly IArchiveSelectionManager _selectionManager;

        #endregion Private Fields

        #region Public Constructors

        protected BaseTimeRangeDialog(string skinId, IUIControlsFactory factory, IGraphicControlRenderer renderer) : base(skinId, factory, renderer)
        {
            // Auto-closing is turned off and the selection manager is looked up once, for later
            // writes in OnTimeRangeChanged.
            AllowAutoClosing = false;
            _selectionManager = ServiceLocator.GetInstanceOrDefault<IArchiveSelectionManager>();
        }

        #endregion Public Constructors

        #region Public Properties

        public TimeRange TimeRange
        {
            get => _timeRange;

            // Every assignment, including one from selectionManager_SelectionChanged, refreshes
            // texts and visibility and writes the range back to the selection manager.
            set
            {
                _timeRange = value;

                OnTimeRangeChanged();
            }
        }

        /// <summary>
        /// Read only in Show, so changing it after the dialog is shown does not add or remove the
        /// SelectionChanged subscription.
        /// </summary>
        public bool AllowTimeRangeChanged { get; set; } = true;

        #endregion Public Properties

        #region Protected Properties

        protected Button BrowseBegin { get; } = new Button("Button.Calendar");

        protected Button BrowseEnd { get; } = new Button("Button.Calendar");

        private Label TimeBeginLabel { get; } = new Label();

        protected Label TimeEndLabel { get; } = new Label();

        private TimeEdit TimeBeginEdit { get; } = new TimeEdit();

        private TimeEdit TimeEndEdit { get; } = new TimeEdit();

        private Button TimeBeginOkButton { get; } = new Button("Button.ConfirmBtn");

        private Button TimeEndOkButton { get; } = new Button("Button.ConfirmBtn");

        /// <summary>
        /// Stays null until OnSkinApplied creates it, which is why UpdateControlsVisibility checks
        /// it.
        /// </summary>
        protected UniversalWidget PeriodSeparator { get; private set; }

        protected IArchivePositionSelectorDialog TimeBeginPicker { get; private set; }

        protected IArchivePositionSelectorDialog TimeEndPicker { get; private set; }

        #endregion Protected Properties

        #region Protected Methods

        /// <summary>
        /// Builds a vertical chain: From label, then BrowseBegin below it, then To label, then
        /// BrowseEnd, then the separator. Each time label is right-aligned to the panel with its
        /// browse button 5 pixels to its left, and the hidden editor sits over the label, 5 pixels
        /// higher. Needs InitControls and the skin-created separator to have run first.
        /// </summary>
        protected void SetPeriodConstraint()
        {
            ContentPanelLayout.SetConstraint(Edge.TOP, _periodFromLabel, 5, Edge.TOP, ContentPanel);
            ContentPanelLayout.SetConstraint(Edge.RIGHT, _periodFromLabel, 0, Edge.RIGHT, ContentPanel);

            ContentPanelLayout.SetConstraint(Edge.TOP, TimeBeginLabel, 5, Edge.TOP, BrowseBegin);
            ContentPanelLayout.SetConstraint(Edge.RIGHT, TimeBeginLabel, 0, Edge.RIGHT, ContentPanel);

            ContentPanelLayout.SetConstraint(Edge.TOP, TimeBeginEdit, -5, Edge.TOP, TimeBeginLabel);
            ContentPanelLayout.SetConstraint(Edge.RIGHT, TimeBeginEdit, 0, Edge.RIGHT, TimeBeginLabel);

            ContentPanelLayout.SetConstraint(Edge.TOP, BrowseBegin, 0, Edge.BOTTOM, _periodFromLabel);
            ContentPanelLayout.SetConstraint(Edge.RIGHT, BrowseBegin, 5, Edge.LEFT, TimeBeginLabel);

            ContentPanelLayout.SetConstraint(Edge.TOP, TimeBeginOkButton, 2, Edge.TOP, BrowseBegin);
            ContentPanelLayout.SetConstraint(Edge.RIGHT, TimeBeginOkButton, 5, Edge.LEFT, TimeBeginEdit);


            ContentPanelLayout.SetConstraint(Edge.TOP, _periodToLabel, 5, Edge.BOTTOM, BrowseBegin);
            ContentPanelLayout.SetConstraint(Edge.RIGHT, _periodToLabel, 0, Edge.RIGHT, ContentPanel);


            ContentPanelLayout.SetConstraint(Edge.TOP, TimeEndLabel, 5, Edge.TOP, BrowseEnd);
            ContentPanelLayout.SetConstraint(Edge.RIGHT, TimeEndLabel, 0, Edge.RIGHT, ContentPanel);

            ContentPanelLayout.SetConstraint(Edge.TOP, TimeEndEdit, -5, Edge.TOP, TimeEndLabel);
            ContentPanelLayout.SetConstraint(Edge.RIGHT, TimeEndEdit, 0, Edge.RIGHT, TimeEndLabel);

            ContentPanelLayout.SetConstraint(Edge.TOP, BrowseEnd, 0, Edge.BOTTOM, _periodToLabel);
            ContentPanelLayout.SetConstraint(Edge.RIGHT, BrowseEnd, 5, Edge.LEFT, TimeEndLabel);

            ContentPanelLayout.SetConstraint(Edge.TOP, TimeEndOkButton, 2, Edge.TOP, BrowseEnd);
            ContentPanelLayout.SetConstraint(Edge.RIGHT, TimeEndOkButton, 5, Edge.LEFT, TimeEndEdit);

            SetSeparatorConstraint(PeriodSeparator, BrowseEnd, 5);
        }

        protected override void UpdateControlsVisibility()
        {
            // All six period controls show or hide together, based on whether a range is set; the
            // editors and OK buttons are left to the click handlers.
            TimeBeginLabel.IsVisible = TimeEndLabel.IsVisible = BrowseBegin.IsVisible = BrowseEnd.IsVisible =
                _periodFromLabel.IsVisible = _periodToLabel.IsVisible = IsTimeRangeAvailable();

            if (PeriodSeparator != null)
            {
                PeriodSeparator.IsVisible = TimeBeginLabel.IsVisible;
            }
        }

        protected override void OnSkinApplied()
        {
            base.OnSkinApplied();
            // The separator is created only here, after the base skin is applied, so visibility is
            // recomputed to include it.
            PeriodSeparator = CreateSeparator();
            UpdateControlsVisibility();
        }

        protected virtual bool IsTimeRangeAvailable()
        {
            return _timeRange != TimeRange.Empty;
        }

        /// <summary>
        /// The base version ignores the cursor and only refreshes the texts; subclasses can react
        /// to the picked position.
        /// </summary>
        protected virtual void SetArchiveCursorPositionParameters(DateTime cursor)
        {
            updateTime();
        }

        protected override void InitControls()
        {
            base.InitControls();
            _periodFromLabel = CreateLabel(StringResources.BaseTimeRangeDialog_Period_From);
            _periodToLabel = CreateLabel(StringResources.BaseTimeRangeDialog_Period_To);

            // Both pickers are separate dialogs built by the factory and start hidden; their
            // PositionChanged events are the only way picker choices reach this dialog.
            TimeBeginPicker = ControlsFactory.CreateTimelineCursorPositioningDialog(string.Empty);
            TimeBeginPicker.IsVisible = false;
            TimeBeginPicker.PositionChanged += timeBeginPicker_TimeChanged;

            TimeEndPicker = ControlsFactory.CreateTimelineCursorPositioningDialog(string.Empty);
            TimeEndPicker.IsVisible = false;
            TimeEndPicker.PositionChanged += timeEndPicker_TimeChanged;

            CancelButton.Text = StringResources.MessageBox_Cancel;

            TimeBeginLabel.SetStyle(_defaultStyle);
            TimeBeginLabel.Text = DEFAULT_LABEL_TIME;
            // Both time labels share the same click and hover handlers; labelTime_MouseClick tells
            // them apart by comparing the sender.
            TimeBeginLabel.MouseClick += labelTime_MouseClick;
            TimeBeginLabel.MouseEnter += labelTimeBegin_MouseEnter;
            TimeBeginLabel.MouseLeave += labelTimeBegin_MouseLeave;


            TimeEndLabel.SetStyle(_defaultStyle);
            TimeEndLabel.Text = DEFAULT_LABEL_TIME;
            TimeEndLabel.MouseClick += labelTime_MouseClick;
            TimeEndLabel.MouseEnter += labelTimeBegin_MouseEnter;
            TimeEndLabel.MouseLeave += labelTimeBegin_MouseLeave;


            ContentPanel.Controls.Add(TimeBeginLabel);
            ContentPanel.Controls.Add(TimeEndLabel);

            BrowseBegin.Click += browserBegin_Click;
            ContentPanel.Controls.Add(BrowseBegin);

            BrowseEnd.Click += browserEnd_Click;
            ContentPanel.Controls.Add(BrowseEnd);

            TimeBeginEdit.IsVisible = false;
            // The editor width is fixed at 185 while its own height is kept.
            TimeBeginEdit.FixedSize = new Size(185, TimeBeginEdit.Size.Height);

            ContentPanel.Controls.Add(TimeBeginEdit);
            TimeEndEdit.IsVisible = false;
            TimeEndEdit.FixedSize = new Size(185, TimeEndEdit.Size.Height);

            ContentPanel.Controls.Add(TimeEndEdit);

            TimeBeginOkButton.IsVisible = false;
            TimeBeginOkButton.Click += timePickerOk_Click;
            ContentPanel.Controls.Add(TimeBeginOkButton);

            TimeEndOkButton.IsVisible = false;
            TimeEndOkButton.Click += timePickerOk_Click;
            ContentPanel.Controls.Add(TimeEndOkButton);
        }

        public override void Show(IBaseRootPane rootPane, ContentAlignment alignment, Point location)
        {
            base.Show(rootPane, alignment, location);

            // The dialog listens for outside selection changes only when editing is allowed and a
            // range is already set.
            if (!AllowTimeRangeChanged || !IsTimeRangeAvailable())
            {
                return;
            }

            var selectionManager = ServiceLocator.GetInstanceOrDefault<IArchiveSelectionManager>();
            if (selectionManager == null)
            {
                return;
            }

            selectionManager.SelectionChanged += selectionManager_SelectionChanged;
            // Registering the unsubscription in Cleanup ties the handler's lifetime to the
            // dialog's cleanup.
            Cleanup.Add(Disposable.Create(() => selectionManager.SelectionChanged -= selectionManager_SelectionChanged));

        }

        public override void Dispose()
        {
            // The pickers are not children of ContentPanel, so they are disposed here before the
            // base dispose.
            TimeBeginPicker?.Dispose();
            TimeEndPicker?.Dispose();

            base.Dispose();
        }

        public override void Close()
        {
            // Closing returns both rows to label mode and removes the dialog-level click handler,
            // so a reopened dialog does not start in edit mode.
            hideTimerPicker();
            base.Close();
        }

        private static readonly TextStyle _defaultStyle = new TextStyle(Styles.Fonts.SUB_HEADER_TEXT, Alignment.RIGHT);

        private static readonly TextStyle _clickStyle = new TextStyle(new FontParams(Styles.Fonts.THEME_SUB_HEADER, Color.Green), Alignment.RIGHT);

        #endregion Protected Methods

        #region Private Methods

        private void browserBegin_Click(object o, EventArgs e)
        {
            // The offset is added to the dialog's Location; the End picker uses an offset 23
            // pixels lower than this one.
            var increment = new Size(345, 45);
            setTimePickerLocation(TimeBeginPicker, _timeRange.Begin, BrowseBegin, increment);
        }

        private void browserEnd_Click(object o, EventArgs e)
        {
            var increment = new Size(345, 68);
            setTimePickerLocation(TimeEndPicker, _timeRange.End, BrowseEnd, increment);
        }

        private void timeBeginPicker_TimeChanged(object o, DataEventArgs<DateTime> e)
        {
            // Position changes raised while the picker is hidden are ignored, including any raised
            // by SetPosition before Show in setTimePickerLocation.
            if (!TimeBeginPicker.IsVisible)
            {
                return;
            }

            // The field is changed in place, so OnTimeRangeChanged is called directly rather than
            // through the TimeRange setter.
            applyBeginTime(e.Data);
            OnTimeRangeChanged();
            SetArchiveCursorPositionParameters(e.Data);
        }

        private void timeEndPicker_TimeChanged(object o, DataEventArgs<DateTime> e)
        {
            if (!TimeEndPicker.IsVisible)
            {
                return;
            }

            applyEndTime(e.Data);
            OnTimeRangeChanged();
            SetArchiveCursorPositionParameters(e.Data);
        }

        private void labelTimeBegin_MouseLeave(object sender, EventArgs e)
        {
            if (sender is Label sl && BrowseEnd.IsEnabled)
            {
                sl.SetStyle(_defaultStyle);
            }
        }

        private void labelTimeBegin_MouseEnter(object sender, EventArgs e)
        {
            if (sender is Label sl && BrowseBegin.IsEnabled)
            {
                sl.SetStyle(_clickStyle);
            }
        }

        private void labelTime_MouseClick(object sender, ChainedMouseEventArgs e)
        {
            // Texts and editor values are refreshed first, so the editor opens with the current
            // bound.
            updateTime();
            if (sender == TimeBeginLabel)
            {
                if (BrowseBegin.IsEnabled)
                {
                    TimeBeginEdit.IsVisible = TimeBeginOkButton.IsVisible = true;
                    BrowseBegin.IsVisible = TimeBeginLabel.IsVisible = !TimeBeginEdit.IsVisible;
                    // The opening click is marked trapped before the dialog-level handler is
                    // attached. Removing the handler before adding it keeps at most one
                    // subscription, however many times a label is clicked.
                    e.Trapped = true;
                    MouseClick -= dialog_MouseClick;
                    MouseClick += dialog_MouseClick;
                }
            }
            else if (BrowseEnd.IsEnabled)
            {
                TimeEndEdit.IsVisible = TimeEndOkButton.IsVisible = true;
                BrowseEnd.IsVisible = TimeEndLabel.IsVisible = !TimeEndEdit.IsVisible;
                e.Trapped = true;
                MouseClick -= dialog_MouseClick;
                MouseClick += dialog_MouseClick;
            }
        }

        /// <summary>
        /// A click anywhere on the dialog while an editor is open cancels editing without applying
        /// the edited time.
        /// </summary>
        private void dialog_MouseClick(object sender, ChainedMouseEventArgs e)
        {
            hideTimerPicker();
        }

        private void timePickerOk_Click(object sender, EventArgs e)
        {
            OnTimePickerOkClick(sender);
        }

        /// <summary>
        /// Any sender other than TimeBeginOkButton is treated as the End button.
        /// </summary>
        protected virtual void OnTimePickerOkClick(object sender)
        {
            if (sender == TimeBeginOkButton)
            {
                applyBeginTime(TimeBeginEdit.Time);
            }
            else
            {
                applyEndTime(TimeEndEdit.Time);
            }

            OnTimeRangeChanged();
            hideTimerPicker();
        }

        private void selectionManager_SelectionChanged(object sender, EventArgs e)
        {
            var selectionManager = sender as IArchiveSelectionManager;
            if (selectionManager == null)
            {
                return;
            }

            // Assigning through the property triggers the full refresh and the write back to the
            // selection manager.
            TimeRange = selectionManager.Selection;
        }

        private void applyBeginTime(DateTime time)
        {
            // Begin is clamped so that it never passes End. For example, with End at 12:00,
            // choosing 13:00 sets Begin to 12:00, while choosing 11:00 keeps 11:00.
            _timeRange.Begin = time.CompareTo(_timeRange.End) < 0 ? time : _timeRange.End;
        }

        private void applyEndTime(DateTime time)
        {
            // Mirrors applyBeginTime from the other side by taking MathHelper.Max of Begin and the
            // new time. With Begin at 10:00, choosing 09:00 for End yields End 10:00.
            _timeRange.End = MathHelper.Max(_timeRange.Begin, time);
        }

        private void hideTimerPicker()
        {
            // Both rows return to label mode at once, whichever row was being edited.
            TimeBeginEdit.IsVisible = TimeEndEdit.IsVisible = TimeBeginOkButton.IsVisible = TimeEndOkButton.IsVisible = false;
            TimeBeginLabel.IsVisible = TimeEndLabel.IsVisible = BrowseBegin.IsVisible = BrowseEnd.IsVisible = true;
            MouseClick -= dialog_MouseClick;
        }

        protected virtual void OnTimeRangeChanged()
        {
            updateTime();
            UpdateControlsVisibility();

            // Sends a newly built TimeRange from the current bounds rather than the field itself.
            _selectionManager?.SetSelection(new TimeRange(TimeRange.Begin, TimeRange.End));
        }

        private void updateTime()
        {
            // With an empty range, the labels keep their previous text, which is the placeholder
            // until a range is set.
            if (_timeRange == TimeRange.Empty)
            {
                return;
            }

            TimeBeginLabel.Text = _timeRange.Begin.GetShortDateLongTimePreview();
            TimeBeginEdit.Time = _timeRange.Begin;
            TimeEndLabel.Text = _timeRange.End.GetShortDateLongTimePreview();
            TimeEndEdit.Time = _timeRange.End;
        }

        private void setTimePickerLocation(IArchivePositionSelectorDialog timePicker, DateTime date, Button browse, Size offset)
        {
            timePicker.SetPosition(date);
            // The picker is shown before it is placed, and its Width and Height are read
            // afterwards.
            timePicker.Show(this);
            // The starting point is the dialog's Location plus the fixed offset from the browse
            // handler.
            var location = Location + offset;

            if (location.X + timePicker.Width > Parent.Bounds.Right)
            {
                // On a right overflow, the picker is moved left of the browse button. For example,
                // with parent right at 1000, X at 900 and width 200, 1100 exceeds 1000, so X
                // becomes the button's root X minus 200 plus 1.
                location.X = ContentPanel.ClientPointToRoot(browse.Bounds.Location).X - timePicker.Width + 1;
            }

            if (location.Y > Parent.Bounds.Bottom - timePicker.Height)
            {
                // The picker is clamped upward so its bottom meets the parent's bottom. With
                // bottom 800 and height 300, a Y of 600 becomes 500.
                location.Y = Parent.Bounds.Bottom - timePicker.Height;
            }

            timePicker.Location = location;
        }

        #endregion Private Methods
    }
}
