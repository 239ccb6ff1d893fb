/*
 * Reports whether the bitmap pixel at a point has any nonzero alpha; the point must lie inside the
 * bitmap.
 */
using System.Drawing;

namespace DRAREREX.Framework.UI.GraphicControls.Direction
{
  public static class ContainsPointProcessor
  {

    public static bool PointBelongsToMask(Point p, Bitmap image)
    {
      return image.GetPixel(p.X, p.Y).A > 0;
    }
  }
}
