/*
 * Maps a horizontal drag across the image to a range of HSV colours whose first two components are
 * zero and whose third falls from 1 at the left edge to 0 at the right. The start point sets
 * ResultColor.Min and the end point sets ResultColor.Max, and only X matters. Clicks near either
 * edge snap onto that edge. The chosen span is outlined in yellow over the full image height.
 */
using System.Drawing;
using System.Windows.Forms;
using Norvivio.Bl.Primitive;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors.HsvColorSelection
{
    class RectangleColorSelectionStrategy : BaseColorSelectionStrategy
    {
        internal RectangleColorSelectionStrategy(PictureBox sourceImage)
            : base(sourceImage)
        {
        }

        protected override void SetSelectedColorArea(Point firstPoint, Point secondPoint)
        {
            // Set when either bound changes; only then is the box repainted and
            // ResultColorPairChanged raised, so moves within the same column raise no event unless
            // a bound is default.
            var hasResult = false;

            var gradientRectangleMinColor = getColorFromCoords(firstPoint);
            var resultMin = ResultColor.Min;
            var resultMax = ResultColor.Max;

            // A default HsvColor always counts as a change, even when ResultColor already holds
            // it.
            if (gradientRectangleMinColor != resultMin ||
                gradientRectangleMinColor == new HsvColor())
            {
                ResultColor.Min = gradientRectangleMinColor;
                hasResult = true;
            }

            var gradientRectangleMaxColor = getColorFromCoords(secondPoint);

            if (gradientRectangleMaxColor != resultMax ||
                gradientRectangleMaxColor == new HsvColor())
            {
                ResultColor.Max = gradientRectangleMaxColor;
                hasResult = true;
            }

            if (hasResult)
            {
                PictureBox.Invalidate();
                OnResultColorPairChanged();
            }
        }

        protected override void DrawSelectedColorArea(Graphics g, Size imageSize, HsvColorRange colors)
        {
            var emptyColor = new HsvColor();

            // Nothing is drawn while both bounds are default, as after ClearSelection.
            if (colors.Min == emptyColor && colors.Max == emptyColor)
            {
                return;
            }

            var boundsPen = Pens.Yellow;

            // Draws from the stored selection points rather than from the colours, so the outline
            // follows the corrected mouse X; Y is ignored and the outline spans the full height.
            g.DrawLine(boundsPen, SelectionStart.X, 0, SelectionStart.X, ImageSize.Height);

            g.DrawLine(boundsPen, SelectionEnd.X, 0, SelectionEnd.X, ImageSize.Height);

            g.DrawLine(boundsPen, SelectionStart.X, 0, SelectionEnd.X, 0);

            g.DrawLine(boundsPen, SelectionStart.X, ImageSize.Height, SelectionEnd.X, ImageSize.Height);
        }

        private HsvColor getColorFromCoords(Point p)
        {
            var maxX = PictureBox.Image.Width;
            // Example with a width of 160: X 40 gives (160-40)/160 = 0.75, X 0 gives 1 and X 160
            // gives 0; the value is then fitted into the interval 0 to 1.
            var z = (float)(maxX - p.X) / maxX;

            z = MathHelper.FitToInterval(z, 0, 1);

            return new HsvColor(0, 0, z);
        }

        protected override Point CorrectClickPoint(Point point)
        {
            var width = PictureBox.Image.Width;

            // With a width of 160, X below 16 snaps to 0 and X above 144 snaps to 160, so the end
            // values 1 and 0 are easy to reach.
            float minX = VALUE_TO_LINK_TO_BORDER * width;
            float maxX = (1 - VALUE_TO_LINK_TO_BORDER) * width;

            if (point.X < minX)
            {
                return new Point(0, point.Y);
            }

            if (point.X > maxX)
            {
                return new Point(width, point.Y);
            }

            return base.CorrectClickPoint(point);
        }
    }
}
