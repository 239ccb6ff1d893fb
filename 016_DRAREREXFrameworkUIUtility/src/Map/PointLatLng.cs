using System.Drawing;

namespace DRAREREX.Framework.UI.Utility.Map
{
    /// <summary>
    /// A geographic point. As a map position (PointF) its longitude is X and its latitude Y.
    /// </summary>
    public struct PointLatLng
    {
        public double Lat { get; set; }
        public double Lng { get; set; }

        public PointLatLng(double lat, double lng)
        {
            Lat = lat;
            Lng = lng;
        }

        public PointF ToPointF()
        {
            return new PointF((float)Lng, (float)Lat);
        }
    }

    public static class PointLatLngExtensions
    {
        public static PointLatLng ToPointLatLng(this PointF point)
        {
            return new PointLatLng(point.Y, point.X);
        }
    }
}
