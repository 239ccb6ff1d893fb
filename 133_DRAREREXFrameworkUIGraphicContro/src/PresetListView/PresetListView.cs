/*
 * List view that forwards editing commands to a preset list view body and republishes the body's
 * events. When AddNewPreset starts in ListOfPreset mode, it records that the coming edit is a new
 * entry, so the body's next PresetEdited is raised as PresetAdded instead of PresetEdited. Either
 * a finished or a canceled edit clears that record. TourEdited subscriptions go directly to the
 * body, and ViewMode and TourBody read through to it.
 */
using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PresetListView;
using DRAREREX.Framework.UI.GraphicControls.ListView;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.PresetListView
{
    public class PresetListView : ListView.ListView, IPresetListView
    {
        private readonly IPresetListViewBody _listViewBody;
        /// <summary>
        /// True from an AddNewPreset started in ListOfPreset mode until the body next reports an
        /// edit or a cancellation.
        /// </summary>
        private bool                         _isNewPresetEditing = false;

        public PresetListView(string skinId, IGraphicControlRenderer renderer, IGraphicControlsFactory factory, IPresetListViewBody listViewBody)
            : base(skinId, renderer, factory, listViewBody)
        {
            _listViewBody = Guard.ArgumentNotNull(listViewBody, "listViewBody");

            _listViewBody.PresetEditingCanceled += listViewBody_PresetEditingCanceled;
            _listViewBody.PresetEdited += listViewBody_PresetEdited;
            // The body starts in preset-list mode.
            _listViewBody.ViewMode = PresetListViewMode.ListOfPreset;
        }

        public event EventHandler PresetEditingCanceled;
        public event DataEventHandler<TelemetryPreset> PresetEdited;
        public event DataEventHandler<TelemetryPreset> PresetAdded;
        public event DataEventHandler<string> TourEdited
        {
            add { _listViewBody.TourEdited += value; }
            remove { _listViewBody.TourEdited -= value; }
        }
        public PresetListViewMode ViewMode 
        {
            get
            {
                return _listViewBody.ViewMode;
            }
            set
            {
                _listViewBody.ViewMode = value;
            }
        }

        public string[]            TourBody { get { return _listViewBody.TourBody; } }

        public void AddNewPreset(int minPresetValue, int maxPresetValue, int defaultPresetNumber)
        {
            // Set before the body is called, because the body's later PresetEdited is routed by
            // this flag; in any other mode the flag is false.
            _isNewPresetEditing = _listViewBody.ViewMode == PresetListViewMode.ListOfPreset;
            _listViewBody.AddNewPreset(minPresetValue, maxPresetValue, defaultPresetNumber);
        }

        public void SetTourPresets(IEnumerable<string> presets)
        {
            _listViewBody.SetTourPresets(presets);
        }

        public void EditCurrentRow(int minPresetValue, int maxPresetValue)
        {
            _listViewBody.EditCurrentPreset(minPresetValue, maxPresetValue);
        }

        public void SaveCurrentRow()
        {
            _listViewBody.SaveCurrentPreset();
        }

        /// <summary>
        /// A canceled edit also clears the new-entry flag, so a later edit of an existing row is
        /// not reported as an addition.
        /// </summary>
        private void listViewBody_PresetEditingCanceled(object sender, EventArgs e)
        {
            _isNewPresetEditing = false;
            onPresetEditingCanceled();
        }

        /// <summary>
        /// Chooses PresetAdded or PresetEdited from the flag, hands focus back to the parent, then
        /// clears the flag for the next edit.
        /// </summary>
        private void listViewBody_PresetEdited(object sender, DataEventArgs<TelemetryPreset> e)
        {
            if (_isNewPresetEditing)
            {
                onPresetAdded(e.Data);
            }
            else
            {
                onPresetEdited(e.Data);
            }
            ((IGraphicControl)Parent).RequestFocus();
            _isNewPresetEditing = false;
        }

        private void onPresetEditingCanceled()
        {
            PresetEditingCanceled.Call(this);
        }
        private void onPresetAdded(TelemetryPreset preset)
        {
            PresetAdded.Call(this, preset);
        }
        private void onPresetEdited(TelemetryPreset preset)
        {
            PresetEdited.Call(this, preset);
        }
    }
}
