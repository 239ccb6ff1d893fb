/*
 * List body that opens an in-place editor over one row, in three modes. ListOfPreset uses a
 * PresetEditor with a validator and a red/white presenter, ListOfTours uses a ToursEditor, and
 * Tour uses a TourEditor with a preset combo. Each editor kind is created on first use, reused
 * afterwards, sized to one row and placed at the target row's top, and _editControl points at the
 * one shown last. While an editor is open, a global mouse-down outside it cancels the edit and
 * clicks on the list are swallowed. Saving hides the editor and reports a validated preset or a
 * tour name.
 */
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;
using System;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PresetListView;
using DRAREREX.Framework.UI.GraphicControls.ListView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ListView;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.Utility;
using DRAREREX.BusinessLayer.Contracts;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.BaseUtils;
using System.Linq;
using System.Collections.Generic;

namespace DRAREREX.Framework.UI.GraphicControls.PresetListView
{
    public class PresetListViewBody : ListViewBody, IPresetListViewBody
    {
        /// <summary>
        /// The editor most recently shown; assigned at the end of each initialize method and
        /// checked by isEditControlVisible and the global mouse handler.
        /// </summary>
        private IGraphicControl _editControl;
        private IWinFormsControlAdapter<PresetEditor> _editPresetControl;
        private IWinFormsControlAdapter<ToursEditor> _editToursControl;
        private IWinFormsControlAdapter<TourEditor> _editTourControl;
        private readonly IUIControlsFactory _factory;
        private IValidation _presetValidator;
        private PresetValidationPresenter _presetValidationPresenter;
        private readonly IGlobalEvents _globalEvents;
        /// <summary>
        /// Preset names copied by SetTourPresets; they fill the tour editor's combo, so they must
        /// be set before editing in Tour mode.
        /// </summary>
        private string[]               _presets;

        /// <summary>
        /// False before any editor has been shown, as well as after the current one is hidden.
        /// </summary>
        private bool isEditControlVisible
        {
            get
            {
                return _editControl is { IsVisible: true };
            }
        }

        public PresetListViewBody(IUIControlsFactory factory, IListViewBodyRenderer renderer) : base(renderer, factory)
        {
            _factory = Guard.ArgumentNotNull(factory, "factory");
            // Global events come from the service locator, not the constructor, and are used only
            // while an editor is open.
            _globalEvents = DependencyInjector.ServiceLocator.GetInstance<IGlobalEvents>();
        }

        public event DataEventHandler<TelemetryPreset> PresetEdited;
        public event DataEventHandler<string> TourEdited;
        public event EventHandler PresetEditingCanceled;

        public PresetListViewMode ViewMode { get; set; }

        public void SetTourPresets(IEnumerable<string> presets)
        {
            _presets = presets.ToArray();
        }

        /// <summary>
        /// Returns name, time and speed in the same order initializeTourEditControls reads from a
        /// tour row. It reads the tour editor, so that editor must already have been created.
        /// </summary>
        public string[] TourBody
        {
            get
            {
                return new[] { _editTourControl.Adaptee.PresetName, _editTourControl.Adaptee.TourTime, _editTourControl.Adaptee.TourSpeed };
            }
        }

        /// <summary>
        /// Does nothing without a selection. Depending on the mode, the selected row's Tag must
        /// hold a TelemetryPreset, a tour name string or a three-element string array.
        /// </summary>
        public void EditCurrentPreset(int minPresetValue, int maxPresetValue)
        {
            if (SelectedItemIndex == -1)
            {
                return;
            }

            ScrollItemToVisibleArea(SelectedItemIndex);

            if (ViewMode == PresetListViewMode.ListOfPreset)
            {
                // The 'as' cast yields null for any other Tag, and the overload then dereferences
                // it.
                initializeEditControls(minPresetValue, maxPresetValue, Rows[SelectedItemIndex].Tag as TelemetryPreset);
                _editControl.Location = new global::System.Drawing.Point(0, getRowTopY(SelectedItemIndex));
            }
            if (ViewMode == PresetListViewMode.ListOfTours)
            {
                initializeToursEditControls(Rows[SelectedItemIndex].Tag as string);
                _editToursControl.Location = new global::System.Drawing.Point(0, getRowTopY(SelectedItemIndex));
            }
            if (ViewMode == PresetListViewMode.Tour)
            {
                initializeTourEditControls(Rows[SelectedItemIndex].Tag as string[]);
                _editTourControl.Location = new global::System.Drawing.Point(0, getRowTopY(SelectedItemIndex));
            }
        }

        public void SaveCurrentPreset()
        {
            tryToSaveChanges();
        }

