/*
 * Preset list view contract with three modes: a preset list, a tour list, and editing one tour
 * whose body is read from TourBody. Presets are added or edited within min and max number bounds
 * and committed with SaveCurrentRow. Results come back through PresetEdited, PresetAdded,
 * TourEdited or PresetEditingCanceled.
 */
using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ListView;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.PresetListView
{
    public enum PresetListViewMode
    {
        Presets,
        Tours,
        Tour,
        // Names the preset list and telemetry preset panel (133) use for the same modes.
        ListOfPreset = Presets,
        /// <summary>
        /// Aliases share the same underlying values, so ListOfTours equals Tours and ToString may
        /// print either name.
        /// </summary>
        ListOfTours = Tours,
        EditTour = Tour
    }

    public interface IPresetListView : IListView
    {
        PresetListViewMode ViewMode { get; set; }
        string[] TourBody { get; }

        event DataEventHandler<TelemetryPreset> PresetEdited;
        event EventHandler PresetEditingCanceled;
        event DataEventHandler<TelemetryPreset> PresetAdded;
        event DataEventHandler<string> TourEdited;

        void AddNewPreset(int minPresetValue, int maxPresetValue, int defaultPresetNumber);
        void SetTourPresets(IEnumerable<string> presets);
        void EditCurrentRow(int minPresetValue, int maxPresetValue);
        void SaveCurrentRow();
    }
}
