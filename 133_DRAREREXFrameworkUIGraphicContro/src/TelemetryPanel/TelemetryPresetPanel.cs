/*
 * Shows a list of telemetry presets or of tours under a toolbar, and turns toolbar and list events
 * into the panel's own events. LoadPresetsFromCollection and LoadTours hand in data.
 * SetPresetTourMode switches between presets and tours, and each switch rebuilds the columns and
 * rows. Preset selection goes through selectPresetItem and processSelectedIndexChange, and a
 * shared counter keeps selections made by code from raising PresetRecalled. Tours move from Tours
 * through EditTour and back: a tour is picked or named, its steps are entered row by row with the
 * OK button, and the save button raises TourAdded. The toolbar buttons stay disabled until
 * PresetPanelEnabled is set true.
 */
using DRAREREX.Framework.BaseUtils.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ListView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PresetListView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.TelemetryPanel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.ListView;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;
using Padding = System.Windows.Forms.Padding;

namespace DRAREREX.Framework.UI.GraphicControls.TelemetryPanel
{
    public sealed class TelemetryPresetPanel : Widget.Widget, ITelemetryPresetPanel
    {
        public const string LISTVIEW_SKIN_ID = "{A4C9922C-3758-4dad-9943-BC951536B893}";
        public const string TOOLBAR_SKIN_ID = "{AF276653-A437-42e6-AF34-B188DC833764}";
        public const string TOOLBAR_NAME = "toolbar";
        public const string LISTVIEW_NAME = "listview";

        /// <summary>
        /// Marks that no free preset number exists. It is below any allowed minimum of zero or
        /// more, so isAddButtonEnabled returns false while it is set.
        /// </summary>
        private const int PRESET_ADDITION_NOT_AVAILABLE = int.MinValue;

        private TelemetryPreset _selectedPreset;
        private int _minAllowedPresetNumber;
        private int _maxAllowedPresetNumber;

        private readonly ITelemetryPresetToolbar _toolbar;
        private TelemetryPresetPanelStyle _style;
        private readonly IPresetListView _presetListView;
        private readonly IImageBox _animatedWaitingLogo;

        private readonly IListViewColumn _presetListViewNumberColumn;
        private readonly IListViewColumn _presetListViewNameColumn;
        private readonly IListViewColumn _presetListViewNumber2Column;

        /// <summary>
        /// Nesting count of silent selections. PresetRecalled is raised only while it is zero, and
        /// it is an int because fillPresetView can start a silent select of its own.
        /// </summary>
        private int _suppressCommandSendingCounter;
        /// <summary>
        /// Lowest free preset number in the allowed range, or PRESET_ADDITION_NOT_AVAILABLE.
        /// setMinUnallocatedPreset recomputes it after loads and range changes.
        /// </summary>
        private int _minUnallocatedPresetNumber;
        /// <summary>
        /// Copy of the loaded presets sorted by Number. It is null until LoadPresetsFromCollection
        /// runs.
        /// </summary>
        private List<TelemetryPreset> _presetCollection;

        /// <summary>
        /// Tour names as loaded. TourEdited appends a newly named tour here, so LoadTours must have
        /// run before any tour is edited.
        /// </summary>
        private List<string> _tours;
        /// <summary>
        /// One string array per step row of the tour being edited. It is rebuilt from the rows on
        /// each OK click in EditTour.
        /// </summary>
        private List<string[]> _tourCollection;
        private string _selectedTour;

        private readonly UniversalControls.Button _saveTourButton = new UniversalControls.Button("Button.Color.grayBTN", false, false, false, true);

        /// <summary>
        /// Defaults to false, so setToolbarButtonsEnabled keeps Add, Remove and Edit disabled until
        /// the property is set.
        /// </summary>
        private bool _presetPanelEnabled;

        /// <summary>
        /// True for the presets list. False covers both the Tours and EditTour view modes of the
        /// list view.
        /// </summary>
        private bool _modePresets = true;