        public void AddNewPreset(int minPresetValue, int maxPresetValue, int defaultPresetNumber)
        {
            // The new editor goes one slot past the last row. With TopOffset 4, RowHeight 20 and 3
            // rows, y = 4 + 60 = 64. Clearing the selection detaches the edit from existing rows.
            ScrollItemToVisibleArea(Rows.Count);
            SelectedItemIndex = -1;

            if (ViewMode == PresetListViewMode.ListOfPreset)
            {
                // The default number becomes the proposed id, and the name starts empty.
                initializeEditControls(minPresetValue, maxPresetValue, defaultPresetNumber, string.Empty);
                _editControl.Location = new global::System.Drawing.Point(0, getRowTopY(Rows.Count));
            }
            if (ViewMode == PresetListViewMode.ListOfTours)
            {
                initializeToursEditControls(string.Empty);
                _editToursControl.Location = new global::System.Drawing.Point(0, getRowTopY(Rows.Count));
            }
            if (ViewMode == PresetListViewMode.Tour)
            {
                // Three empty fields: name, time and speed.
                initializeTourEditControls(new[] { string.Empty, string.Empty, string.Empty });
                _editTourControl.Location = new global::System.Drawing.Point(0, getRowTopY(Rows.Count));
            }
        }

        public override void Dispose()
        {
            if (!IsDisposed)
            {
                _globalEvents.GlobalMouseDown -= globalEvent_GlobalMouseDown;
                if (_editControl != null)
                {
                    _editControl.Dispose();
                }
            }
            base.Dispose();
        }

        /// <summary>
        /// Every click is marked trapped, but base click handling such as selection runs only when
        /// no editor is visible, so the selection cannot change under an open editor.
        /// </summary>
        protected override void OnMouseClick(ChainedMouseEventArgs e)
        {
            e.Trapped = true;
            if (!isEditControlVisible)
            {
                base.OnMouseClick(e);
            }
        }

        /// <summary>
        /// A cancellation event is raised only in preset mode; the tour modes just hide the editor.
        /// </summary>
        private void undoChanges()
        {
            finishEditing();
            if (ViewMode == PresetListViewMode.ListOfPreset)
            {
                onPresetEditingCanceled();
            }
        }

        /// <summary>
        /// Acts only while an editor is visible, so a repeated call does nothing. It removes the
        /// mouse subscription that the initialize methods add.
        /// </summary>
        private void finishEditing()
        {
            if (isEditControlVisible)
            {
                _globalEvents.GlobalMouseDown -= globalEvent_GlobalMouseDown;
                _editControl.IsVisible = false;
            }
        }

        /// <summary>
        /// Example: TopOffset 4, RowHeight 20, row 2 gives 4 + 40 = 44.
        /// </summary>
        private int getRowTopY(int rowIndex)
        {
            return TopOffset + RowHeight * rowIndex;
        }

        private void initializeEditControls(int minPresetValue, int maxPresetValue, TelemetryPreset editPreset)
        {
            initializeEditControls(minPresetValue, maxPresetValue, editPreset.Number, editPreset.Name);
        }

        /// <summary>
        /// The first call creates the editor, its validator and its presenter, and hooks save and
        /// cancel; later calls only refill and show the editor.
        /// </summary>
        private void initializeEditControls(int minPresetValue, int maxPresetValue, int presetId, string presetName)
        {
            if (_editPresetControl == null)
            {
                _editPresetControl = _factory.CreateWinFormsControlAdapter(new PresetEditor());
                _presetValidator = new PresetValidator();
                _presetValidationPresenter = new PresetValidationPresenter(_editPresetControl.Adaptee, _presetValidator);

                _editPresetControl.Adaptee.CancelRequested += editControl_CancelRequested;
                _editPresetControl.Adaptee.SaveRequested += editControl_SaveRequested;
            }

            if (!Controls.Contains(_editPresetControl))
            {
                Controls.Add(_editPresetControl);
            }

            // Setting the id fires TextChanged and makes the presenter validate against the
            // previous range. That is why ValidateView runs again once the new range is set.
            _editPresetControl.Adaptee.PresetId = presetId.ToString();
            _editPresetControl.Adaptee.PresetName = presetName;
            _editPresetControl.Size = new global::System.Drawing.Size(Width, RowHeight);
            _editPresetControl.IsVisible = true;
            _presetValidator.SetValidationParameters(minPresetValue, maxPresetValue);
            _presetValidationPresenter.ValidateView();

            // Paired with the removals in finishEditing and Dispose.
            _globalEvents.GlobalMouseDown += globalEvent_GlobalMouseDown;
            // The body takes focus first, then the name box receives it.
            RequestFocus();
            _editPresetControl.Adaptee.SetFocusToPresetName();
            // Assigned last, so isEditControlVisible and the mouse handler refer to the editor
            // just shown.
            _editControl = _editPresetControl;
        }

