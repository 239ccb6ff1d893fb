/*
 * Picks an HSV colour range on a round colour picture and draws the picked range over it.
 * SetSelectedColorArea maps two pixel points to HSV colours through [0,2] image coordinates and
 * HsvColor.GetHSVFromCoords. It snaps near-border saturation to 0 or 1 and stores the colours as
 * ResultColor.Min and Max. The picture is redrawn and the change event raised only when a bound
 * actually changes. DrawSelectedColorArea then outlines the range as a ring sector built from
 * HsvDataForRange.
 */
using Norvivio.Bl.Primitive;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using System.Drawing;
using System.Windows.Forms;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors.HsvColorSelection
{
    internal class RoundColorSelectionStrategy : BaseColorSelectionStrategy
    {
        #region constructors

        internal RoundColorSelectionStrategy(PictureBox sourceImage) : base(sourceImage)
        {
        }

        #endregion

        #region protected

        /// <summary>
        /// The first point becomes the range's Min and the second its Max, in that order.
        /// </summary>
        protected override void SetSelectedColorArea(Point firstPoint, Point secondPoint)
        {
            bool changed = false;
            var firstPointCoords = convertPointToHSVCoords(firstPoint);
            var newMin = correctSaturationOnBorders(HsvColor.GetHSVFromCoords(firstPointCoords.X,
                                                                              firstPointCoords.Y));
            if (newMin != ResultColor.Min)
            {
                ResultColor.Min = newMin;
                changed = true;
            }

            var secondPointCoords = convertPointToHSVCoords(secondPoint);
            var newMax = correctSaturationOnBorders(HsvColor.GetHSVFromCoords(secondPointCoords.X,
                                                                              secondPointCoords.Y));
            if (newMax != ResultColor.Max)
            {
                ResultColor.Max = newMax;
                changed = true;
            }

            // Invalidate and OnResultColorPairChanged run only on a real change, so moves that
            // give the same colours cause no redraw or event.
            if (changed)
            {
                PictureBox.Invalidate();
                OnResultColorPairChanged();
            }
        }

        protected override void DrawSelectedColorArea(Graphics g, Size imageSize, HsvColorRange colors)
        {
            var emptyColor = new HsvColor();
            // A default HsvColor in either bound means no range is set yet, and nothing is drawn.
            if (colors.Min == emptyColor || colors.Max == emptyColor)
            {
                //nothing to draw
                return;
            }

            // The circle is centred in the image, and its radius is half the image width.
            var center = new Point(imageSize.Width / 2, imageSize.Height / 2);
            var radius = imageSize.Width / 2f;
            var arcData = new HsvDataForRange(colors.Min, colors.Max, center, radius);
            var pen = Pens.Black;

            // The inner and outer arcs take their radii from the internal and external rectangles.
            // The two lines join their ends, closing the ring sector.
            radius = arcData.InternalRect.Width / 2;
            drawArc(g, radius, pen, center, arcData);

            radius = arcData.ExternalRect.Width / 2;
            drawArc(g, radius, pen, center, arcData);

            g.DrawLine(pen, arcData.StartMin, arcData.StartMax);
            g.DrawLine(pen, arcData.EndMin, arcData.EndMax);
        }

        #endregion

        #region private

        private static void drawArc(Graphics g, float radius, Pen pen, Point center, HsvDataForRange data)
        {
            // Arcs with a radius under one pixel are skipped.
            if (radius >= 1)
            {
                g.DrawArc(pen, new RectangleF(center.X - radius, center.Y - radius, radius * 2, radius * 2),
                          data.StartAngle, data.SweepAngle);
            }
        }

        private PointF convertPointToHSVCoords(Point point)
        {
            // A zero-size image would divide by zero, so it logs an error and returns the origin.
            if (ImageSize.Width == 0 || ImageSize.Height == 0)
            {
                Log.Error("Trying to get HSV coordinates for zero length control");
                return new PointF(0, 0);
            }

            // Each axis is scaled to the range 0–2. For example, point (150, 50) in a 200×200
            // image gives (1.5, 0.5).
            return new PointF(((float)point.X / ImageSize.Width) * 2, ((float)point.Y / ImageSize.Height) * 2);
        }

        /// <summary>
        /// Saturation of 0.9 or more becomes 1.0, and 0.1 or less becomes 0.0. For example, 0.93
        /// gives 1.0, 0.05 gives 0.0, and 0.5 stays. This lets the rim and the centre be picked
        /// exactly.
        /// </summary>
        private HsvColor correctSaturationOnBorders(HsvColor color)
        {
            var correctedColor = new HsvColor(color);
            if (correctedColor.Saturation >= 0.9f)
                correctedColor.Saturation = 1.0;
            if (correctedColor.Saturation <= 0.1f)
                correctedColor.Saturation = 0.0;

            return correctedColor;
        }
        #endregion
    }
}
