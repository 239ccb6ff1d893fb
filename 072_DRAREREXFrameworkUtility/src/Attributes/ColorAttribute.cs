using System;
using System.Drawing;

namespace DRAREREX.Framework.Utility.Attributes
{
    /// <summary>
    /// Attribute carrying the colour a property stands for (an archive's colour), which the property grid paints as a
    /// swatch beside the value.
    /// </summary>
    public class ColorAttribute : Attribute
    {
        public ColorAttribute(Color color)
        {
            Color = color;
        }

        public Color Color { get; private set; }
    }
}