        public TelemetryPresetPanel(string skinId, IUIControlsFactory controlsFactory, IGraphicControlRenderer renderer)
            : base(skinId, renderer, ((IGraphicControlsFactory)controlsFactory).LayerFactory)
        {
            // Set before any selection can run, so the first user selection raises PresetRecalled.
            _suppressCommandSendingCounter = 0;

            Guard.ArgumentNotNull(controlsFactory, "controlsFactory");

            _minAllowedPresetNumber = 0;
            _maxAllowedPresetNumber = 999;
            _minUnallocatedPresetNumber = PRESET_ADDITION_NOT_AVAILABLE;
            _style = new TelemetryPresetPanelStyle();

            SpringLayout layout = new SpringLayout();
            Layout = layout;

            _toolbar = ((IGraphicControlsFactory)controlsFactory).CreateTelemetryPresetToolbar(TOOLBAR_SKIN_ID);
            _toolbar.Name = TOOLBAR_NAME;
            _toolbar.IsEditButtonEnabled = false;

            layout.SetConstraint(Edge.Top, _toolbar, 0, Edge.Top, this);
            layout.SetConstraint(Edge.Left, _toolbar, 0, Edge.Left, this);
            layout.SetConstraint(Edge.Right, _toolbar, 0, Edge.Right, this);
            Controls.Add(_toolbar);

            _toolbar.AddButtonClicked += toolbar_AddButtonClicked;
            _toolbar.RemoveButtonClicked += toolbar_RemoveButtonClicked;
            _toolbar.EditButtonClicked += toolbar_EditButtonClicked;
            _toolbar.OkButtonClicked += toolbar_OkButtonClicked;

            _saveTourButton.IsVisible = false;
            _saveTourButton.Click += saveTourButton_Click;
            Controls.Add(_saveTourButton);

            layout.SetConstraint(Edge.Top, _saveTourButton, 0, Edge.Bottom, _toolbar);
            // The bottom edge is pinned 20 below the toolbar's bottom, which gives the hidden
            // save-tour button a height of 20.
            layout.SetConstraint(Edge.Bottom, _saveTourButton, 20, Edge.Bottom, _toolbar);
            layout.SetConstraint(Edge.Left, _saveTourButton, 0, Edge.Left, this);
            layout.SetConstraint(Edge.Right, _saveTourButton, 0, Edge.Right, this);

            _presetListView = ((IGraphicControlsFactory)controlsFactory).CreatePresetListView(LISTVIEW_SKIN_ID);
            _presetListView.Name = LISTVIEW_NAME;

            _presetListView.RowClicked += presetListView_RowClicked;
            _presetListView.SelectedIndexChanged += presetListView_SelectedIndexChanged;
            _presetListView.PresetEditingCanceled += presetListView_PresetEditingCanceled;
            _presetListView.TourEdited += presetListView_TourEdited;

            Padding padding = new Padding(0, 0, 0, 1);

            // Created here but added only in EditTour mode, as the third column.
            _presetListViewNumber2Column = new ListViewColumn(_style.PresetListNumberColumnWidth, false) { Padding = padding };
            _presetListViewNumberColumn = new ListViewColumn(_style.PresetListNumberColumnWidth, false) { Padding = padding };
            _presetListView.AddColumn(_presetListViewNumberColumn);

            _presetListViewNameColumn = new ListViewColumn(0, true) { Padding = padding };
            _presetListView.AddColumn(_presetListViewNameColumn);


            layout.SetConstraint(Edge.Right, _presetListView, 0, Edge.Right, this);
            layout.SetConstraint(Edge.Left, _presetListView, 0, Edge.Left, this);
            // The list starts right under the toolbar while the save button is hidden. Showing the
            // button moves this edge below the button.
            layout.SetConstraint(Edge.Top, _presetListView, 0, Edge.Bottom, _toolbar);
            layout.SetConstraint(Edge.Bottom, _presetListView, 0, Edge.Bottom, this);

            Controls.Add(_presetListView);

            _animatedWaitingLogo = ((IGraphicControlsFactory)controlsFactory).CreateAnimatedImageBox("{5310A601-899A-4C7B-8FE2-A2675FCF9E33}");

            layout.SetConstraint(Edge.HorizontalCenter, _animatedWaitingLogo, 0, Edge.HorizontalCenter, _presetListView);
            layout.SetConstraint(Edge.VerticalCenter, _animatedWaitingLogo, 0, Edge.VerticalCenter, _presetListView);

            IsWaitingLogoVisible = false;

            Controls.Add(_animatedWaitingLogo);
        }

