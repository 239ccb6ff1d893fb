namespace DRAREREX.Framework.UI.Utility.Map
{
    /// <summary>
    /// A geographic rectangle: longitudes from Left to Right, latitudes from Bottom to Top.
    /// </summary>
    public struct RectLatLng
    {
        public double Left { get; }
        public double Top { get; }
        public double Right { get; }
        public double Bottom { get; }

        public RectLatLng(double left, double top, double right, double bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }
    }
}
