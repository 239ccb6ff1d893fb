/*
 * Builds a bookmark search dialog as a widget and keeps it in two-way step with an
 * IBookmarkListDataSource. The constructor lays out a caption bar, a period filter row, a cameras
 * button, a keyword box, the bookmark grid and a paging row with spring constraints. Bind hands
 * the data source to the grid and subscribes to page and camera changes through a
 * CompositeDisposable that Dispose releases. It then copies the stored filter into the controls
 * with their handlers detached, and reattaches them so later user edits write back into the
 * filter. Grid actions, the close button and the cameras button are passed on as the view's own
 * events.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Forms;
using Norvivio.Bl.Bookmarks;
using DynamicData.Binding;
using DRAREREX.BusinessLayer.Contracts.Bookmarks;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.CompositeBackgroundButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Calendar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Dialog;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.Calendar;
using DRAREREX.Framework.UI.GraphicControls.Editor;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using ButtonBase = DRAREREX.Framework.UI.GraphicControls.UniversalControls.Button;
using CheckBox = DRAREREX.Framework.UI.GraphicControls.UniversalControls.CheckBox;
using ComboBox = DRAREREX.Framework.UI.GraphicControls.UniversalControls.ComboBox;
using RadioButton = DRAREREX.Framework.UI.GraphicControls.UniversalControls.RadioButton;

namespace DRAREREX.Framework.UI.GraphicControls.BookmarkList.Views
{
	/// <summary>
    /// Представление диалога список закладок.
    /// </summary>
    public class BookmarkListView : Widget.Widget, IBookmarkListView
    {
        /// <summary>
        /// Skin of the whole dialog, passed to the base widget. The two label skins below serve the
        /// paging labels and the right-aligned total count label.
        /// </summary>
        public const string SKIN_ID = "{DE670393-A9BE-4A68-8A20-0E11308E3C4A}";
        public const string LABEL_SKIN_ID = "{29D8775A-A3EF-4C49-9B72-B5958C9DE095}";
        public const string LABEL_RIGHT_SKIN_ID = "{F8B4601C-0485-4E94-883B-E23DA2B460D0}";

        /// <summary>
        /// Gap in pixels between neighbouring controls in the spring layout. It is negated where a
        /// control is pinned to a right or bottom edge, so that the control sits inside that edge.
        /// </summary>
        private const int HORIZONTAL_MARGIN = 5;
        private const int VERTICAL_MARGIN = 5;

        /// <summary>
        /// The radio pair chooses between a relative period (the last N units) and explicit from/to
        /// dates. Their CheckedChanged handlers keep the two in opposite states.
        /// </summary>
        private readonly RadioButton _lastRadioButton = new RadioButton();
        private readonly RadioButton _specificDateRadioButton = new RadioButton();

        /// <summary>
        /// Together these give the relative period: the spin value and the unit chosen in the
        /// combo, passed to SetPeriodByTimeSpan.
        /// </summary>
        private readonly SpinEdit _timeUnitsEdit = new SpinEdit(66);
        private readonly ComboBox _timeUnitsCombo = new ComboBox();

        /// <summary>
        /// Each checkbox turns one bound of the explicit period on or off. An unchecked bound
        /// becomes DateTime.MinValue or DateTime.MaxValue in setPeriodBySpecificDate.
        /// </summary>
        private readonly CheckBox _periodFromCheckBox = new CheckBox("Button.CheckBox");
        private readonly CheckBox _periodToCheckBox = new CheckBox("Button.CheckBox");

        /// <summary>
        /// Each browse button opens the date-time selector dialog for the edit beside it. Their
        /// Click handlers are attached only by subscribePeriodFilterControlsEvents, so they do
        /// nothing until Bind has run.
        /// </summary>
        private readonly ButtonBase _browseBeginButton = new ButtonBase("Button.Calendar");
        private readonly ButtonBase _browseEndButton = new ButtonBase("Button.Calendar");

        private readonly TimeEdit _timeBeginEdit = new TimeEdit();
        private readonly TimeEdit _timeEndEdit = new TimeEdit();

        /// <summary>
        /// Paging controls act on _dataSource.PageParameters, and the subscription in Bind
        /// refreshes their state from it.
        /// </summary>
        private readonly ButtonBase _previousPageButton = new ButtonBase("Button.Paging.PrevPage");
        private readonly ButtonBase _nextPageButton = new ButtonBase("Button.Paging.NextPage");
        private readonly ComboBox _pageSizeCombo = new ComboBox();

        private readonly IUIControlsFactory _controlsFactory;
        private readonly SpringLayout _springLayout;

        private IWidget _captionBar;
        private ILabel _captionLabel;
        private IDateTimeSelectorDialog _timeBeginSelectorDialog;
        private IDateTimeSelectorDialog _timeEndSelectorDialog;
        private ICompositeBackgroundButton _selectCamerasButton;
        private FilterTextBox _filterBox;
        private BookmarkDataGridView _dataGridView;
        private ILabel _currentPageLabel;
        private ILabel _itemsPerPageLabel;
        private ILabel _totalFoundLabel;
        private ISimpleButton _captionCloseButton;
        /// <summary>
        /// Holds the subscriptions made in Bind. It is created on the first Bind and disposed with
        /// the view, so it stays null if Bind never ran.
        /// </summary>
        private CompositeDisposable _cleanup;
        private IBookmarkListDataSource _dataSource;

        /// <summary>
        /// Builds all child controls once and puts the widget on the top layer. No data is shown
        /// until Bind supplies a data source.
        /// </summary>
        public BookmarkListView(IUIControlsFactory controlsFactory, IGraphicControlRenderer renderer)
            : base(SKIN_ID, renderer, controlsFactory.LayerFactory)
        {
            _controlsFactory = Guard.ArgumentNotNull(controlsFactory, nameof(controlsFactory));

            _springLayout = new SpringLayout();
            Layout = _springLayout;

            initializeControls(renderer, controlsFactory);

            Layer = controlsFactory.LayerFactory.GetTopLayer();
        }

        public event DataEventHandler<Bookmark> ShowArchive;

        public event DataEventHandler<Bookmark> Export;

        public event EventHandler Close;

        public event EventHandler SwitchObjectTreePanelVisibility;

        /// <summary>
        /// Attaches the view to a data source, and the order matters. Subscriptions come first,
        /// then the controls are filled with handlers detached, then handlers are reattached so
        /// that only user edits reach the filter.
        /// </summary>
        public void Bind(IBookmarkListDataSource dataSource)
        {
            _dataSource = dataSource;
            
            if (_cleanup == null)
            {
                _cleanup = new CompositeDisposable();
            }

            _dataGridView.Bind(_dataSource);

            // Refreshes the paging controls whenever any page parameter changes. Sample(100 ms)
            // forwards at most the latest change per 100 ms window, so a burst of property changes
            // causes one refresh. StartWith pushes the current parameters at once, so the controls
            // are filled on Bind without waiting for a change.
            _cleanup.Add(_dataSource.PageParameters.WhenAnyPropertyChanged()
	            .Sample(TimeSpan.FromMilliseconds(100))
	            .StartWith(_dataSource.PageParameters)
	            .ObserveOnMain()
	            .Subscribe(pageData =>
	            {
		            _nextPageButton.IsEnabled = pageData.NextPageEnabled;
		            _previousPageButton.IsEnabled = pageData.PreviousPageEnabled;

		            // CurrentPage 2 and PageCount 5 show as "2", the localized word, then "5".
		            // With PageCount 0 the label is blank.
		            _currentPageLabel.Text = pageData.PageCount > 0
			            ? $"{pageData.CurrentPage} {StringResources.ObjectiveTreeViewWithSearch_Of} {pageData.PageCount}"
			            : string.Empty;

		            // Writing the page size back keeps the combo in step when the size changes
		            // elsewhere; the combo's ItemSelected handler writes the other way.
		            _pageSizeCombo.SelectedData = pageData.PageSize;

		            _totalFoundLabel.Text = StringResources.BookmarkList_TotalBookmarksFoundFormat(pageData.TotalCount);
	            }));

            // Only the number of selected cameras matters for the button text.
            // DistinctUntilChanged drops updates where the count stays the same, so swapping one
            // of three cameras for another leaves the text as is.
            _cleanup.Add(_dataSource.SearchFilter.WhenValueChanged(p => p.SelectedCameras)
	            .Select(v => v.Count)
	            .DistinctUntilChanged()
	            .ObserveOnMain()
	            .Subscribe(setSelectedCamerasButtonText));

            _filterBox.FilterText = _dataSource.SearchFilter.Keywords;
            
            // Period handlers are detached first, so the assignments below only mirror the stored
            // filter. They do not call back into SetPeriodByTimeSpan or SetPeriodBySpecificDate
            // with half-updated control values.
            unsubscribePeriodFilterControlsEvents();

            var periodFilter = _dataSource.SearchFilter.PeriodFilter;
            _specificDateRadioButton.IsChecked = periodFilter.IsSpecificDatePeriod;
            _lastRadioButton.IsChecked = !_specificDateRadioButton.IsChecked;

            _timeUnitsCombo.SelectedData = periodFilter.IntervalType;
            _timeUnitsEdit.Value = periodFilter.TimeUnits;

            // A bound equal to DateTime.MinValue or DateTime.MaxValue means that side is open, so
            // its checkbox stays clear. This mirrors how setPeriodBySpecificDate encodes an
            // unchecked bound.
            _periodFromCheckBox.IsChecked = (periodFilter.BeginDate != DateTime.MinValue);
            _periodToCheckBox.IsChecked = (periodFilter.EndDate != DateTime.MaxValue);

            // An open bound has no date to show, so its edit is preset to the current time. That
            // time becomes the bound if the user later ticks the checkbox.
            _timeBeginEdit.Time = _periodFromCheckBox.IsChecked ? periodFilter.BeginDate : DateTime.Now;
            _timeEndEdit.Time = _periodToCheckBox.IsChecked ? periodFilter.EndDate : DateTime.Now;

            // Availability depends on the radio and checkbox states just set, so it must follow
            // them.
            setPeriodControlsAvailability();

            subscribePeriodFilterControlsEvents();
        }

        public Padding CaptionBarPadding { get; set; }

        public int CaptionBarHeight { get; set; }

        public string SeparatorImage { get; set; }

        /// <summary>
        /// Releases Bind's subscriptions before the base widget; the null-conditional covers a view
        /// that was never bound.
        /// </summary>
        public override void Dispose()
        {
            _cleanup?.Dispose();
            base.Dispose();
        }

        /// <summary>
        /// Sets the caption bar height and padding from CaptionBarHeight and CaptionBarPadding
        /// before the base handler runs. The bar keeps its current width, which its spring
        /// constraints control.
        /// </summary>
        protected override void OnSkinApplied()
        {
            _captionBar.Size = new Size(_captionBar.Width, CaptionBarHeight);
            _captionBar.Padding = CaptionBarPadding;

            base.OnSkinApplied();
        }

        /// <summary>
        /// Caps the grid height so the paging row stays visible below it: client height minus the
        /// paging button height, the grid's top offset and two margins. For example, 600 - 24 - 100
        /// - 10 gives a grid at most 466 pixels high.
        /// </summary>
        protected override void PerformLayout()
        {
            _dataGridView.MaximumSize = new Size(ClientSize.Width,
                ClientSize.Height - _previousPageButton.Height - _dataGridView.Location.Y - (2 * VERTICAL_MARGIN));

            base.PerformLayout();
        }

        /// <summary>
        /// Each control is added and then constrained. The first row is a chain in which each
        /// control's left edge follows the previous control's right edge by one margin. Their
        /// vertical centres align with the spin edit, which sits one margin below the caption bar.
        /// </summary>
        private void initializeControls(IGraphicControlRenderer renderer, IGraphicControlsFactory controlsFactory)
        {
            addCaption();

            _lastRadioButton.Text = StringResources.BookmarkList_TheLast;
            _lastRadioButton.IsChecked = true;

            Controls.Add(_lastRadioButton);

            // The radio button's row position comes from the spin edit, which is constrained here
            // before that edit is added.
            _springLayout.SetConstraint(Edge.VerticalCenter, _lastRadioButton, 0, Edge.VerticalCenter, _timeUnitsEdit);
            _springLayout.SetConstraint(Edge.Left, _lastRadioButton, HORIZONTAL_MARGIN, Edge.Left, this);

            Controls.Add(_timeUnitsEdit);

            _springLayout.SetConstraint(Edge.Top, _timeUnitsEdit, VERTICAL_MARGIN, Edge.Bottom, _captionBar);
            _springLayout.SetConstraint(Edge.Left, _timeUnitsEdit, HORIZONTAL_MARGIN, Edge.Right, _lastRadioButton);

            // Each item pairs a localized label with its AveragingIntervalType, which
            // setPeriodByTimeSpan reads back through SelectedData.
            _timeUnitsCombo.CreateItems(
                new ItemDescription(StringResources.CounterBoardEditor_AveragingInterval_Minutes, AveragingIntervalType.Minutes),
                new ItemDescription(StringResources.CounterBoardEditor_AveragingInterval_Hours, AveragingIntervalType.Hours),
                new ItemDescription(StringResources.CounterBoardEditor_AveragingInterval_Days, AveragingIntervalType.Days),
                new ItemDescription(StringResources.CounterBoardEditor_AveragingInterval_Weeks, AveragingIntervalType.Weeks),
                new ItemDescription(StringResources.CounterBoardEditor_AveragingInterval_Month, AveragingIntervalType.Month)
            );

            // Both combos take their height from their box and drop-down images (a new combo is 0 high),
            // as the escalate dialog's combos; the widths set below stay within their limits.
            _timeUnitsCombo.AutoSize = _pageSizeCombo.AutoSize = true;
            _timeUnitsCombo.Size = new Size(100, _timeUnitsCombo.Size.Height);
            _timeUnitsCombo.ReadOnly = true;
            _timeUnitsCombo.NeedSelection = true;
            // Days is the default unit until Bind copies in the stored interval type.
            _timeUnitsCombo.SelectedData = AveragingIntervalType.Days;

            Controls.Add(_timeUnitsCombo);

            _springLayout.SetConstraint(Edge.Left, _timeUnitsCombo, HORIZONTAL_MARGIN, Edge.Right, _timeUnitsEdit);
            _springLayout.SetConstraint(Edge.Top, _timeUnitsCombo, 0, Edge.Top, _timeUnitsEdit);

            _specificDateRadioButton.Text = StringResources.BookmarkList_SpecificDate;

            Controls.Add(_specificDateRadioButton);

            _springLayout.SetConstraint(Edge.VerticalCenter, _specificDateRadioButton, 0, Edge.VerticalCenter, _lastRadioButton);
            _springLayout.SetConstraint(Edge.Left, _specificDateRadioButton, HORIZONTAL_MARGIN, Edge.Right, _timeUnitsCombo);

            _periodFromCheckBox.Text = StringResources.BookmarkList_Period_From;

            Controls.Add(_periodFromCheckBox);

            _springLayout.SetConstraint(Edge.VerticalCenter, _periodFromCheckBox, 0, Edge.VerticalCenter, _specificDateRadioButton);
            _springLayout.SetConstraint(Edge.Left, _periodFromCheckBox, HORIZONTAL_MARGIN, Edge.Right, _specificDateRadioButton);

            _timeBeginEdit.FixedSize = new Size(185, _timeBeginEdit.Size.Height);

            Controls.Add(_timeBeginEdit);

            _springLayout.SetConstraint(Edge.VerticalCenter, _timeBeginEdit, 0, Edge.VerticalCenter, _timeUnitsEdit);
            _springLayout.SetConstraint(Edge.Left, _timeBeginEdit, HORIZONTAL_MARGIN, Edge.Right, _periodFromCheckBox);

            Controls.Add(_browseBeginButton);
            _springLayout.SetConstraint(Edge.VerticalCenter, _browseBeginButton, 0, Edge.VerticalCenter, _timeUnitsEdit);
            _springLayout.SetConstraint(Edge.Left, _browseBeginButton, HORIZONTAL_MARGIN, Edge.Right, _timeBeginEdit);

            // There is one hidden selector dialog per bound. Their PositionChanged handlers copy
            // the picked date into the matching edit with a range clamp.
            _timeBeginSelectorDialog = new DateTimeSelectorDialog(string.Empty, _controlsFactory, renderer);
            _timeBeginSelectorDialog.IsVisible = false;
            _timeBeginSelectorDialog.PositionChanged += timeBeginSelectorDialog_PositionChanged;

            _timeEndSelectorDialog = new DateTimeSelectorDialog(string.Empty, _controlsFactory, renderer);
            _timeEndSelectorDialog.IsVisible = false;
            _timeEndSelectorDialog.PositionChanged += timeEndSelectorDialog_PositionChanged;

            _periodToCheckBox.Text = StringResources.BookmarkList_Period_To;

            Controls.Add(_periodToCheckBox);

            _springLayout.SetConstraint(Edge.VerticalCenter, _periodToCheckBox, 0, Edge.VerticalCenter, _timeUnitsEdit);
            _springLayout.SetConstraint(Edge.Left, _periodToCheckBox, HORIZONTAL_MARGIN, Edge.Right, _browseBeginButton);

            _timeEndEdit.FixedSize = new Size(185, _timeEndEdit.Size.Height);

            Controls.Add(_timeEndEdit);

            _springLayout.SetConstraint(Edge.VerticalCenter, _timeEndEdit, 0, Edge.VerticalCenter, _timeUnitsEdit);
            _springLayout.SetConstraint(Edge.Left, _timeEndEdit, HORIZONTAL_MARGIN, Edge.Right, _periodToCheckBox);

            Controls.Add(_browseEndButton);
            _springLayout.SetConstraint(Edge.VerticalCenter, _browseEndButton, 0, Edge.VerticalCenter, _timeUnitsEdit);
            _springLayout.SetConstraint(Edge.Left, _browseEndButton, HORIZONTAL_MARGIN, Edge.Right, _timeEndEdit);

            // The cameras button gets its text from setSelectedCamerasButtonText once Bind's
            // camera-count subscription reports a value.
            _selectCamerasButton = _controlsFactory.CreateCompositeBackgroundButton("{4D40C29C-826B-4DA4-B18A-694410341119}");
            _selectCamerasButton.Padding = new Padding(5, 0, 5, 0);
            _selectCamerasButton.Click += selectedCamerasButton_Click;

            Controls.Add(_selectCamerasButton);

            _springLayout.SetConstraint(Edge.Left, _selectCamerasButton, HORIZONTAL_MARGIN, Edge.Left, this);
            _springLayout.SetConstraint(Edge.Top, _selectCamerasButton, VERTICAL_MARGIN, Edge.Bottom, _timeUnitsEdit);

            _filterBox = new FilterTextBox(renderer, controlsFactory);
            _filterBox.Size = new Size(280, _filterBox.Size.Height);
            _filterBox.FilterTextChanged += filterBox_FilterTextChanged;

            Controls.Add(_filterBox);

            _springLayout.SetConstraint(Edge.Top, _filterBox, VERTICAL_MARGIN, Edge.Bottom, _selectCamerasButton);
            _springLayout.SetConstraint(Edge.Left, _filterBox, HORIZONTAL_MARGIN, Edge.Left, this);

            // The grid gets its own renderer from the factory instead of the view's renderer. Its
            // row actions are re-raised as this view's events.
            _dataGridView = new BookmarkDataGridView(controlsFactory.CreateGraphicControlRenderer(), controlsFactory);
            _dataGridView.ShowArchive += dataGridView_ShowArchive;
            _dataGridView.Export += dataGridView_Export;
            _dataGridView.Padding = new Padding(HORIZONTAL_MARGIN, VERTICAL_MARGIN, HORIZONTAL_MARGIN, VERTICAL_MARGIN);

            Controls.Add(_dataGridView);

            // The grid spans the full width below the filter box; its height is limited by the
            // maximum size set in PerformLayout.
            _springLayout.SetConstraint(Edge.Top, _dataGridView, 0, Edge.Bottom, _filterBox);
            _springLayout.SetConstraint(Edge.Left, _dataGridView, 0, Edge.Left, this);
            _springLayout.SetConstraint(Edge.Right, _dataGridView, 0, Edge.Right, this);

            _totalFoundLabel = _controlsFactory.CreateLabel(LABEL_RIGHT_SKIN_ID);

            Controls.Add(_totalFoundLabel);

            // The total count label fills the space between the filter box and the grid's right
            // edge, inset by one margin on each side.
            _springLayout.SetConstraint(Edge.VerticalCenter, _totalFoundLabel, 0, Edge.VerticalCenter, _filterBox);
            _springLayout.SetConstraint(Edge.Right, _totalFoundLabel, -HORIZONTAL_MARGIN, Edge.Right, _dataGridView);
            _springLayout.SetConstraint(Edge.Left, _totalFoundLabel, HORIZONTAL_MARGIN, Edge.Right, _filterBox);

            Controls.Add(_previousPageButton);

            _springLayout.SetConstraint(Edge.Left, _previousPageButton, HORIZONTAL_MARGIN, Edge.Left, this);
            // The negative offset keeps the previous-page button one margin above the widget's
            // bottom edge. The rest of the paging row hangs off this button.
            _springLayout.SetConstraint(Edge.Bottom, _previousPageButton, -VERTICAL_MARGIN, Edge.Bottom, this);

            _previousPageButton.Click += prevPageButton_Click;

            _currentPageLabel = _controlsFactory.CreateLabel(LABEL_SKIN_ID);
            _currentPageLabel.AutoSize = true;

            Controls.Add(_currentPageLabel);

            _springLayout.SetConstraint(Edge.VerticalCenter, _currentPageLabel, 0, Edge.VerticalCenter, _previousPageButton);
            _springLayout.SetConstraint(Edge.Left, _currentPageLabel, HORIZONTAL_MARGIN, Edge.Right, _previousPageButton);

            Controls.Add(_nextPageButton);

            _springLayout.SetConstraint(Edge.Left, _nextPageButton, HORIZONTAL_MARGIN, Edge.Right, _currentPageLabel);
            _springLayout.SetConstraint(Edge.Top, _nextPageButton, 0, Edge.Top, _previousPageButton);

            _nextPageButton.Click += nextPageButton_Click;

            // These are the offered page sizes. 25 stays selected until Bind's page subscription
            // copies in the data source's page size.
            var pageSizeValues = new[] { 25, 50, 100, 150, 200, 250, 500 };
            _pageSizeCombo.Size = new Size(50, _pageSizeCombo.Size.Height);
            _pageSizeCombo.ReadOnly = true;
            _pageSizeCombo.NeedSelection = true;

            _pageSizeCombo.CreateItems(pageSizeValues
	            .Select(value => new ItemDescription(value.ToString(), value)));

            _pageSizeCombo.SelectedData = pageSizeValues[0];
            // Writes the chosen size into the data source, which Bind assigns; the page-parameter
            // subscription then refreshes the labels and buttons.
            _pageSizeCombo.ItemSelected += (sender, args) =>
            {
	            _dataSource.PageParameters.PageSize = (int)_pageSizeCombo.SelectedData;
            };

            Controls.Add(_pageSizeCombo);

            _springLayout.SetConstraint(Edge.Top, _pageSizeCombo, 0, Edge.Top, _previousPageButton);
            _springLayout.SetConstraint(Edge.Left, _pageSizeCombo, HORIZONTAL_MARGIN, Edge.Right, _nextPageButton);

            _itemsPerPageLabel = _controlsFactory.CreateLabel(LABEL_SKIN_ID);
            _itemsPerPageLabel.Text = StringResources.BookmarkList_Paging_ItemsPerPage;

            Controls.Add(_itemsPerPageLabel);

            _springLayout.SetConstraint(Edge.VerticalCenter, _itemsPerPageLabel, 0, Edge.VerticalCenter, _pageSizeCombo);
            _springLayout.SetConstraint(Edge.Left, _itemsPerPageLabel, HORIZONTAL_MARGIN, Edge.Right, _pageSizeCombo);
        }

        private void dataGridView_Export(object sender, DataEventArgs<Bookmark> e)
        {
            // Passes the grid's bookmark on to listeners of the view's Export event.
            CallHelper.Call(this, Export, e.Data);
        }

        private void dataGridView_ShowArchive(object sender, DataEventArgs<Bookmark> e)
        {
            CallHelper.Call(this, ShowArchive, e.Data);
        }

        /// <summary>
        /// Paging moves go straight to the data source; the subscription in Bind then updates the
        /// label and button states.
        /// </summary>
        private void prevPageButton_Click(object sender, EventArgs e)
        {
	        _dataSource.PageParameters.PreviousPage();
        }

        private void nextPageButton_Click(object sender, EventArgs e)
        {
	        _dataSource.PageParameters.NextPage();
        }

        /// <summary>
        /// Keeps the end bound no earlier than the begin bound. Picking 09:00 as the end while the
        /// begin is 10:00 sets the end to 10:00.
        /// </summary>
        private void timeEndSelectorDialog_PositionChanged(object sender, DataEventArgs<DateTime> e)
        {
            _timeEndEdit.Time = MathHelper.Max(e.Data, _timeBeginEdit.Time);
        }

        /// <summary>
        /// This is the mirror clamp for the begin bound. A pick later than the current end is
        /// replaced by the end time, so the begin never passes the end.
        /// </summary>
        private void timeBeginSelectorDialog_PositionChanged(object sender, DataEventArgs<DateTime> e)
        {
            _timeBeginEdit.Time = e.Data < _timeEndEdit.Time ? e.Data : _timeEndEdit.Time;
        }

        /// <summary>
        /// A change to either half of the relative period rewrites the whole period from both
        /// controls.
        /// </summary>
        private void timeUnitsCombo_ItemSelected(object sender, EventArgs e)
        {
            setPeriodByTimeSpan();
        }

        private void timeUnitsEdit_ValueChanged(object sender, EventArgs e)
        {
            setPeriodByTimeSpan();
        }

        /// <summary>
        /// Builds the caption bar with its own spring layout. The label fills the bar 2 pixels
        /// below its top, and the close button is pinned one margin in from the top right. The bar
        /// itself stretches across the top of the view.
        /// </summary>
        private void addCaption()
        {
            _captionBar = _controlsFactory.CreateWidget("{2D60F0CD-9C51-4ca0-AA31-CA0B14148AFF}");

            _captionLabel = _controlsFactory.CreateLabel("{5EEE1FE9-4290-48c4-A984-F554DDCB30F3}");
            _captionLabel.Text = StringResources.BookmarkListView_Caption_Text;
            _captionLabel.IsEnabled = false;
            _captionBar.Controls.Add(_captionLabel);

            _captionCloseButton = _controlsFactory.CreateSimpleButton("{869F1EC2-8AD3-4347-AD70-32B9A5C91EEA}");
            _captionBar.Controls.Add(_captionCloseButton);
            _captionCloseButton.Click += captionCloseButton_Click;
            _captionCloseButton.SkinApplied += captionCloseButton_SkinApplied;

            Controls.Add(_captionBar);

            var springLayout = new SpringLayout();
            _captionBar.Layout = springLayout;

            springLayout.SetConstraint(Edge.Left, _captionLabel, HORIZONTAL_MARGIN, Edge.Left, _captionBar);
            springLayout.SetConstraint(Edge.Right, _captionLabel, HORIZONTAL_MARGIN, Edge.Right, _captionBar);

            springLayout.SetConstraint(Edge.Top, _captionLabel, 2, Edge.Top, _captionBar);
            springLayout.SetConstraint(Edge.Bottom, _captionLabel, 0, Edge.Bottom, _captionBar);

            springLayout.SetConstraint(Edge.Right, _captionCloseButton, -HORIZONTAL_MARGIN, Edge.Right, _captionBar);
            springLayout.SetConstraint(Edge.Top, _captionCloseButton, 0, Edge.Top, _captionBar);

            _springLayout.SetConstraint(Edge.Top, _captionBar, 0, Edge.Top, this);
            _springLayout.SetConstraint(Edge.Left, _captionBar, 0, Edge.Left, this);
            _springLayout.SetConstraint(Edge.Right, _captionBar, 0, Edge.Right, this);
        }

        /// <summary>
        /// Pushes the relative period into the filter from the spin value and the unit held by the
        /// selected combo item. The cast relies on each combo item carrying an
        /// AveragingIntervalType.
        /// </summary>
        private void setPeriodByTimeSpan()
        {
            _dataSource.SearchFilter.PeriodFilter.SetPeriodByTimeSpan(_timeUnitsEdit.Value, (AveragingIntervalType)_timeUnitsCombo.SelectedData);
        }

        /// <summary>
        /// Builds the explicit period from the checked bounds, using MinValue or MaxValue for an
        /// unchecked side. Ticking only From with 10:00 therefore gives 10:00 to DateTime.MaxValue.
        /// </summary>
        private void setPeriodBySpecificDate()
        {
            var beginDate = _periodFromCheckBox.IsChecked ? _timeBeginEdit.Time : DateTime.MinValue;
            var endDate = _periodToCheckBox.IsChecked ? _timeEndEdit.Time : DateTime.MaxValue;

            // A reversed range is not written, and the filter keeps its previous period until the
            // bounds are in order again.
            if (endDate < beginDate)
            {
                return;
            }

            _dataSource.SearchFilter.PeriodFilter.SetPeriodBySpecificDate(beginDate, endDate);
        }

        private void setSelectedCamerasButtonText(int count)
        {
            _selectCamerasButton.Text = StringResources.Global_SelectedCamerasFormat(count);
        }

        /// <summary>
        /// The view only raises an event; showing the camera tree is left to its listeners.
        /// </summary>
        private void selectedCamerasButton_Click(object sender, EventArgs e)
        {
            CallHelper.Call(this, SwitchObjectTreePanelVisibility);
        }

        /// <summary>
        /// Copies the box text itself, since the event data carries only a bool.
        /// </summary>
        private void filterBox_FilterTextChanged(object sender, DataEventArgs<bool> e)
        {
            _dataSource.SearchFilter.Keywords = _filterBox.FilterText;
        }

        /// <summary>
        /// Opens the begin selector at the begin edit's current time, placed under its browse
        /// button.
        /// </summary>
        private void browserBegin_Click(object o, EventArgs e)
        {
            setDateTimeSelectorDialogLocation(_timeBeginSelectorDialog, _timeBeginEdit.Time, _browseBeginButton);
        }

        private void browserEnd_Click(object o, EventArgs e)
        {
            setDateTimeSelectorDialogLocation(_timeEndSelectorDialog, _timeEndEdit.Time, _browseEndButton);
        }

        /// <summary>
        /// Shows the dialog at the edit's date, then places it just below the browse button with
        /// its right edge lined up with the button's right edge, in root coordinates. With offset 0
        /// and a button whose bottom-right maps to (400, 60) in the root, a dialog 250 wide lands
        /// at (150, 60) before correctLocation adjusts it.
        /// </summary>
        private void setDateTimeSelectorDialogLocation(IDateTimeSelectorDialog timePicker, DateTime date, ButtonBase browse)
        {
            timePicker.SetPosition(date);
            timePicker.Show(this);

            const int offset = 0;
            var x = browse.Bounds.Right - offset;
            var y = browse.Bounds.Bottom - offset;

            Point location = this.ClientPointToRoot(new Point(x, y));
            location.X -= timePicker.Width;

            timePicker.Location = correctLocation(location, timePicker.Size);
        }

        /// <summary>
        /// Moves a point so a box of the given size stays inside the root pane. Negative
        /// coordinates go to 0, and an overhang past the right or bottom edge shifts the box back.
        /// With a root right edge of 800 and width 300, x 600 becomes 500; the right and bottom
        /// checks run second, so they win over the zero checks.
        /// </summary>
        private Point correctLocation(Point location, Size size)
        {
            var rootPane = this.SearchRootPane();
            var x = location.X;
            if (x < 0)
            {
                x = 0;
            }
            if (x + size.Width > rootPane.Bounds.Right)
            {
                x = rootPane.Bounds.Right - size.Width;
            }
            var y = location.Y;
            if (y < 0)
            {
                y = 0;
            }
            if (y + size.Height > rootPane.Bounds.Bottom)
            {
                y = rootPane.Bounds.Bottom - size.Height;
            }

            return new Point(x, y);
        }

        /// <summary>
        /// Removing a handler that is not attached has no effect in C#, so this can run before any
        /// subscribe.
        /// </summary>
        private void unsubscribePeriodFilterControlsEvents()
        {
            _lastRadioButton.CheckedChanged -= lastRadioButton_CheckedChanged;
            _specificDateRadioButton.CheckedChanged -= specificDateRadioButton_CheckedChanged;
            _timeUnitsEdit.ValueChanged -= timeUnitsEdit_ValueChanged;
            _timeUnitsCombo.ItemSelected -= timeUnitsCombo_ItemSelected;

            _timeBeginEdit.ValueChanged -= timeEdit_ValueChanged;
            _timeEndEdit.ValueChanged -= timeEdit_ValueChanged;

            _periodFromCheckBox.CheckedChanged -= periodFromCheckBox_CheckedChanged;
            _periodToCheckBox.CheckedChanged -= periodToCheckBox_CheckedChanged;

            _browseBeginButton.Click -= browserBegin_Click;
            _browseEndButton.Click -= browserEnd_Click;
        }

        private void subscribePeriodFilterControlsEvents()
        {
            // Detaching first means repeated Bind calls never attach a handler twice.
            unsubscribePeriodFilterControlsEvents();

            _lastRadioButton.CheckedChanged += lastRadioButton_CheckedChanged;
            _specificDateRadioButton.CheckedChanged += specificDateRadioButton_CheckedChanged;
            _timeUnitsEdit.ValueChanged += timeUnitsEdit_ValueChanged;
            _timeUnitsCombo.ItemSelected += timeUnitsCombo_ItemSelected;

            _timeBeginEdit.ValueChanged += timeEdit_ValueChanged;
            _timeEndEdit.ValueChanged += timeEdit_ValueChanged;

            _periodFromCheckBox.CheckedChanged += periodFromCheckBox_CheckedChanged;
            _periodToCheckBox.CheckedChanged += periodToCheckBox_CheckedChanged;

            _browseBeginButton.Click += browserBegin_Click;
            _browseEndButton.Click += browserEnd_Click;
        }

        /// <summary>
        /// Enables the end edit and its browse button only while the To bound is on, then
        /// recomputes the explicit period.
        /// </summary>
        private void periodToCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            _timeEndEdit.IsEnabled = _periodToCheckBox.IsChecked;
            _browseEndButton.IsEnabled = _periodToCheckBox.IsChecked;
            setPeriodBySpecificDate();
        }

        private void periodFromCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            _timeBeginEdit.IsEnabled = _periodFromCheckBox.IsChecked;
            _browseBeginButton.IsEnabled = _periodFromCheckBox.IsChecked;
            setPeriodBySpecificDate();
        }

        /// <summary>
        /// Either date edit changing rewrites the explicit period from both bounds and their
        /// checkboxes.
        /// </summary>
        private void timeEdit_ValueChanged(object sender, EventArgs e)
        {
            setPeriodBySpecificDate();
        }

        /// <summary>
        /// Keeps the radio pair opposite by setting the other button, then refreshes which controls
        /// are usable and rewrites the filter for the active mode.
        /// </summary>
        private void lastRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            _specificDateRadioButton.IsChecked = !_lastRadioButton.IsChecked;
            setPeriodControlsAvailability();
            setPeriodFilter();
        }

        private void specificDateRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            _lastRadioButton.IsChecked = !_specificDateRadioButton.IsChecked;
            setPeriodControlsAvailability();
            setPeriodFilter();
        }

        /// <summary>
        /// In relative mode only the spin edit and the unit combo are usable. In explicit mode both
        /// checkboxes are usable, and each date edit and browse button follows its own checkbox.
        /// With neither radio checked, nothing changes.
        /// </summary>
        private void setPeriodControlsAvailability()
        {
            if (_lastRadioButton.IsChecked)
            {
                _periodFromCheckBox.IsEnabled = false;
                _periodToCheckBox.IsEnabled = false;
                _timeBeginEdit.IsEnabled = false;
                _timeEndEdit.IsEnabled = false;
                _browseBeginButton.IsEnabled = false;
                _browseEndButton.IsEnabled = false;
                _timeUnitsEdit.IsEnabled = true;
                _timeUnitsCombo.IsEnabled = true;
            }
            else if (_specificDateRadioButton.IsChecked)
            {
                _periodFromCheckBox.IsEnabled = true;
                _periodToCheckBox.IsEnabled = true;
                _timeBeginEdit.IsEnabled = _periodFromCheckBox.IsChecked;
                _timeEndEdit.IsEnabled = _periodToCheckBox.IsChecked;
                _browseBeginButton.IsEnabled = _periodFromCheckBox.IsChecked;
                _browseEndButton.IsEnabled = _periodToCheckBox.IsChecked;
                _timeUnitsEdit.IsEnabled = false;
                _timeUnitsCombo.IsEnabled = false;
            }
        }

        /// <summary>
        /// Writes whichever period mode is active; any state other than a checked Last button is
        /// treated as explicit dates.
        /// </summary>
        private void setPeriodFilter()
        {
            if (_lastRadioButton.IsChecked)
            {
                setPeriodByTimeSpan();
            }
            else
            {
                setPeriodBySpecificDate();
            }
        }

        /// <summary>
        /// Closing is left to listeners of Close; the view does not hide itself here.
        /// </summary>
        private void captionCloseButton_Click(object sender, EventArgs e)
        {
            CallHelper.Call(this, Close);
        }

        /// <summary>
        /// Sizes the close button to its normal background image each time its skin is applied.
        /// </summary>
        private void captionCloseButton_SkinApplied(object sender, EventArgs e)
        {
            _captionCloseButton.Size = ResourceManager.GetResourceSize(_captionCloseButton.SimpleButtonStyle.NormalBackgroundImage);
        }
    }
}
