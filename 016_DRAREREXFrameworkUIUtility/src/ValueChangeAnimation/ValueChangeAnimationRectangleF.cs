/*
 * Animates a RectangleF as Left, Top, Width and Height, the order the RectangleF constructor takes
 * in Load, so position and size move independently.
 */
using System.Drawing;


namespace DRAREREX.Framework.UI.Utility.ValueChangeAnimation
{
    public class ValueChangeAnimationRectangleF : ValueChangeAnimation<RectangleF>
    {
        protected override float[] Save(RectangleF value)
        {
            return new float[] { value.Left, value.Top, value.Width, value.Height };
        }

        protected override RectangleF Load(float[] data)
        {
            return new RectangleF(data[0], data[1], data[2], data[3]);
        }
    }
}
