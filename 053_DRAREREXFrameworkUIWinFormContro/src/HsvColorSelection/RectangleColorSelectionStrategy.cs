/*
 * Lets the user pick a pair of grayscale colors by clicking or dragging horizontally over an
 * image, where position along the width sets brightness. The base strategy supplies the corrected
 * points to SetSelectedColorArea, which turns each X into an HsvColor with zero hue and saturation
 * and stores it in ResultColorPair. It then repaints and raises the change notification, and
 * DrawSelectedColorArea outlines the chosen span in yellow.
 */
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.WinFormControls.HsvColorSelection
{
    internal class RectangleColorSelectionStrategy : BaseColorSelectionStrategy
    {
        internal RectangleColorSelectionStrategy(PictureBox sourceImage)
            : base(sourceImage) { }

        protected override void SetSelectedColorArea(Point firstPoint, Point secondPoint)
        {
            // A default HsvColor always counts as a change, so it is stored and still triggers a
            // repaint and notification even when it equals the stored value.
            bool shouldUpdate = false;

            var temp = getColorFromCoords(firstPoint);
            if (temp != ResultColorPair.First || temp == new HsvColor())
            {
                ResultColorPair.First = temp;
                shouldUpdate = true;
            }

            temp = getColorFromCoords(secondPoint);
            if (temp != ResultColorPair.Second || temp == new HsvColor())
            {
                ResultColorPair.Second = temp;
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
            // Nothing is outlined only when both ends are default colors; one set end is enough to
            // draw.
            if (colors.First == new HsvColor() && colors.Second == new HsvColor())
            {
                return;
            }

            var p = Pens.Yellow;
            // Two vertical edges and a top and bottom edge form a full-height rectangle between
            // the two selection X positions.
            g.DrawLine(p, SelectionStart.X, 0, SelectionStart.X, ImageSize.Height);
            g.DrawLine(p, SelectionEnd.X, 0, SelectionEnd.X, ImageSize.Height);
            g.DrawLine(p, SelectionStart.X, 0, SelectionEnd.X, 0);
            g.DrawLine(p, SelectionStart.X, ImageSize.Height, SelectionEnd.X, ImageSize.Height);
        }

        private HsvColor getColorFromCoords(Point p)
        {
            int width = PictureBox.Image.Width;
            // Brightness falls from left to right: with width 200, X=0 gives 1, X=50 gives 0.75
            // and X=200 gives 0; clamping covers points outside the image.
            float value = (float) (width - p.X)/width;
            value = MathHelper.FitToInterval(value, 0f, 1f);

            return new HsvColor(0, 0, value);
        }

        protected override Point CorrectClickPoint(Point point)
        {
            int width = PictureBox.Image.Width;
            // Clicks within the left border band snap to X=0 and clicks past 90% of the width snap
            // to the right edge, so the extremes are easy to hit; with width 200, X=185 becomes
            // 200.
            float left = VALUE_TO_LINK_TO_BORDER*width;
            float right = 0.9f*width;

            if (point.X < left)
            {
                return new Point(0, point.Y);
            }

            if (point.X > right)
            {
                return new Point(width, point.Y);
            }

            return base.CorrectClickPoint(point);
        }
    }
}
