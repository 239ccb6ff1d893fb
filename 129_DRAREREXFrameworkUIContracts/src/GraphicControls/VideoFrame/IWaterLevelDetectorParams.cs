/*
 * Three read-only doubles: the alert and warning threshold levels and the current level.
 */
namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame
{
    public interface IWaterLevelDetectorParams
    {
        double AlertThresholdLevel { get; }
        double WarningThresholdLevel { get; }
        double CurrentLevel { get; }
    }
}
