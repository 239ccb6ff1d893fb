namespace Norvivio.Bl.Primitive
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Drawing;

    /// <summary>
    /// The sectored rectangle message (a counting zone and its two sectors) as the detectors tab edits it: each
    /// sector's bounding rays are unit vectors from the zone's centre in screen coordinates (y down), and the
    /// message keeps their angles on the trigonometric circle.
    /// </summary>
    public sealed partial class SectoredRectangle
    {
        /// <summary>
        /// The four rays, first and second sector in turn, for the sector editor (111 DetectorRectangleWithSectorsBuilder).
        /// </summary>
        public IEnumerable<PointF> GetSectorsPoints()
        {
            foreach (var sector in new[] { Sector1 ?? new Sector(), Sector2 ?? new Sector() })
            {
                yield return getRay(sector.StartAngle);
                yield return getRay(sector.FinishAngle);
            }
        }

        /// <summary>
        /// Takes the four rays back from the editor (111 DetectorRectangleWithSectorsPrimitiveController); offset is
        /// the angle between the editor's zero (straight up) and the trigonometric circle's (along X).
        /// </summary>
        public void SetSectors(IList<PointF> rays, double offset)
        {
            Sector1 = new Sector { StartAngle = getAngle(rays[0], offset), FinishAngle = getAngle(rays[1], offset) };
            Sector2 = new Sector { StartAngle = getAngle(rays[2], offset), FinishAngle = getAngle(rays[3], offset) };
        }

        private static PointF getRay(double angle)
        {
            return new PointF((float)Math.Cos(angle), (float)-Math.Sin(angle));
        }

        private static double getAngle(PointF ray, double offset)
        {
            // The editor measures from straight up towards +X; the circle from +X towards up.
            double angle = offset - Math.Atan2(ray.X, -ray.Y);
            return angle < 0 ? angle + 2 * Math.PI : angle % (2 * Math.PI);
        }
    }

    /// <summary>
    /// The vertical line segment message (one X and two Y).
    /// </summary>
    public sealed partial class VerticalLineSegment
    {
        /// <summary>
        /// A segment without length, such as a message whose coordinates were never set.
        /// </summary>
        public bool IsEmpty => Y1 == Y2;
    }
}