        private void initializeToursEditControls( string tourName)
        {
            if (_editToursControl == null)
            {
                _editToursControl = _factory.CreateWinFormsControlAdapter(new ToursEditor());
                
                _editToursControl.Adaptee.CancelRequested += editControl_CancelRequested;
                _editToursControl.Adaptee.SaveRequested += editControl_SaveRequested;
            }

            if (!Controls.Contains(_editToursControl))
            {
                Controls.Add(_editToursControl);
            }

            _editToursControl.Adaptee.TourName = tourName;
            _editToursControl.Size = new global::System.Drawing.Size(Width, RowHeight);
            _editToursControl.IsVisible = true;

            _globalEvents.GlobalMouseDown += globalEvent_GlobalMouseDown;
            RequestFocus();
            _editToursControl.Adaptee.SetFocusToTourName();
            _editControl = _editToursControl;
        }

        private void initializeTourEditControls(string[] tour)
        {
            if (_editTourControl == null)
            {
                _editTourControl = _factory.CreateWinFormsControlAdapter(new TourEditor());

                _editTourControl.Adaptee.CancelRequested += editControl_CancelRequested;
                _editTourControl.Adaptee.SaveRequested += editControl_SaveRequested;
            }

            if (!Controls.Contains(_editTourControl))
            {
                Controls.Add(_editTourControl);
            }
            // The combo items are replaced with the current preset names on every open.
            _editTourControl.Adaptee.PresetCombo.Items.Clear();
            _editTourControl.Adaptee.PresetCombo.Items.AddRange(_presets);
            // Index 0 is the preset name, 1 the time and 2 the speed, matching TourBody.
            _editTourControl.Adaptee.PresetName = tour[0];
            _editTourControl.Adaptee.TourTime = tour[1];
            _editTourControl.Adaptee.TourSpeed = tour[2];
            _editTourControl.Size = new global::System.Drawing.Size(Width, RowHeight);
            _editTourControl.IsVisible = true;

            _globalEvents.GlobalMouseDown += globalEvent_GlobalMouseDown;
            RequestFocus();
            _editTourControl.Adaptee.SetFocusToPresetName();
            _editControl = _editTourControl;
        }

        private void editControl_SaveRequested(object sender, EventArgs e)
        {
            tryToSaveChanges();
        }
        /// <summary>
        /// The editor is hidden before the result is reported. In preset mode a valid id raises
        /// PresetEdited, and an invalid id is reported as a cancellation. In Tour mode only the
        /// editor is hidden, and its values stay readable through TourBody.
        /// </summary>
        private void tryToSaveChanges()
        {
            finishEditing();

            if (ViewMode == PresetListViewMode.ListOfPreset)
            {
                if (_presetValidator.IsPresetIdValid(_editPresetControl.Adaptee.PresetId))
                {
                    // This text was just accepted by IsPresetIdValid, which converts it with
                    // Convert.ToInt32.
                    onPresetEdited(new TelemetryPreset(int.Parse(_editPresetControl.Adaptee.PresetId), _editPresetControl.Adaptee.PresetName));
                }
                else
                {
                    onPresetEditingCanceled();
                }
            }
            if (ViewMode == PresetListViewMode.ListOfTours)
            {
                TourEdited.Call(this, _editToursControl.Adaptee.TourName);
            }
        }

        private void editControl_CancelRequested(object sender, EventArgs e)
        {
            undoChanges();
        }

        private void onPresetEdited(TelemetryPreset preset)
        {
            PresetEdited.Call(this, preset);
        }

        private void onPresetEditingCanceled()
        {
            PresetEditingCanceled.Call(this);
        }

        /// <summary>
        /// Converts the screen location to root and then to body coordinates. The edit is canceled
        /// unless the press falls inside the open editor or on the control named
        /// TelemetryPresetToolbarOkButton. With no editor assigned, any press cancels.
        /// </summary>
        private void globalEvent_GlobalMouseDown(object sender, GlobalMouseEventArgs globalMouseEventArgs)
        {
            if ((_editControl == null || !_editControl.ContainsPoint(
                    this.RootPointToClient((GetRootPane() as IRootPane).ScreenPointToRoot(globalMouseEventArgs.Location))))
                && !(globalMouseEventArgs.ControlWithMouse is IGraphicControl &&
                    ((IGraphicControl)globalMouseEventArgs.ControlWithMouse).Name ==
                        "TelemetryPresetToolbarOkButton"))
            {
                undoChanges();
            }
        }
    }
}
