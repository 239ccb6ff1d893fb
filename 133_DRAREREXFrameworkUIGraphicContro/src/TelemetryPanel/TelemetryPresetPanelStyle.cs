/*
 * Serializable display settings for the preset panel: the width of the preset number column, 20 by
 * default, and the format for preset number labels, which is read from localized string resources
 * when an instance is constructed. Setters store values unchecked.
 */
using System;

namespace DRAREREX.Framework.UI.GraphicControls.TelemetryPanel;

[Serializable]
public sealed class TelemetryPresetPanelStyle
{
    #region Constructors

    public TelemetryPresetPanelStyle()
    {
        _presetNumberLabelFormat = DRAREREX.Framework.UI.LocalizableResources.StringResources.PTZPresetPanel_Preset_Label_Format;
    }

    #endregion

    #region Public properties

    public int PresetListNumberColumnWidth
    {
        get => _presetListNumberColumnWidth;
        set => _presetListNumberColumnWidth = value;
    }

    public string PresetNumberLabelFormat
    {
        get => _presetNumberLabelFormat;
        set => _presetNumberLabelFormat = value;
    }

    #endregion

    #region Private fields

    private string _presetNumberLabelFormat;
    private int _presetListNumberColumnWidth = 20;

    #endregion
}