        /// <summary>
        /// Null until a preset row is selected, and reset to null each time the preset rows are
        /// refilled.
        /// </summary>
        public TelemetryPreset SelectedPreset
        {
            get { return _selectedPreset; }
        }

        public bool SelectAndRecallPreset(int presetNumber)
        {
            return selectPresetItem(presetNumber, true);
        }

        public bool SelectPreset(int presetNumber)
        {
            return selectPresetItem(presetNumber, false);
        }

        public bool IsWaitingLogoVisible
        {
            get { return _animatedWaitingLogo.IsVisible; }
            set { _animatedWaitingLogo.IsVisible = value; }
        }

        public int PresetCount
        {
            // Counts the current rows, so in tour mode it counts tours and tour steps, not
            // presets.
            get { return _presetListView.Rows.Count; }
        }

        public event DataEventHandler<string> TourRecalled;

        public event DataEventHandler<string> TourRemoved;

        public event DataEventHandler<Pair<string, IList<string[]>>> TourAdded;

        public event DataEventHandler<TelemetryPreset> PresetAdded
        {
            add { _presetListView.PresetAdded += value; }
            remove { _presetListView.PresetAdded -= value;}
        }

        public event DataEventHandler<TelemetryPreset> PresetEdited
        {
            add { _presetListView.PresetEdited += value; }
            remove { _presetListView.PresetEdited -= value; }
        }

        public event DataEventHandler<int> PresetRecalled;

        public event DataEventHandler<int> PresetRemoved;

        public PresetListViewMode ViewMode
        {
            get { return _presetListView.ViewMode; }
        }

        public string SelectedTour
        {
            get { return _selectedTour; }
        }

        public void SetPresetTourMode(bool isPresets)
        {
            // Hides the save-tour button and attaches the list to the toolbar again.
            // InvalidateLayout makes the changed constraint take effect.
            if (_saveTourButton.IsVisible)
            {
                (Layout as SpringLayout).SetConstraint(
                    Edge.Top, 
                    _presetListView, 
                    0, 
                    Edge.Bottom, 
                    _toolbar);
                _saveTourButton.IsVisible = false;
                InvalidateLayout();
            }
            _modePresets = isPresets;
            _presetListView.ViewMode = isPresets ? PresetListViewMode.Presets : PresetListViewMode.Tours;
            updateListViewColumns();

            if (_modePresets)
            {
                // The number is read before fillPresetView clears the selection, so the same
                // preset is selected again without a recall.
                fillPresetView(_presetCollection, _selectedPreset == null ? null : new int?(_selectedPreset.Number));
            }
            else
            {
                // _selectedTour is kept here, so a tour picked before a switch stays the target of
                // the save button.
                fillToursView(_tours);
            }
        }

        /// <summary>
        /// Removes every column and adds back the shared column objects for the current view mode.
        /// Presets get number then name, Tours get the name only, and EditTour gets name, number
        /// and the second number column.
        /// </summary>
        private void updateListViewColumns()
        {
            while(_presetListView.Columns.Count > 0)
            {
                _presetListView.RemoveColumn(0);
            }

            if (_presetListView.ViewMode == PresetListViewMode.Presets)
            {
                _presetListView.AddColumn(_presetListViewNumberColumn);
                _presetListView.AddColumn(_presetListViewNameColumn);
            }

            if (_presetListView.ViewMode == PresetListViewMode.Tours)
            {
                _presetListView.AddColumn(_presetListViewNameColumn);
            }

            if (_presetListView.ViewMode == PresetListViewMode.EditTour)
            {
                _presetListView.AddColumn(_presetListViewNameColumn);
                _presetListView.AddColumn(_presetListViewNumberColumn);
                _presetListView.AddColumn(_presetListViewNumber2Column);
            }
        }

        public void LoadPresetsFromCollection(IEnumerable<TelemetryPreset> presetCollection, int? selectedPresetNumber)
        {
            // Sorting by Number puts the rows in number order, which the free-number scan in
            // setMinUnallocatedPreset also uses.
            _presetCollection = presetCollection.OrderBy(p => p.Number).ToList();
            // Hands the preset names to the list view for tour editing, whatever the current mode.
            _presetListView.SetTourPresets(_presetCollection.Select(o => o.Name));
            
            // In tour mode the presets are only stored and are shown on the next
            // SetPresetTourMode(true).
            if (_modePresets)
            {
                fillPresetView(_presetCollection, selectedPresetNumber);
                // Must run after the rows are filled, because it reads PresetCount from the rows.
                setMinUnallocatedPreset();
                setToolbarButtonsEnabled(isAddButtonEnabled(), ((IListView)_presetListView).SelectedItemIndex >= 0, 
                    ((IListView)_presetListView).SelectedItemIndex >= 0);
            }
        }

