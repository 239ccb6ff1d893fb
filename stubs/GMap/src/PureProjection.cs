// Stand-in for GMap.NET's projections (the map library is not served by any registry): the spherical Mercator
// projection of 256-pixel tiles that web map tiles use, with real math.
using System;
using DRAREREX.Framework.UI.Utility.Map;

namespace GMap.NET
{
    public abstract class PureProjection
    {
        public abstract GSize TileSize { get; }

        public abstract RectLatLng Bounds { get; }

        public abstract GPoint FromLatLngToPixel(PointLatLng point, int zoom);

        public abstract PointLatLng FromPixelToLatLng(long x, long y, int zoom);

        public GSize GetTileMatrixSizePixel(int zoom)
        {
            long size = TileSize.Width << zoom;
            return new GSize(size, size);
        }

        /// <summary>
        /// Metres on the ground that one pixel covers at the latitude.
        /// </summary>
        public abstract double GetGroundResolution(int zoom, double latitude);
    }

    public class MercatorProjection : PureProjection
    {
        public static readonly MercatorProjection Instance = new MercatorProjection();

        private const double MIN_LATITUDE = -85.05112878;
        private const double MAX_LATITUDE = 85.05112878;
        private const double EARTH_RADIUS = 6378137;

        public override GSize TileSize { get; } = new GSize(256, 256);

        public override RectLatLng Bounds { get; } = new RectLatLng(-180, MAX_LATITUDE, 180, MIN_LATITUDE);

        public override GPoint FromLatLngToPixel(PointLatLng point, int zoom)
        {
            double lat = clip(point.Lat, MIN_LATITUDE, MAX_LATITUDE);
            double lng = clip(point.Lng, -180, 180);
            double x = (lng + 180) / 360;
            double sinLatitude = Math.Sin(lat * Math.PI / 180);
            double y = 0.5 - Math.Log((1 + sinLatitude) / (1 - sinLatitude)) / (4 * Math.PI);
            long mapSize = GetTileMatrixSizePixel(zoom).Width;
            return new GPoint((long)clip(x * mapSize + 0.5, 0, mapSize - 1), (long)clip(y * mapSize + 0.5, 0, mapSize - 1));
        }

        public override PointLatLng FromPixelToLatLng(long x, long y, int zoom)
        {
            double mapSize = GetTileMatrixSizePixel(zoom).Width;
            double xx = clip(x, 0, mapSize - 1) / mapSize - 0.5;
            double yy = 0.5 - clip(y, 0, mapSize - 1) / mapSize;
            return new PointLatLng(90 - 360 * Math.Atan(Math.Exp(-yy * 2 * Math.PI)) / Math.PI, 360 * xx);
        }

        public override double GetGroundResolution(int zoom, double latitude)
        {
            return Math.Cos(latitude * Math.PI / 180) * 2 * Math.PI * EARTH_RADIUS / GetTileMatrixSizePixel(zoom).Width;
        }

        private static double clip(double n, double min, double max) => Math.Min(Math.Max(n, min), max);
    }
}
