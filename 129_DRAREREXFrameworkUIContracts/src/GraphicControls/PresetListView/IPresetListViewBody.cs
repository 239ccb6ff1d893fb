/*
 * Body part of the preset list view. It mirrors the view's mode, tour body, preset and tour
 * events, and its add, edit and save calls, with editing and saving named per preset rather than
 * per row.
 */
using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ListView;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.PresetListView
{
    public interface IPresetListViewBody : IListViewBody
    {
        void SetTourPresets(IEnumerable<string> presets);
        PresetListViewMode ViewMode { get; set; }
        string[] TourBody { get; }

        event DataEventHandler<TelemetryPreset> PresetEdited;
        event DataEventHandler<string> TourEdited;
        event EventHandler PresetEditingCanceled;

        void EditCurrentPreset(int minPresetValue, int maxPresetValue);
        void SaveCurrentPreset();
        void AddNewPreset(int minPresetValue, int maxPresetValue, int defaultPresetNumber);
    }
}