        public void LoadTours(IEnumerable<string> tours)
        {
            _tours = tours.ToList();
            _selectedTour = null;
            // The view is refilled only in the plain Tours view, so a tour being edited keeps its
            // rows.
            if (!_modePresets && _presetListView.ViewMode == PresetListViewMode.Tours)
            {
                fillToursView(_tours);
            }
        }

        public void SetMaxAllowedPresetNumber(int maxAllowedPresetNumber)
        {
            _maxAllowedPresetNumber = maxAllowedPresetNumber.FitToInterval(0, 999);
            // A new maximum can change the free number and the Add state, so both are recomputed
            // in this order.
            setMinUnallocatedPreset();
            setToolbarButtonsEnabled(isAddButtonEnabled(), ((IListView)_presetListView).SelectedItemIndex >= 0,
                ((IListView) _presetListView).SelectedItemIndex >= 0);
        }

        public TelemetryPresetPanelStyle Style
        {
            get { return _style; }
            set { _style = value; }
        }

        protected override void OnSkinApplied()
        {
            // Copies the current style's column width after a skin is applied, since the Style
            // setter may have replaced the style. Only the first number column is updated.
            _presetListViewNumberColumn.Width = _style.PresetListNumberColumnWidth;
            base.OnSkinApplied();
        }

        /// <summary>
        /// Add is allowed only when the range is not empty and the free number lies inside it. With
        /// min 0 and max 999, a free number of 5 gives true, while PRESET_ADDITION_NOT_AVAILABLE or
        /// 1000 gives false.
        /// </summary>
        private bool isAddButtonEnabled()
        {
            return
                _maxAllowedPresetNumber >= _minAllowedPresetNumber
                && _minUnallocatedPresetNumber >= _minAllowedPresetNumber
                && _minUnallocatedPresetNumber <= _maxAllowedPresetNumber
                ;
        }

        /// <summary>
        /// Finds the lowest preset number not yet used. With min 0, max 999 and presets 0, 1 and 3,
        /// the scan passes 0 and 1 and stops at 2. If every number up to max is taken, it ends at
        /// max + 1, which disables Add.
        /// </summary>
        private void setMinUnallocatedPreset()
        {
            if (_maxAllowedPresetNumber < _minAllowedPresetNumber)
            {
                _minUnallocatedPresetNumber = PRESET_ADDITION_NOT_AVAILABLE;
                return;
            }

            int existingPresetCount = PresetCount;

            // A row count of exactly max minus min is treated as full. With the default range this
            // is 999 rows.
            if (existingPresetCount == _maxAllowedPresetNumber - _minAllowedPresetNumber)
            {
                _minUnallocatedPresetNumber = PRESET_ADDITION_NOT_AVAILABLE;
                return;
            }

            if (existingPresetCount == 0)
            {
                _minUnallocatedPresetNumber = _minAllowedPresetNumber;
                return;
            }

            int number = _minAllowedPresetNumber;
            // Each step searches the whole collection, so the scan takes about rows times tried
            // numbers.
            while (number <= _maxAllowedPresetNumber && _presetCollection.Any(row => row.Number == number))
            { number++; }
            
            _minUnallocatedPresetNumber = number;
        }

        /// <summary>
        /// Each enable flag is combined with _presetPanelEnabled, but the OK button's visibility is
        /// not. The OK button is hidden whenever the caller leaves the last argument out.
        /// </summary>
        private void setToolbarButtonsEnabled(bool isAddButtonEnabled, bool isRemoveButtonEnabled, bool isEditButtonEnabled, bool isOkButtonVisible = false)
        {
            _toolbar.IsAddButtonEnabled = isAddButtonEnabled && _presetPanelEnabled;
            _toolbar.IsRemoveButtonEnabled = isRemoveButtonEnabled && _presetPanelEnabled;
            _toolbar.IsEditButtonEnabled = isEditButtonEnabled && _presetPanelEnabled;
            _toolbar.IsOkButtonVisible = isOkButtonVisible;
        }

