/*
 * Adds host-specific image strings to the shared status style: middle images in three colors,
 * round images in red and yellow, and a power status image.
 */
namespace DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo
{
    public interface IHostStatusButtonStyle : IStatusButtonStyle
    {
        string MiddleImageRed { get; set; }
        string MiddleImageYellow { get; set; }
        string MiddleImageGreen { get; set; }
        string AdditionalRoundImageRed { get; set; }
        string AdditionalRoundImageYellow { get; set; }
        string PowerStatusImage { get; set; }
    }
}
