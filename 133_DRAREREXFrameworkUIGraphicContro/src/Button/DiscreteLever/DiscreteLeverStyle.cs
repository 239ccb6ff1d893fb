using System.Drawing;

namespace DRAREREX.Framework.UI.GraphicControls.Button.DiscreteLever
{
    /// <summary>
    /// Style class, context for rendering Lever
    /// </summary>
    [global::System.Serializable]
    public class DiscreteLeverStyle
    {
        /// <summary>
        /// Gets or sets color of an active channel in mask images
        /// </summary>
        public Color ActiveMaskColor { get; set; }

        /// <summary>
        /// Gets or sets image displayed when mouse pointer is hovering over and,UP channel is active.
        /// </summary>
        public string UpHoveredImage { get; set; }

        /// <summary>
        /// Gets or sets image displayed when left mouse button is pressed and, UP channel is active.
        /// </summary>
        public string UpPressedImage { get; set; }

        /// <summary>
        /// Gets or sets name of mask for UP direction.
        /// </summary>
        public string UpMaskImage { get; set; }

        /// <summary>
        /// Gets or sets dimage displayed when mouse pointer is hovering over and,DOWN channel is active.
        /// </summary>
        public string DownHoveredImage { get; set; }

        /// <summary>
        /// Gets or sets image displayed when left mouse button is pressed and, DOWN channel is active.
        /// </summary>
        public string DownPressedImage { get; set; }

        /// <summary>
        /// Gets or sets name of mask for DOWN direction.
        /// </summary>
        public string DownMaskImage { get; set; }
        
        /// <summary>
        /// Gets or sets Caption label top margin.
        /// </summary>
        public int CaptionLabelTopMargin { get; set; }

        /// <summary>
        /// Gets or sets Caption label text.
        /// </summary>
        public string CaptionLabelText { get; set; }
    }
}