        private void fillPresetView(IEnumerable<TelemetryPreset> presetCollection, int? selectedPresetNumber)
        {
            // The selection is cleared before the rows so that no stale index or preset refers to
            // a removed row.
            _presetListView.SelectedItemIndex = -1;
            setSelectedPreset(null);

            _presetListView.Clear();
            foreach (TelemetryPreset preset in presetCollection)
            {
                string number = string.Format(_style.PresetNumberLabelFormat, preset.Number);
                // The Tag holds the preset itself. tryGetPresetIndex, processSelectedIndexChange
                // and RowClicked cast it back.
                IListViewRow row = new ListViewRow(-1, new[] { number, preset.Name }) { Tag = preset };
                _presetListView.AddRow(row);
            }

            if (selectedPresetNumber != null)
            {
                // The reselect is silent, so refilling the list never raises PresetRecalled.
                selectPresetItem(selectedPresetNumber.Value, false);
            }
        }

        private void fillToursView(IEnumerable<string> tours)
        {
            _presetListView.SelectedItemIndex = -1;
            _presetListView.Clear();
            tours.ForEach(tour =>
            {
                // In tour view each row has one column, and its Tag is the tour name as a string.
                IListViewRow row = new ListViewRow(-1, new[] { tour }) { Tag = tour };
                _presetListView.AddRow(row);
            });
        }

        private bool selectPresetItem(int presetNumber, bool recallPreset)
        {
            int presetIndex;
            // The lookup casts row tags to TelemetryPreset, so it needs the preset rows to be
            // showing.
            if (!tryGetPresetIndex(presetNumber, out presetIndex))
            {
                // The result is false when the number has no row. PresetRecalled is still raised
                // with that number unless the select is silent.
                if (recallPreset)
                {
                    CallHelper.Call(PresetRecalled, this, presetNumber);
                }
                return false;
            }

            if (!recallPreset)
            {
                // Raising the counter makes processSelectedIndexChange select the preset without
                // raising PresetRecalled.
                _suppressCommandSendingCounter++;
            }

            try
            {
                int oldSelectedIndex = _presetListView.SelectedItemIndex;
                _presetListView.SelectedItemIndex = presetIndex;
                // When the row is already selected, processSelectedIndexChange is called here. A
                // recall of the current preset therefore still raises PresetRecalled.
                if (oldSelectedIndex == presetIndex)
                {
                    processSelectedIndexChange(presetIndex);
                }
                _presetListView.ScrollItemToVisibleArea(presetIndex);
            }
            finally
            {
                // Runs in finally, so an exception from the list view cannot leave the counter
                // raised and silence later user selections.
                if (!recallPreset)
                {
                    _suppressCommandSendingCounter--;
                }
            }

            return true;
        }

        /// <summary>
        /// A linear search by preset number that skips null rows. On a miss presetIndex ends at
        /// Rows.Count and the result is false.
        /// </summary>
        private bool tryGetPresetIndex(int presetNumber, out int presetIndex)
        {

            for (presetIndex = 0; presetIndex < _presetListView.Rows.Count; presetIndex++)
            {
                if (_presetListView.Rows[presetIndex] != null && ((TelemetryPreset) _presetListView.Rows[presetIndex].Tag).Number == presetNumber)
                {
                    return true;
                }
            }

            return false;
        }

        private void processSelectedIndexChange(int selectedItemIndex)
        {
            // Rows in tour modes hold strings or string arrays, not presets, so nothing is
            // selected there.
            if (!_modePresets)
                return;

            // The value -1, meaning no selection, selects no preset.
            if (selectedItemIndex < 0)
                return;

            // The index must refer to an existing row.
            Guard.ArgumentInRangeInclusive(selectedItemIndex, "itemIndex", 0, _presetListView.Rows.Count - 1);

            // PresetRecalled is raised only for selections that are not silent. These are user
            // changes and SelectAndRecallPreset.
            setSelectedPreset((TelemetryPreset) _presetListView.Rows[selectedItemIndex].Tag);
            if (_suppressCommandSendingCounter == 0)
            {
                CallHelper.Call(PresetRecalled, this, _selectedPreset.Number);
            }
        }

