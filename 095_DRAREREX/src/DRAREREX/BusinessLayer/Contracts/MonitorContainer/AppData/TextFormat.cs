/*
 * Shared layout for a TextObject: position rectangle, opacity, color, font and KeyWord entries; a
 * default value leaves Font and KeyWords null.
 */
using System.Collections.Generic;
using System.Drawing;

namespace DRAREREX.BusinessLayer.Contracts.MonitorContainer.AppData
{
    public struct TextFormat
    {
        public RectangleF Position { get; set; }
        public double Opacity { get; set; }
        public Color Color { get; set; }
        public Font Font { get; set; }
        public List<KeyWord> KeyWords { get; set; }
    }
}
