/*
 * Animates a list of rectangles by flattening each one into four floats (Left, Top, Width, Height)
 * and splitting the array back into groups of four in Load.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;


namespace DRAREREX.Framework.UI.Utility.ValueChangeAnimation
{
    public class ValueChangeAnimationRectanglesCollection : ValueChangeAnimation<IList<RectangleF>>
    {
        protected override float[] Save(IList<RectangleF> value)
        {
            return value.SelectMany(r => new[]{r.Left, r.Top, r.Width, r.Height}).ToArray();
        }

        protected override IList<RectangleF> Load(float[] data)
        {
            var result = new List<RectangleF>(data.Length/4);
            // Save always yields a multiple of four floats, so each step reads one whole
            // rectangle.
            for (var i = 0; i < data.Length; i+=4)
            {
                result.Add(new RectangleF(data[i], data[i+1], data[i+2], data[i+3]));
            }
            return result;
        }
    }
}
