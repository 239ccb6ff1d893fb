using System.Collections.Generic;
using Norvivio.Bl.Watermarks;

namespace DRAREREX.BusinessLayer.Contracts.Configuration.Settings
{
    /// <summary>
    /// The watermark presets the server offers and the one in force (an empty id: none);
    /// WatermarkPresetState tells whether the server offers presets at all.
    /// </summary>
    public interface IWatermarkPresetSettings
    {
        WatermarkPresetState WatermarkPresetState { get; set; }

        IReadOnlyList<WatermarkPreset> AvailableWatermarkPresets { get; set; }

        string ActiveWatermarkPresetId { get; set; }
    }

    /// <summary>
    /// Unknown until the server has been asked; NotSupported is another name of Unsupported.
    /// </summary>
    public enum WatermarkPresetState
    {
        Unknown,
        Supported,
        Unsupported,
        NotSupported = Unsupported
    }
}