        private void setSelectedPreset(TelemetryPreset preset)
        {
            _selectedPreset = preset;

            // Remove is enabled whenever any row exists, but Edit only while a preset is selected.
            setToolbarButtonsEnabled(isAddButtonEnabled(), PresetCount > 0, _selectedPreset != null);
        }

        private void toolbar_AddButtonClicked(object sender, EventArgs e)
        {
            // The list view starts a new entry limited to the allowed range and suggests the
            // lowest free number. The OK button is shown to confirm it.
            _presetListView.AddNewPreset(_minAllowedPresetNumber, _maxAllowedPresetNumber, _minUnallocatedPresetNumber);

            setToolbarButtonsEnabled(isAddButtonEnabled(), ((IListView) _presetListView).SelectedItemIndex >= 0, ((IListView) _presetListView).SelectedItemIndex >= 0, true);
        }

        private void toolbar_RemoveButtonClicked(object sender, EventArgs e)
        {
            // In tour modes the selected row is removed from the list at once. TourRemoved is
            // raised only in the Tours view, so deleting a step while editing a tour stays local.
            if (!_modePresets)
            {
                if (_presetListView.SelectedItemIndex < 0)
                {
                    return;
                }
                string tour = _presetListView.Rows[_presetListView.SelectedItemIndex].Tag as string;
                _presetListView.RemoveRow(_presetListView.SelectedItemIndex);
                if (_presetListView.ViewMode == PresetListViewMode.Tours)
                {
                    CallHelper.Call(TourRemoved, this, tour);
                }
                return;
            }

            if (_selectedPreset == null)
            {
                Log.Warn("Remove button is enable but _selectedPreset = null");
                return;
            }

            // In preset mode the row is not removed here. Only PresetRemoved is raised with the
            // selected number.
            CallHelper.Call(PresetRemoved, this, _selectedPreset.Number);
        }

        private void toolbar_EditButtonClicked(object sender, EventArgs e)
        {
            // Shows the OK button before editing starts, so the edit can be confirmed.
            setToolbarButtonsEnabled(isAddButtonEnabled(), ((IListView)_presetListView).SelectedItemIndex >= 0,
                ((IListView)_presetListView).SelectedItemIndex >= 0, true);

            _presetListView.EditCurrentRow(_minAllowedPresetNumber, _maxAllowedPresetNumber);
        }

        private void toolbar_OkButtonClicked(object sender, EventArgs e)
        {
            setToolbarButtonsEnabled(isAddButtonEnabled(), ((IListView)_presetListView).SelectedItemIndex >= 0,
                ((IListView)_presetListView).SelectedItemIndex >= 0, false);
            // The view mode is read before SaveCurrentRow runs.
            var newRow = _presetListView.ViewMode == PresetListViewMode.EditTour;

            _presetListView.SaveCurrentRow();

            if (newRow)
            {
                string[] tourBody = _presetListView.TourBody;
                IListViewRow row = new ListViewRow(-1, tourBody) { Tag = tourBody };
                // The new row is inserted at the selected index and the row at the next index is
                // removed, so the step takes the place of the selected row. Without a selection it
                // is appended.
                if (_presetListView.SelectedItemIndex >= 0)
                {
                    _presetListView.InsertRow(_presetListView.SelectedItemIndex, row);
                    _presetListView.RemoveRow(_presetListView.SelectedItemIndex + 1);
                }
                else
                {
                    _presetListView.AddRow(row);
                }
                // The step list is rebuilt from every row's Tag, so it always matches the rows in
                // their current order.
                _tourCollection = _presetListView.Rows.Select(o => o.Tag as string[]).ToList();
            }
        }

        /// <summary>
        /// Starts editing the named tour. Its name is added to _tours only if it is not there yet,
        /// and the save button shows it after a "&lt;&lt;" prefix. The list switches to EditTour
        /// with an empty step list, and a first step entry is opened at once.
        /// </summary>
        private void presetListView_TourEdited(object sender, DataEventArgs<string> e)
        {
            _selectedTour = e.Data;
            if (!_tours.Contains(_selectedTour))
            {
                _tours.Add(_selectedTour);
            }
            (Layout as SpringLayout).SetConstraint(
                    Edge.Top, 
                    _presetListView, 
                    0, 
                    Edge.Bottom, 
                    _saveTourButton);
            _saveTourButton.IsVisible = true;
            _saveTourButton.Text = @"<< " + _selectedTour;
            _presetListView.ViewMode = PresetListViewMode.EditTour;
            _presetListView.Clear();
            updateListViewColumns();
            _tourCollection = new List<string[]>();
            _presetListView.AddNewPreset(_minAllowedPresetNumber, _maxAllowedPresetNumber, _minUnallocatedPresetNumber);
            setToolbarButtonsEnabled(isAddButtonEnabled(), ((IListView)_presetListView).SelectedItemIndex >= 0,
                ((IListView)_presetListView).SelectedItemIndex >= 0, true);
        }

