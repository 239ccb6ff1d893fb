using System;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;

namespace DRAREREX.Framework.UI.GraphicControls.VideoFrame
{
    /// <summary>
    /// Serializable so a skin style can be stored and restored as a whole.
    /// </summary>
    [Serializable]
    public class BorderedVideoFrameStyle : IBorderedVideoFrameStyle
    {
        /// <summary>
        /// Gets or sets the disarmed border color.
        /// </summary>
        public Color DisarmedBorderColor { get; set; }

        /// <summary>
        /// Gets or sets the alert border color.
        /// </summary>
        public Color AlertBorderColor { get; set; }

        /// <summary>
        /// Gets or sets the archive border color.
        /// </summary>
        public Color ArchiveBorderColor { get; set; }
        /// <summary>
        /// Gets or sets the freeze border color.
        /// </summary>
        public Color FreezeBorderColor { get; set; }

        /// <summary>
        /// Gets or sets the armed border color.
        /// </summary>
        public Color ArmedBorderColor { get; set; }

        /// <summary>
        /// Applied as uniform padding when a skin is applied; zero leaves no room for a border.
        /// </summary>
        public int BorderWidth { get; set; }
    }
}
