/*
 * Layout and color settings for the elements drawn over a video channel: offsets for the alert
 * button, alert preview and PTZ zoom control, byte alpha values (0 to 255) for selected and
 * deselected modes, margins and widths, and text colors for the default, disarmed, alert, archive,
 * freeze and armed states.
 */
using System.Drawing;
using System.Windows.Forms;


namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel
{
    public interface IVideoChannelElementsStyle
    {
        int AlertButtonOffsetX { get; set; } 
        int AlertButtonOffsetY { get; set; } 
        int AlertPreviewOffsetX { get; set; }
        int AlertPreviewOffsetY { get; set; }
        int ZoomPTZControlOffsetX { get; set; }

        byte AlphaInSelectedMode { get; set; }
        byte AlphaInDeselectedMode { get; set; }
        byte AlertButtonAlphaInDeselectedMode { get; set; }

        int CameraNameLabelMinWidth { get; set; }

        Padding CameraStateButtonMargin { get; set; }

        Padding WaitingImageMargin { get; set; }

        int EquipmentMonitoringContainerWidth { get; set; }

        Color DefaultTextColor { get; set; }
        Color DisarmedTextColor { get; set; }
        Color AlertTextColor { get; set; }
        Color ArchiveTextColor { get; set; }
        Color FreezeTextColor{ get; set; }
        Color ArmedTextColor { get; set; }
    }
}