        /// <summary>
        /// The button does two jobs, chosen by the view mode. In Tours it raises TourRecalled for
        /// the picked tour, or for the only tour when none is picked and exactly one exists. In
        /// EditTour it raises TourAdded with the name and steps, then goes back to the Tours list.
        /// </summary>
        private void saveTourButton_Click(object sender, EventArgs e)
        {
            if (_presetListView.ViewMode == PresetListViewMode.Tours)
            {
                if (_selectedTour == null)
                {
                    if (_tours.Count == 1)
                    {
                        CallHelper.Call(TourRecalled, this, _tours.First());
                    }
                }
                else
                {
                    CallHelper.Call(TourRecalled, this, _selectedTour);
                }
            }
            if (_presetListView.ViewMode == PresetListViewMode.EditTour)
            {
                // _tourCollection holds only rows confirmed with OK, so a tour saved without any
                // OK click is sent with an empty step list.
                CallHelper.Call(TourAdded, this, new Pair<string, IList<string[]>>(_selectedTour, _tourCollection));
                (Layout as SpringLayout).SetConstraint(
                        Edge.Top,
                        _presetListView,
                        0,
                        Edge.Bottom,
                        _toolbar);
                _saveTourButton.IsVisible = false;
                InvalidateLayout();
                _presetListView.ViewMode = PresetListViewMode.Tours;
                updateListViewColumns();
                fillToursView(_tours);
            }
        }

        private void presetListView_PresetEditingCanceled(object sender, EventArgs e)
        {
            // The OK button is hidden again and the buttons are recomputed from the current
            // selection.
            setToolbarButtonsEnabled(isAddButtonEnabled(), ((IListView)_presetListView).SelectedItemIndex >= 0,
                ((IListView)_presetListView).SelectedItemIndex >= 0, false);
        }

        private void presetListView_RowClicked(object sender, DataEventArgs<int> e)
        {
            // In the Tours view a click picks the tour and shows the save button with its
            // localized text. In EditTour a click does nothing here.
            if (!_modePresets)
            {
                if (_presetListView.ViewMode == PresetListViewMode.Tours)
                {
                    _selectedTour = _presetListView.Rows[e.Data].Tag as string;
                    (Layout as SpringLayout).SetConstraint(
                        Edge.Top,
                        _presetListView,
                        0,
                        Edge.Bottom,
                        _saveTourButton);
                    _saveTourButton.IsVisible = true;
                    _saveTourButton.Text = StringResources.PTZPanel_PatrolButton_Text;
                }
                return;
            }
            // A click on the row that is already selected runs the selection again, so the preset
            // is recalled once more. Equals returns false when no preset is selected.
            if (((TelemetryPreset)_presetListView.Rows[e.Data].Tag).Equals(SelectedPreset))
            {
                processSelectedIndexChange(e.Data);
            }
        }

        private void presetListView_SelectedIndexChanged(object sender, DataEventArgs<int> e)
        {
            // The Add state is kept as it is, because _toolbar.IsAddButtonEnabled already includes
            // the panel-enabled flag. Remove and Edit follow whether any row is selected.
            setToolbarButtonsEnabled(_toolbar.IsAddButtonEnabled, e.Data >= 0, e.Data >= 0);
            processSelectedIndexChange(e.Data);
        }

        public bool PresetPanelEnabled
        {
            get { return _presetPanelEnabled; }
            set
            {
                _presetPanelEnabled = value;
                // Here Edit is enabled when any row exists, not only when a preset is selected as
                // in setSelectedPreset.
                setToolbarButtonsEnabled(isAddButtonEnabled(), PresetCount > 0, PresetCount > 0);
            }
        }
    }
}
