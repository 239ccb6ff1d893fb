/*
 * Maps view pixels inside a fixed tile rectangle to normalized coordinates and back. X runs from
 * -1 at the left edge to 1 at the right, and y from 1 at the top to -1 at the bottom.
 */
using System.Drawing;

using DRAREREX.BusinessLayer.Contracts.Map;

namespace DRAREREX.BusinessLayer.Model.Map
{
    public class RasterPointConverter : ISmoothZoomPointConverter
    {
        public RasterPointConverter(Rectangle tileBounds)
        {
            _tileBounds = tileBounds;
        }

        public PointF FromLocalToMapPoint(Point point)
        {
            point.Offset(-_tileBounds.X, -_tileBounds.Y);
            // With bounds (10, 20, 200, 100), the point (110, 70) shifts to (100, 50) and maps to
            // (0, 0); FromMapPointToLocal reverses this.
            float x = ((2f * point.X) / (float)_tileBounds.Width) - 1f;
            float y = 1f - ((2f * point.Y) / (float)_tileBounds.Height);
            return new PointF(x, y);
        }

        public Point FromMapPointToLocal(PointF point)
        {
            var result = Point.Round(new PointF((_tileBounds.Width / 2f) * (point.X + 1f), (_tileBounds.Height / 2f) * (1f - point.Y)));
            result.Offset(_tileBounds.Location);

            return result;
        }

        public Rectangle GetMapDisplayBounds()
        {
            return _tileBounds;
        }

        public Rectangle GetMapBounds()
        {
            return _tileBounds;
        }

        private Rectangle _tileBounds;
    }
}
