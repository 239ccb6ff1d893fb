/*
 * Style shared by host and camera status buttons. It names background, top and bottom images in
 * red, yellow and green, plus a no-link image. It also holds the three status colors and two
 * sizing settings.
 */
using System.Drawing;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo
{
    public interface IStatusButtonStyle
    {
        string BackgroundImage { get; set; }
        string TopImageRed { get; set; }
        string TopImageYellow { get; set; }
        string TopImageGreen { get; set; }
        string BottomImageRed { get; set; }
        string BottomImageYellow { get; set; }
        string BottomImageGreen { get; set; }
        string NoLinkImage { get; set; }
        Color RedStatusColor { get; set; }
        Color YellowStatusColor { get; set; }
        Color GreenStatusColor { get; set; }
        bool IsAutoSizeAsBackground { get; set; }
        Size ButtonSize { get; set; }
    }
}
