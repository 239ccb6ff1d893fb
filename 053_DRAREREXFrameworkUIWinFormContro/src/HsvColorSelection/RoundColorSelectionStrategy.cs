/*
 * Lets the user pick a range of colors on a round hue–saturation wheel. SetSelectedColorArea
 * scales each pixel point into the wheel's coordinates, where a full image side spans 0 to 2. It
 * builds a color from those coordinates and snaps saturation near the center or rim, then repaints
 * and notifies only if either end changed. DrawSelectedColorArea outlines the chosen sector
 * between two radii, using geometry computed by HsvDataForRange.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.WinFormControls.HsvColorSelection
{
    internal class RoundColorSelectionStrategy : BaseColorSelectionStrategy
    {
        internal RoundColorSelectionStrategy(PictureBox sourceImage)
            : base(sourceImage) { }

        protected override void SetSelectedColorArea(Point firstPoint, Point secondPoint)
        {
            bool shouldUpdate = false;

            PointF point = convertPointToHSVCoords(firstPoint);
            HsvColor color = correctSaturationOnBorders(HsvColor.GetHSVFromCoords(point.X, point.Y));

            // Unlike the rectangular picker, an unchanged color here never forces an update.
            if (color != ResultColorPair.First)
            {
                ResultColorPair.First = color;
                shouldUpdate = true;
            }

            point = convertPointToHSVCoords(secondPoint);
            color = correctSaturationOnBorders(HsvColor.GetHSVFromCoords(point.X, point.Y));

            if (color != ResultColorPair.Second)
            {
                ResultColorPair.Second = color;
                shouldUpdate = true;
            }

            if (shouldUpdate)
            {
                PictureBox.Invalidate();
                OnResultColorPairChanged();
            }
        }

        protected override void DrawSelectedColorArea(Graphics g, Size imageSize, Pair<HsvColor, HsvColor> colors)
        {
            // The sector is drawn only when both ends are set, since its angles and radii need
            // both colors.
            if (colors.First == new HsvColor() || colors.Second == new HsvColor())
            {
                return;
            }

            // The wheel is assumed to fill the image, so its radius is half the width and both
            // arcs share the image center.
            var center = new Point(imageSize.Width/2, imageSize.Height/2);
            var radius = imageSize.Width/2f;

            var data = new HsvDataForRange(colors.First, colors.Second, center, radius);
            var pen = Pens.Black;

            radius = data.InternalRect.Width/2f;
            // The inner arc comes from InternalRect and the outer one from ExternalRect; the two
            // lines close the sector at its start and end angles.
            drawArc(g, radius, pen, center, data);

            radius = data.ExternalRect.Width/2f;
            drawArc(g, radius, pen, center, data);

            g.DrawLine(pen, data.StartMin, data.StartMax);
            g.DrawLine(pen, data.EndMin, data.EndMax);
        }

        private static void drawArc(Graphics g, float radius, Pen pen, Point center, HsvDataForRange data)
        {
            // Arcs under one pixel are skipped, such as an inner radius of zero when the range
            // starts at the center.
            if (radius >= 1)
            {
                g.DrawArc(pen, new RectangleF(center.X - radius, center.Y - radius, radius*2, radius*2),
                          data.StartAngle, data.SweepAngle);
            }
        }

        private PointF convertPointToHSVCoords(Point point)
        {
            // A zero-sized image would divide by zero, so the error is logged and the origin is
            // returned.
            if (ImageSize.Width == 0 || ImageSize.Height == 0)
            {
                Log.Error("Trying to get HSV coordinates for zero length control");
                return new PointF(0, 0);
            }

            // Each axis maps to 0..2: on a 100×100 image, the point (50, 25) becomes (1, 0.5), the
            // center column halfway up.
            return new PointF(point.X/(float) ImageSize.Width*2, point.Y/(float) ImageSize.Height*2);
        }

        private HsvColor correctSaturationOnBorders(HsvColor color)
        {
            HsvColor editableColor = color;
            // Saturation at or above 0.9 snaps to the rim and saturation at or below the border
            // threshold snaps to the center, so pure and gray colors are easy to reach.
            if (editableColor.Saturation >= 0.9f)
            {
                editableColor.Saturation = 1;
            }
            if (editableColor.Saturation <= VALUE_TO_LINK_TO_BORDER)
            {
                editableColor.Saturation = 0;
            }

            return editableColor;
        }

        private static Rectangle shiftToUserCoordinates(Size bitmapSize, RectangleF rectangle)
        {
            // This reverses the wheel scaling: coordinates in 0..2 are halved and multiplied by
            // the bitmap size, so X=1 on a 100-wide bitmap lands at 50.
            var location = new Point(Convert.ToInt32(rectangle.X/2*bitmapSize.Width),
                                     Convert.ToInt32(rectangle.Y/2*bitmapSize.Height));
            var size = new Size(Convert.ToInt32(rectangle.Width/2*bitmapSize.Width),
                                Convert.ToInt32(rectangle.Height/2*bitmapSize.Height));

            return new Rectangle(location, size);
        }

        private static Point shiftToUserCoordinates(Size bitmapSize, PointF point)
        {
            return new Point(Convert.ToInt32(point.X/2*bitmapSize.Width),
                             Convert.ToInt32(point.Y/2*bitmapSize.Height));
        }
    }
}
