/*
 * Plain mutable settings object for video channel elements, holding offsets, alpha levels,
 * margins, widths and text colors. Every property is an auto-property with no logic or validation,
 * so values come back exactly as set, and unset members keep their defaults: zero, an all-zero
 * Padding, or Color.Empty.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel
{
    /// <summary>
    /// Runtime serializers can persist the compiler-generated backing fields of all these
    /// properties.
    /// </summary>
    [Serializable]
    public class VideoChannelElementsStyle : IVideoChannelElementsStyle
    {
        /// <summary>
        /// Public constants are copied into calling assemblies at compile time, so changing them
        /// requires rebuilding those callers.
        /// </summary>
        public const int MIN_SPACE_BETWEEN_CONTROLS = 3;
        public const int MIN_WINDOW_WIDTH_FOR_ALERT_BUTTON_TO_BE_VISIBLE = 200;

        public int AlertButtonOffsetX { get; set; }

        public int AlertButtonOffsetY { get; set; }

        public int AlertPreviewOffsetX { get; set; }

        public int AlertPreviewOffsetY { get; set; }

        public int ZoomPTZControlOffsetX { get; set; }

        /// <summary>
        /// A byte limits each alpha value to 0–255.
        /// </summary>
        public byte AlphaInSelectedMode { get; set; }

        public byte AlphaInDeselectedMode { get; set; }

        public byte AlertButtonAlphaInDeselectedMode { get; set; }

        public int CameraNameLabelMinWidth { get; set; }

        public Padding CameraStateButtonMargin { get; set; }

        public Padding WaitingImageMargin { get; set; }

        public int EquipmentMonitoringContainerWidth { get; set; }

        public Color DefaultTextColor { get; set; }

        public Color DisarmedTextColor { get; set; }

        public Color AlertTextColor { get; set; }

        public Color ArchiveTextColor { get; set; }

        public Color FreezeTextColor { get; set; }

        public Color ArmedTextColor { get; set; }
    }
}
