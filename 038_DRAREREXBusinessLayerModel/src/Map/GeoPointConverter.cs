/*
 * Converts between view pixels and latitude/longitude for one fixed zoom and centre, without a
 * live map core. The constructor stores half the view size as the render offset and the centre's
 * pixel position at that zoom as the compensation offset. Both conversions hand these to Core's
 * static conversion methods.
 */
using System.Drawing;

using GMap.NET;
using GMap.NET.Internals;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.UI.Utility.Map;

namespace DRAREREX.BusinessLayer.Model.Map
{
    public class GeoPointConverter : ISmoothZoomPointConverter
    {
         public GeoPointConverter(int zoom, PointF position, Size size, PureProjection projection, Rectangle displayBounds)
        {
            _zoom = zoom;
            _projection = projection;
            // Half the view size, so 800 by 600 gives (400, 300); integer division drops the
            // remainder of odd sizes.
            _renderOffset = new GPoint((long)(size.Width / 2), (long)(size.Height / 2));
            _compensationOffset = projection.FromLatLngToPixel(position.ToPointLatLng(), zoom);
             _displayBounds = displayBounds;
        }

        #region ISmoothPointConverter

        public PointF FromLocalToMapPoint(Point point)
        {
            return Core.FromLocalToLatLng((long)point.X, (long)point.Y, _zoom, _projection, _renderOffset, _compensationOffset).ToPointF();
        }

        public Point FromMapPointToLocal(PointF point)
        {
            return Core.FromLatLngToLocal(point.ToPointLatLng(), _zoom, _projection, _renderOffset, _compensationOffset).ToPoint();
        }

        public Rectangle GetMapDisplayBounds()
        {
            return _displayBounds;
        }

        public Rectangle GetMapBounds()
        {
            GSize size = _projection.GetTileMatrixSizePixel(_zoom);
            PointF point1 = _projection.FromPixelToLatLng(0, 0, _zoom).ToPointF();
            PointF point2 = _projection.FromPixelToLatLng(size.Width, size.Height, _zoom).ToPointF();
            // The pixel corners of the whole tile matrix are turned into lat/lng and then back
            // into view pixels, giving the world's extent relative to this view.
            Point p1 = FromMapPointToLocal(point1);
            Point p2 = FromMapPointToLocal(point2);
            return new Rectangle(p1, new Size(p2.X - p1.X, p2.Y - p1.Y));
        }

        #endregion

        private readonly int _zoom;
        private readonly PureProjection _projection;
        private readonly GPoint _renderOffset;
        private readonly GPoint _compensationOffset;
        private readonly Rectangle _displayBounds;
     }
}
