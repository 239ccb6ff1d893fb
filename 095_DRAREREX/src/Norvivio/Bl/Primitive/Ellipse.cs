namespace Norvivio.Bl.Primitive
{
    /// <summary>
    /// The ellipse message (centre and the two radii) seen as the desktop ellipse.
    /// </summary>
    public sealed partial class Ellipse
    {
        public Ellipse(DRAREREX.Framework.Utility.EllipsF ellipse) : this()
        {
            Center = new Point(ellipse.Center);
            Xr = ellipse.XRadius;
            Yr = ellipse.YRadius;
        }

        /// <summary>
        /// A message without a centre gives the ellipse at the origin.
        /// </summary>
        public static explicit operator DRAREREX.Framework.Utility.EllipsF(Ellipse ellipse)
        {
            var center = ellipse.Center == null ? System.Drawing.PointF.Empty : (System.Drawing.PointF)ellipse.Center;
            return new DRAREREX.Framework.Utility.EllipsF(center, (float)ellipse.Xr, (float)ellipse.Yr);
        }
    }
}
