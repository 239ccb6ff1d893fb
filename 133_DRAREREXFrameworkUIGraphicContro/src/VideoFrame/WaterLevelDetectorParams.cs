/*
 * Immutable water level state with alert and warning thresholds and the current level, copyable
 * from another instance.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;

namespace DRAREREX.Framework.UI.GraphicControls.VideoFrame
{
    public class WaterLevelDetectorParams: IWaterLevelDetectorParams
    {
        /// <summary>
        /// Arguments come in the order alert, warning, current. Nothing checks how the thresholds
        /// relate to each other.
        /// </summary>
        public WaterLevelDetectorParams(double alert, double warn, double currentLevel)
        {
            AlertThresholdLevel = alert;
            WarningThresholdLevel = warn;
            CurrentLevel = currentLevel;
        }

        public WaterLevelDetectorParams(IWaterLevelDetectorParams wldp)
            : this(wldp.AlertThresholdLevel, wldp.WarningThresholdLevel, wldp.CurrentLevel)
        {
        }

        public double AlertThresholdLevel { get; }
        
        public double WarningThresholdLevel { get; }

        public double CurrentLevel { get; }
    }
}
