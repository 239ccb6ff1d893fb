/*
 * Builds a side panel where the user picks an archive search time range, chooses cameras and saves
 * or reloads named search queries. The constructor lays out the controls and wires their events.
 * The edited range lives in _timeRange, and the period combo, the two picker dialogs and the
 * TimeRange setter all change it and refresh its labels through updateTime. Saved queries come
 * from the ArchiveDataSource's QueryManager: the DataSource setter subscribes to the source and
 * fills the combo, and fillCombo detaches onTextChanged while it rebuilds. Reading DataSource
 * rebuilds the filter query from the selected criterion as a side effect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts.ArchiveSearchQueryManager;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.LogicalObjects;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.CompositeBackgroundButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Calendar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Dialog;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.System.MomentQuest.Model.QueryBuilderProviders;
using DRAREREX.System.MomentQuest.Model.QueryBuilders.Basic;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch {
	public class ArchiveSearchPanel : ScrollPanel {
        /// <summary>
        /// Placeholder texts that stay in the labels until updateTime first runs with a non-empty
        /// range.
        /// </summary>
        private const string DATE_DEFAULT = "00.00.00";
        private const string TIME_DEFAULT = "00:00:00";
        /// <summary>
        /// Step in minutes. The "next" periods are multiples of it, and the pickers shift a
        /// colliding bound by this many minutes.
        /// </summary>
        private const int INTERVAL = 5;
        /// <summary>
        /// Marks "use the timeline selection". int.MinValue cannot clash with the hour counts (-1
        /// to -24) or the minute counts used by the other items.
        /// </summary>
        private const int PERIOD_SELECTED_TIMELINE_RANGE = int.MinValue;
        /// <summary>
        /// Manual mode: comboPeriodChanged's default branch enables both browse buttons.
        /// </summary>
        private const int PERIOD_TIMELINE_RANGE = 0;

        /// <summary>
        /// Stays null until DataSource is set. comboPeriodChanged, the TimeRange getter and the
        /// query handlers read it directly, so they expect a source to be assigned first.
        /// </summary>
        private ArchiveDataSource ?_source;
        private ComboBox _comboSave = new ComboBox();
        private readonly Button _buttonSave
            = new Button("Button.Color.grayBTN", false, false, false, true);
        private ArchiveSearchRulesView _rulesView = new ArchiveSearchRulesView();
        private readonly ICompositeBackgroundButton _selectCamerasButton;
        private readonly Label _labelComboSearch = new Label();
        private readonly Label _labelSearch = new Label();
        private readonly Label _labelDateBegin = new Label();
        private readonly Label _labelDateEnd = new Label();
        private readonly Label _labelTimeBegin = new Label();
        private readonly Label _labelTimeEnd = new Label();
        private readonly Button _browseBegin = new Button("Button.Calendar", false, false, false, true);
        private readonly Button _browseEnd = new Button("Button.Calendar", false, false, false, true);
        private ComboBox _comboPeriod = new ComboBox();

        private readonly IArchivePositionSelectorDialog _timeBeginPicker;
        private readonly IArchivePositionSelectorDialog _timeEndPicker;

        /// <summary>
        /// Raised with _timeRange after every picker change and after period changes other than
        /// manual and selection mode.
        /// </summary>
        public DataEventHandler<TimeRange> RangeChanged;
        public EventHandler ObjectTreePanelRequested;

        /// <summary>
        /// Range edited by the pickers and the period combo. The TimeRange getter returns other
        /// ranges in selection and whole-archive modes.
        /// </summary>
        private TimeRange _timeRange;
        private global::System.Drawing.Size _clientSize;

        /// <summary>
        /// Every period item carries an int: 0 for manual, the selection marker, positive minutes,
        /// negative hours, or int.MaxValue for the whole archive.
        /// </summary>
        private int periodType => (int)_comboPeriod.SelectedData;

		public ArchiveSearchPanel(IGraphicControlsFactory factory) {

			// Both pickers start hidden and are shown by the browse buttons. Their PositionChanged
			// events drive the begin and end of the range.
			_timeBeginPicker = factory.CreateTimelineCursorPositioningDialog(String.Empty);
            _timeBeginPicker.IsVisible = false;
			_timeBeginPicker.PositionChanged += timeBeginPicker_TimeChanged;
			_timeEndPicker = factory.CreateTimelineCursorPositioningDialog(String.Empty);
            _timeEndPicker.IsVisible = false;
			_timeEndPicker.PositionChanged += timeEndPicker_TimeChanged;

			BoxLayout mainLayout = new BoxLayout {
				Margin = new Padding(5, 5, 5, 5),
				Padding = new Padding(0, 5, 0, 0)
			};

			BoxLayout saveLayout = BoxLayout.Horizontal;
			saveLayout.Items.Add(_comboSave);
			saveLayout.Items.Add(_buttonSave);
			saveLayout.Padding = new Padding(5, 0, 0, 0);

			_buttonSave.Text   = StringResources.Global_Save;
			// Caps the width at 100 and keeps whatever maximum height the button already had.
			_buttonSave.MaximumSize = new global::System.Drawing.Size(100, _buttonSave.MaximumSize.Height);

			_labelComboSearch.Text = $"{StringResources.ArchiveFragmentsSearch_SavedSearchPatterns}:";

			BoxLayout saveLabelAndValueLayout = BoxLayout.Vertical;
			saveLabelAndValueLayout.Items.Add(_labelComboSearch);
			saveLabelAndValueLayout.Items.Add(saveLayout);

			_labelSearch.Text = StringResources.ArchiveFragmentsSearch_SearchRange;

			_selectCamerasButton = factory.CreateCompositeBackgroundButton("{4D40C29C-826B-4DA4-B18A-694410341119}");
            _selectCamerasButton.ToolTipInfo.Title = StringResources.ObjectsTree;
            _selectCamerasButton.ToolTipInfo.Text  = StringResources.Global_Open;
            _selectCamerasButton.MouseClick       += selectCamerasButton_MouseClick;
			// Shows the text for zero cameras until the owner calls UpdateSelectedCameras.
			UpdateSelectedCameras(0);

			SpringLayout editorLayout = new SpringLayout();
			var editorPanel = factory.CreateWidget(String.Empty);
			editorPanel.Layout                          = editorLayout;
			editorPanel.Controls.Add(_selectCamerasButton);
			// Minimum and maximum height are both 23, which fixes the row to the browse buttons'
			// size.
			editorPanel.MaximumSize                     = new global::System.Drawing.Size(editorPanel.MaximumSize.Width, 23);
			editorPanel.MinimumSize                     = new global::System.Drawing.Size(editorPanel.MinimumSize.Width, 23);
			// Anchors the button's left edge to this panel's left edge with no offset.
			editorLayout.SetConstraint(Edge.LEFT, _selectCamerasButton, 0, Edge.LEFT, this);

			_labelDateBegin.SetStyle(new TextStyle(Styles.Fonts.SUB_HEADER_TEXT, Alignment.RIGHT));
			_labelDateBegin.Text = DATE_DEFAULT;
			_labelTimeBegin.SetStyle(new TextStyle(Styles.Fonts.SUB_HEADER_TEXT, Alignment.RIGHT));
			_labelTimeBegin.Text = TIME_DEFAULT;

			_browseBegin.Click     += browserBegin_Click;
			_browseBegin.FixedSize  = new global::System.Drawing.Size(23, 23);

			_labelDateEnd.SetStyle(new TextStyle(Styles.Fonts.SUB_HEADER_TEXT, Alignment.RIGHT));
			_labelDateEnd.Text = DATE_DEFAULT;
			_labelTimeEnd.SetStyle(new TextStyle(Styles.Fonts.SUB_HEADER_TEXT, Alignment.RIGHT));
			_labelTimeEnd.Text = TIME_DEFAULT;

			_browseEnd.Click     += browserEnd_Click;
			_browseEnd.FixedSize  = new global::System.Drawing.Size(23, 23);

			_comboPeriod.AutoSize       = true;
			_comboPeriod.ReadOnly       = true;
			_comboPeriod.NeedSelection  = true;
			// Item data in order: 0, the selection marker, 5, 15, 30, 60 and 180 minutes (1, 3, 6,
			// 12 and 36 times 5), then -1, -3, -6, -12 and -24 hours, then int.MaxValue for the
			// whole archive.
			_comboPeriod.CreateItems(
				new ItemDescription(StringResources.ArchiveSearchRange_TimelineRange, 0),
				new ItemDescription(StringResources.ArchiveSearchRange_SelectedTimelineRange, PERIOD_SELECTED_TIMELINE_RANGE),
				new ItemDescription(StringResources.ArchiveSearchRange_Next5, 1 * INTERVAL),
				new ItemDescription(StringResources.ArchiveSearchRange_Next15, 3 * INTERVAL),
				new ItemDescription(StringResources.ArchiveSearchRange_Next30, 6 * INTERVAL),
				new ItemDescription(StringResources.ArchiveSearchRange_Next1, 12 * INTERVAL),
				new ItemDescription(StringResources.ArchiveSearchRange_Next3, 36 * INTERVAL),
				new ItemDescription(StringResources.ArchiveSearchRange_Last1, -1),
				new ItemDescription(StringResources.ArchiveSearchRange_Last3, -3),
				new ItemDescription(StringResources.ArchiveSearchRange_Last6, -6),
				new ItemDescription(StringResources.ArchiveSearchRange_Last12, -12),
				new ItemDescription(StringResources.ArchiveSearchRange_Last24, -24),
				new ItemDescription(StringResources.ArchiveSearchRange_WholeRange, int.MaxValue));

          	// Assigned before the handler is attached on the next line, so no handler runs for
          	// this initial manual selection.
          	_comboPeriod.SelectedData    = 0;
			_comboPeriod.TextChanged    += comboPeriodChanged;

			_labelDateBegin.Margin = new Padding(0, 4, 0, 0);
			_labelTimeBegin.Margin = new Padding(0, 4, 0, 0);
			_labelSearch.Margin = new Padding(1, 14, 0, 0);

			BoxLayout browserBeginLayout = BoxLayout.Horizontal;
			browserBeginLayout.Items.Add(_labelSearch);
            // Its very large maximum width lets the separator take the spare row width between the
            // label and the date fields.
            browserBeginLayout.Items.Add(new Separator { MaximumSize = new global::System.Drawing.Size(1000000, _browseBegin.MaximumSize.Height) });
			browserBeginLayout.Items.Add(_labelDateBegin);
			browserBeginLayout.Items.Add(_labelTimeBegin);
            browserBeginLayout.Items.Add(_browseBegin);

			// The negative top margin lifts the combo and end button by 4 pixels to line up with
			// the begin row.
			_comboPeriod.Margin = _browseEnd.Margin = new Padding(0, -4, 0, 0);

			BoxLayout browserEndLayout = BoxLayout.Horizontal;
			browserEndLayout.Items.Add(_comboPeriod);
			browserEndLayout.Items.Add(_labelDateEnd);
			browserEndLayout.Items.Add(_labelTimeEnd);
			browserEndLayout.Items.Add(_browseEnd);

			_comboSave.WatermarkText = StringResources.PlaceholderCombobox_SearchPattern;
			_comboSave.AutoSize = true;
			_comboSave.Popup.AutoSize = false;
			// Every saved-query item is a RemovableListItem. updateComboSaveItemsMaxSize reads
			// their text and remove-button sizes, and clicks on their elements reach
			// onRemoveQuery.
			_comboSave.Items.SetItemConstructor(_ => new RemovableListItem(true));
			_comboSave.ItemSelected         += onQuerySelected;
			_comboSave.TextChanged          += onTextChanged;
			_comboSave.Items.ItemElementClick += onRemoveQuery;

			_buttonSave.Click += onSaveClick;

			_rulesView.ModifiedChanged += onModifiedChanged;

			mainLayout.Items.Add(saveLabelAndValueLayout);
			mainLayout.Items.Add(editorPanel);
			mainLayout.Items.Add(browserBeginLayout);
			mainLayout.Items.Add(browserEndLayout);
			mainLayout.Items.Add(_rulesView);
			mainLayout.Items.Add(new Separator());

			Content = mainLayout;

			// Sets the button's initial enabled state from the rules view flags and the combo
			// text.
			updateSaveButton();

			SetStyle(
				new Style().
					Set<ItemListView>(
						l => l.Image = "Button.ItemsBackgroundLight").
					Set<ListItem>(item => {
						Button button = item.Panel;
						// Unchecked items get colored text. A checked item gets plain text unless
						// it is a CheckListItem with HighlightCheckItem false. A checked item of
						// another type falls through "?? true" and is drawn plain.
						bool isColored = !(button.IsChecked && ((item as CheckListItem)?.HighlightCheckItem ?? true));
						TextStyle textStyle = isColored ? Styles.Fonts.COLORED_LABEL_TEXT : Styles.Fonts.LABEL_TEXT;
						button.SetTextStyle(textStyle);
					})
			);
		}

		/// <summary>
		/// The button does nothing itself; the click is only forwarded through CallHelper to
		/// ObjectTreePanelRequested.
		/// </summary>
		private void selectCamerasButton_MouseClick(object? sender, ChainedMouseEventArgs e) =>
            CallHelper.Call(this, ObjectTreePanelRequested);

        public void OnClientSizeChanged( global::System.Drawing.Size clientSize)
        {
            // The cached size bounds the popup: half its width limits item width and a third of
            // its height limits popup height. The popup is hidden because its size may no longer
            // fit.
            _clientSize = clientSize;
            updateComboSaveItemsMaxSize();
            _comboSave.HidePopup();
        }

		public void UpdateSelectedCameras( int count ) {
			_selectCamerasButton.Text = StringResources.Global_SelectedCamerasFormat(count);
		}

        /// <summary>
        /// Default leaves the combo untouched. SelectedTimelineRange maps to the selection marker
        /// and any other value maps to manual mode (0).
        /// </summary>
        public void SetSearchPeriod(ArchiveSearchPeriod period)
        {
            if (period == ArchiveSearchPeriod.Default)
                return;
            _comboPeriod.SelectedData = period == ArchiveSearchPeriod.SelectedTimelineRange ? PERIOD_SELECTED_TIMELINE_RANGE : PERIOD_TIMELINE_RANGE;
        }

        /// <summary>
        /// Example: client width 1200 gives a half width of 600. With the widest item text at 800
        /// and the combo at 200, richItemsWidth is max(200, min(600, 800)) = 600. Because that
        /// differs from the combo width, the remove button's width is added. Height is capped at a
        /// third of the client height.
        /// </summary>
        private void updateComboSaveItemsMaxSize()
        {
            if (_comboSave.Items.IsNullOrEmpty())
                return;

            var maxTextSize = _comboSave.Items.OfType<RemovableListItem>().Select(item => item.TextSize.Width).Max();
            var halfScreenWidth = _clientSize.Width / 2;
            var richItemsWidth = Math.Max(_comboSave.Width, Math.Min(halfScreenWidth, maxTextSize));
            var removeButtonWidth = _comboSave.Items.OfType<RemovableListItem>().First().RemoveButton.Width;
            var maxSize = new global::System.Drawing.Size(richItemsWidth, _clientSize.Height / 3);
            // When the items fit the combo width, the popup stays exactly as wide as the combo
            // with no extra room.
            if (maxSize.Width != _comboSave.Width)
                maxSize.Width += removeButtonWidth;
            _comboSave.Popup.MaximumSize = maxSize;
            // Each item learns the final size and whether the popup is wider than half the client
            // area.
            _comboSave.Items.OfType<RemovableListItem>().ForEach(item => item.UpdateItemSize(maxSize, maxSize.Width > halfScreenWidth));
        }

        #region search
        /// <summary>
        /// In selection mode a selection with a positive span wins. A zero span falls through to
        /// the other cases. Whole-archive mode reads ArchiveBorders on every call; all other modes
        /// return _timeRange.
        /// </summary>
        public TimeRange TimeRange {
	        get {
	            if (periodType == PERIOD_SELECTED_TIMELINE_RANGE) {
	                // селекция не может быть нулевой длительности, если такое все же случилось то вернем интервал рендеринга
	                if (_source.ArchiveController.SelectionManager.Selection.Span.Ticks > 0)
	                    return _source.ArchiveController.SelectionManager.Selection;
	            }
			    return periodType == int.MaxValue
				        // в любом случае из возможных интервалов извлечь временной отрезок 00:00:00 - 00:00:00 нельзя
				        // так как список будет Empty, значит необходимо взять зафиксированное начало и конец архива
				        ? _source.ArchiveController.ArchiveModel.ArchiveBorders
				        : _timeRange;
		    }
			// The setter is ignored in selection and whole-archive modes because the getter would
			// not return the value anyway. A changed value switches the combo back to manual mode.
			// The labels are refreshed even when the value is unchanged.
			set {
				if (periodType == PERIOD_SELECTED_TIMELINE_RANGE ||
					periodType == int.MaxValue)
					return;

				if (_timeRange != value) {
					_timeRange = value;
					_comboPeriod.SelectedData = 0;
				}
				updateTime();
			}
		}

		private void comboPeriodChanged(object? sender, EventArgs e) {
            // Selection mode only locks both browse buttons and raises nothing. The manual default
            // unlocks both and raises nothing. The other branches recompute _timeRange, refresh
            // the labels and raise RangeChanged.
            switch (periodType) {
				case PERIOD_SELECTED_TIMELINE_RANGE:
					_browseBegin.IsEnabled = false;
					_browseEnd.IsEnabled   = false;
					break;
				case int.MaxValue:
					_timeRange = _source.ArchiveController.ArchiveModel.ArchiveBorders;
					_browseBegin.IsEnabled = false;
					_browseEnd.IsEnabled   = false;
					updateTime();
                    CallHelper.Call(RangeChanged, this, _timeRange);
					break;
				case int value when value < 0:
					// Negative data counts hours back from now, e.g. -3 at 14:00 gives 11:00 to
					// 14:00. Both bounds follow the clock, so both browse buttons are locked.
					_timeRange.Begin       = DateTime.Now - new TimeSpan(-value, 0, 0);
					_timeRange.End         = DateTime.Now;
					_browseBegin.IsEnabled = false;
					_browseEnd.IsEnabled   = false;
					updateTime();
                    CallHelper.Call(RangeChanged, this, _timeRange);
					break;
				case int value when value > 0:
					// Positive data is a length in minutes from the current begin, e.g. 15 with
					// begin 10:00 gives end 10:15. Only the begin stays editable because the end
					// is derived.
					_timeRange.End         = _timeRange.Begin + new TimeSpan(0, value, 0);
					_browseBegin.IsEnabled = true;
					_browseEnd.IsEnabled   = false;
					updateTime();
                    CallHelper.Call(RangeChanged, this, _timeRange);
				    break;
				default:
					_browseBegin.IsEnabled = true;
					_browseEnd.IsEnabled   = true;
					break;
			}
		}

		private void browserBegin_Click(object? o, EventArgs e) {
		    // The picker is seeded with the current begin before it is shown. It is then placed 30
		    // pixels right of the button, with its bottom level with the button's bottom.
		    _timeBeginPicker.SetPosition(_timeRange.Begin);
            _timeBeginPicker.Show(this);
			var newLocation = this.ClientPointToRoot(_browseBegin.Location) 
                            + new global::System.Drawing.Size(30, _browseBegin.Height - _timeBeginPicker.Height);
			_timeBeginPicker.Location = newLocation;
		}

		private void browserEnd_Click(object? o, EventArgs e) {
            // Mirrors browserBegin_Click for the end bound, placing its dialog the same way beside
            // _browseEnd.
            _timeEndPicker.SetPosition(_timeRange.End);
            _timeEndPicker.Show(this);
			var newLocation = this.ClientPointToRoot(_browseEnd.Location) 
			                + new global::System.Drawing.Size(30, _browseEnd.Height - _timeBeginPicker.Height);
			_timeEndPicker.Location = newLocation;
		}

		private void timeBeginPicker_TimeChanged(object? o, DataEventArgs<DateTime> e) {
			// A begin later than the end is resolved in one of two ways. If the range spans
			// several days and the new value falls on the end's day, the begin becomes end minus 5
			// minutes and the picker is re-synced; for example, range day1 10:00 to day2 09:00
			// with a pick of day2 09:30 gives begin day2 08:55. Otherwise both bounds move, e.g.
			// 10:00-10:30 with a pick of 11:00 gives 11:00-11:05.
			if (_timeRange.End < e.Data) {
				if (_timeRange.End.Date != _timeRange.Begin.Date &&
					_timeRange.End.Date == e.Data.Date
				   ) {
					// начиная новый день из архива переполучаем дату и обновляем время
					_timeRange.Begin = _timeRange.End.AddMinutes(-1 * INTERVAL);
					_timeBeginPicker.SetPosition(_timeRange.Begin);
				}
				else {
					_timeRange.Begin = e.Data;
					_timeRange.End   = e.Data.AddMinutes(INTERVAL);
				}
			
			}
			else {
				_timeRange.Begin = e.Data;
			}

            // In a fixed-length mode the end is re-derived from the new begin, so a 15-minute
            // period turns 11:00-11:05 into 11:00-11:15.
            if (periodType > 0)
                _timeRange.End = _timeRange.Begin + new TimeSpan(0, periodType, 0);

		    updateTime();
            CallHelper.Call(RangeChanged, this, _timeRange);
		}

		private void timeEndPicker_TimeChanged(object? o, DataEventArgs<DateTime> e) {
			// Mirror of the begin logic, but with no period adjustment. For example, same-day
			// range 10:00-10:30 with an end pick of 09:00 gives 08:55-09:00.
			if (_timeRange.Begin > e.Data) {
				if (_timeRange.Begin.Date != _timeRange.End.Date &&
					_timeRange.Begin.Date == e.Data.Date
					) {
					// начиная новый день из архива переполучаем дату и обновляем время
					_timeRange.End = _timeRange.Begin.AddMinutes(INTERVAL);
					_timeEndPicker.SetPosition(_timeRange.End);
				}
				else {
					_timeRange.Begin = e.Data.AddMinutes(-1 * INTERVAL);
					_timeRange.End   = e.Data;
				}
			}
			else {
				_timeRange.End = e.Data;
			}

            updateTime();
            CallHelper.Call(RangeChanged, this, _timeRange);
		}

		private void updateTime() {
			// An empty range leaves the labels unchanged, which keeps the zero placeholders on a
			// fresh panel.
			if (_timeRange == TimeRange.Empty)
				return;

			// Uses the current thread culture's month-day and short-time patterns, so seconds are
			// not shown even though the placeholders include them.
			var cultureInfo = global::System.Threading.Thread.CurrentThread.CurrentCulture;
			var dateTimeFormat = cultureInfo.DateTimeFormat;
			_labelDateBegin.Text = _timeRange.Begin.ToString(dateTimeFormat.MonthDayPattern);
			_labelTimeBegin.Text = _timeRange.Begin.ToString(dateTimeFormat.ShortTimePattern);
			_labelDateEnd.Text   = _timeRange.End.ToString(dateTimeFormat.MonthDayPattern);
			_labelTimeEnd.Text   = _timeRange.End.ToString(dateTimeFormat.ShortTimePattern);
		}
		#endregion

		private void onQuerySelected(object? sender, EventArgs e) {
			if (_source?.Channel != null &&
				_comboSave.Items.Selected != null) {
				// Item data is the camera-and-query pair built in fillCombo. The query is selected
				// by camera and Id, and the rules view starts unmodified.
				var pair = (KeyValuePair<ICameraAdapter, IQuery>)_comboSave.Items.Selected.Data;
				_source.QueryManager.SelectQueryById(pair.Key, pair.Value.Id);
				_rulesView.IsModified = false;
			}
		}

		private void onRemoveQuery(object? sender, EventArgs e) {
			// Clicks from items that do not carry a camera-and-query pair are ignored.
			if (!(sender is ListItem { Data: KeyValuePair<ICameraAdapter, IQuery> pair }))
				return;

			_source.QueryManager.Remove(pair.Key, pair.Value);

			fillCombo();

			// After the removal the combo is rebuilt, and the rules view is marked modified so the
			// save button can enable again.
			_rulesView.IsModified = true;
		}

		private void onTextChanged(object? sender, EventArgs e) {
			// Only user edits reach here, because fillCombo detaches this handler while it
			// rewrites the combo text.
			_rulesView.IsModified = true;
			updateSaveButton();
		}

		private void onSaveClick(object? sender, EventArgs e) {
			if (_source?.Channel == null)
				return;

			IQuery currentQuery = _source.SelectedQuery.Value;
			// Strips the selected camera's display prefix, e.g. "Cam 1: Night" becomes "Night". A
			// different name creates a new Query built from that name and the current criterion's
			// Clone().
			string queryName    = _comboSave.Text.Replace(_source.SelectedQuery.Key.DisplayIdWithName + ": ", "");
			if (currentQuery.Name != queryName)
				currentQuery = new Query(queryName, currentQuery.Criterion?.Clone());

			_source.QueryManager.Add(currentQuery);
			// The saved query becomes the selection for the manager's current camera, so the
			// fillCombo call that follows can find and select it.
			_source.QueryManager.SelectedQuery = new KeyValuePair<ICameraAdapter, IQuery>(_source.QueryManager.Camera, currentQuery);

			fillCombo();
			_rulesView.IsModified = false;
		}

		private void fillCombo() {
			_comboSave.TextChanged -= onTextChanged;
			try {
				// The current camera's queries come first, then every other camera's. Each item is
				// labelled "camera display name: query name" and carries its camera-and-query
				// pair.
				var itemDescriptions = _source.QueryManager.AvailableQueries
					.Select(query => new ItemDescription {
						Text = _source.QueryManager.Camera.DisplayIdWithName + ": " + query.Name,
						Data = new KeyValuePair<ICameraAdapter, IQuery>(_source.QueryManager.Camera, query)
					})
					.Concat(
						_source.QueryManager.OtherCamerasQueries.SelectMany(
							pair => pair.Value.Select(
								query =>
									new ItemDescription {
										Text = pair.Key.DisplayIdWithName + ": " + query.Name,
										Data = new KeyValuePair<ICameraAdapter, IQuery>(pair.Key, query)
									}
							)
						)
					);
				_comboSave.CreateItems(itemDescriptions);

				// Restores the selection by matching camera and query Id. It becomes null when no
				// item matches or the selected query is null.
				_comboSave.Items.Selected = _comboSave.Items
				                                .FirstOrDefault(item => {
					                                var   pair      = (KeyValuePair<ICameraAdapter, IQuery>) item.Data;
					                                var   query = _source.SelectedQuery;
					                                return query.Key == pair.Key &&
					                                       query.Value != null &&
					                                       pair.Value != null &&
					                                       query.Value.Id == pair.Value.Id;
				                                });
			}
			finally {
				// Runs even when the rebuild throws, so the popup is resized and the text handler
				// is always reattached.
				updateComboSaveItemsMaxSize();
				_comboSave.TextChanged += onTextChanged;
			}
		}

		private void updateSaveButton() {
			// Saving needs unsaved rule changes, rules the view accepts, and a non-empty name in
			// the combo.
			_buttonSave.IsEnabled = _rulesView.IsModified && _rulesView.CanSave && !_comboSave.Text.IsNullOrEmpty();
		}

		private void onModifiedChanged(object? sender, EventArgs e) {
			updateSaveButton();
		}

		private void onPrimitiveChanged(object? sender, EventArgs e) {
			// Edits to primitives in the editor count as rule changes.
			_rulesView.IsModified = true;
		}

		public void UpdateContent() {
			// Reading DataSource also rebuilds the filter query. Going through null gets past the
			// setter's same-instance check, so the same source is unsubscribed, re-subscribed, and
			// its queries and combo are refilled.
			var dataSource = DataSource;
			DataSource = null;
			DataSource = dataSource;
		}

		public override void Dispose() {
			// Detaches from the editor, then disposes the child controls this panel created and
			// clears their fields.
			if (_source?.EditorController != null)
				_source.EditorController.PrimitiveChanged -= onPrimitiveChanged;

			_rulesView.Dispose();
			_rulesView = null;

			_comboSave.Dispose();
			_comboSave = null;

			_comboPeriod.Dispose();
			_comboPeriod = null;

            base.Dispose();
		}

		public object? DataSource {
			set {
				var source = value as ArchiveDataSource;
				// Assigning the same instance is a no-op, and the handler on the previous source's
				// editor is removed before switching.
				if (source == _source)
					return;

				if (_source != null &&
					_source.EditorController != null)
					_source.EditorController.PrimitiveChanged -= onPrimitiveChanged;

				_source = source;
				// Queries and the editor subscription are set up only when the source has a
				// channel. The rules view receives the source in every case, including null.
				if (_source != null &&
					_source.Channel != null) {
					_source.QueryManager.RefillQueries();
					if (_source.EditorController != null)
						_source.EditorController.PrimitiveChanged += onPrimitiveChanged;

					fillCombo();
				}

				_rulesView.DataSource = _source;
				updateSaveButton();
			}
			get {
				// Returns the rules view's source unchanged when it is not an ArchiveDataSource or
				// has no filter.
				if (!(_rulesView.DataSource is ArchiveDataSource ads) || ads.Filter == null)
					return _rulesView.DataSource;

				// Every read clears MqQuery and rebuilds it from the selected criterion. When no
				// builder exists, MqQuery stays null and MqBounds keeps its earlier value.
				ads.Filter.MqQuery = null;
				if (ads.SelectedCriterion != null) {
					var queryBuilderProvider = new BasicQueryBuilderProvider();
					var qb                   = queryBuilderProvider.GetBuilder(ads.SelectedCriterion);
					if (qb != null) {
						ads.Filter.MqQuery  = new MqQuery(qb);
						ads.Filter.MqBounds = ads.EditorView.GetPrimaryPrimitiveBounds();
					}
				}

				return _rulesView.DataSource;
			}
		}

		public override void ValidateLayout() {
			base.ValidateLayout();
			// Layout can change the combo width, which the popup sizing depends on.
			updateComboSaveItemsMaxSize();
		}
	}
}
