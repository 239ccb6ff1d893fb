/*
 * Holds serializable sizes for the increment, decrement and default zoom buttons, background alpha
 * bytes for the normal and disabled states, and integer offsets for a digital zoom control.
 */
using System;
using System.Drawing;

namespace DRAREREX.Framework.UI.GraphicControls.DigitalZoom
{
    [Serializable]
    public class DigitalZoomStyle
    {
        public Size IncrementButtonSize { get; set; }
        public Size DecrementButtonSize { get; set; }
        public Size DefaultZoomButtonSize { get; set; }
        public byte NormalBackgoundAlpha { get; set; }
        public byte DisableBackgroundAlpha { get; set; }
        public int OffsetX { get; set; }
        public int OffsetYTop { get; set; }
        public int OffsetYBottom { get; set; }
    }
}
