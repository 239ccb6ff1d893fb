/*
 * Animates DigitalZoomParameters as three floats (zoom point X, zoom point Y and zoom value), so
 * the point and the zoom level each move along the base class curve.
 */
using System.Drawing;


namespace DRAREREX.Framework.UI.Utility.ValueChangeAnimation
{
    public class ValueChangeAnimationDigitalZoomParameters : ValueChangeAnimation<DigitalZoomParameters>
    {
        protected override float[] Save(DigitalZoomParameters value)
        {
            return new float[] { value.ZoomPoint.X, value.ZoomPoint.Y, value.ZoomValue };
        }

        protected override DigitalZoomParameters Load(float[] data)
        {
            return new DigitalZoomParameters(new PointF(data[0], data[1]), data[2]);
        }
    }
}
