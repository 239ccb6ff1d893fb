/*
 * Extends the shared status button style with camera-specific image strings: a red and a gray
 * variant for each of three detector kinds, plus an archive gray background image and a foreground
 * image.
 */
namespace DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo
{
    public interface ICameraStatusButtonStyle : IStatusButtonStyle
    {
        string ReplacementDetectorRedImage { get; set; }
        string ReplacementDetectorGrayImage { get; set; }
        string DegradeDetectorRedImage { get; set; }
        string DegradeDetectorGrayImage { get; set; }
        string MovingDetectorRedImage { get; set; }
        string MovingDetectorGrayImage { get; set; }
        string ArchiveGrayBackgroundImage { get; set; }
        string ForegroundImage { get; set; }
    }
}
