/*
 * Holds the size, padding, rectangle and alignment arithmetic shared by the layouts. Integer sizes
 * are combined per dimension with Math.Min and Math.Max. Padding is subtracted from or added to
 * rectangles. Float rectangles are compared through MathHelper at a fixed precision. Image and
 * item placement inside a container is computed from alignment or layout mode. Every method is
 * static and works on value copies of its inputs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Geometry;

namespace DRAREREX.Framework.UI.Layouts
{
    public static class LayoutUtils
    {
        public static readonly Size MaxSize = new Size(MAX_VALUE, MAX_VALUE);
        public static readonly Size InvalidSize = new Size(int.MinValue, int.MinValue);

        /// <summary>
        /// Passed as the precision argument to every MathHelper comparison in this class.
        /// </summary>
        public const Int32 FLOAT_COMPARE_PRECISION = 3;
        private const Int32 MAX_VALUE = 1000000;

        /// <summary>
        /// Takes the smaller value per dimension: (100,20) and (50,40) give (50,20).
        /// </summary>
        public static Size IntersectSizes(this Size size1, Size size2)
        {
            return new Size(Math.Min(size1.Width, size2.Width), Math.Min(size1.Height, size2.Height));
        }

        public static SizeF IntersectSizes(SizeF size1, SizeF size2)
        {
            return new SizeF(Math.Min(size1.Width, size2.Width), Math.Min(size1.Height, size2.Height));
        }

        /// <summary>
        /// Only an exact zero counts; a negative width or height returns false.
        /// </summary>
        public static Boolean IsZeroWidthOrHeight(Rectangle rectangle)
        {
            return (rectangle.Width == 0) || (rectangle.Height == 0);
        }

        /// <summary>
        /// Takes the larger value per dimension: (100,20) and (50,40) give (100,40).
        /// </summary>
        public static Size UnionSizes(Size size1, Size size2)
        {
            return new Size(Math.Max(size1.Width, size2.Width), Math.Max(size1.Height, size2.Height));
        }

        public static SizeF UnionSizes(SizeF size1, SizeF size2)
        {
            return new SizeF(Math.Max(size1.Width, size2.Width), Math.Max(size1.Height, size2.Height));
        }

        /// <summary>
        /// A zero dimension is read as having no limit. Size is a struct, so only the local copy is
        /// changed and returned.
        /// </summary>
        public static Size ConvertZeroToUnbounded(Size size)
        {
            if (size.Width == 0)
            {
                size.Width = MaxSize.Width;
            }
            if (size.Height == 0)
            {
                size.Height = MaxSize.Height;
            }
            return size;
        }

        /// <summary>
        /// Taking the maximum with (0,0) raises each negative dimension to zero: (-5,7) gives
        /// (0,7).
        /// </summary>
        public static Size ConvertNegativeToZero(Size size)
        {
            return UnionSizes(size, Size.Empty);
        }

        /// <summary>
        /// Moves the origin in by the left and top padding. It then shrinks the size by the
        /// combined left+right and top+bottom padding.
        /// </summary>
        private static Rectangle DeflateRect(Rectangle rect, Padding padding)
        {
            rect.X += padding.Left;
            rect.Y += padding.Top;
            rect.Width -= padding.Horizontal;
            rect.Height -= padding.Vertical;
            return rect;
        }

        public static Rectangle InflateRect(Rectangle rect, Padding padding)
        {
            // Subtracting from Padding.Empty negates every side, so deflating by it grows the
            // rectangle. For example, (10,10,100,50) with 5 on all sides gives (5,5,110,60).
            return DeflateRect(rect, Padding.Empty - padding);
        }

        /// <summary>
        /// Steps rect to the next slot in a left-to-right, top-to-bottom grid inside bounds and
        /// returns false when no slot remains. Example: with bounds (0,0,100,100) and rect
        /// (60,0,30,30), the next right edge would be 120, past 100. The next row's bottom would be
        /// 60, which fits, so rect moves to (0,30).
        /// </summary>
        public static Boolean MoveRect(this RectangleF bounds, ref RectangleF rect)
        {
            Boolean success = false;
            // rect.Right + rect.Width is where the right edge would land after a one-width step to
            // the right.
            if (MathHelper.FloatCompare(rect.Right + rect.Width, bounds.Right,
                FLOAT_COMPARE_PRECISION) > 0)
            {
                // Wrapping is allowed only if the rect's bottom, one row lower, still lies within
                // bounds; otherwise rect is left untouched.
                if (MathHelper.FloatCompare(rect.Bottom + rect.Height, bounds.Bottom,
                    FLOAT_COMPARE_PRECISION) <= 0)
                {
                    rect.Location = new PointF(bounds.Left, rect.Top + rect.Height);
                    success = true;
                }
            }
            else
            {
                rect.Offset(rect.Width, 0);
                success = true;
            }
            return success;
        }

        /// <summary>
        /// Each of X, Y, Width and Height must match within the shared precision.
        /// </summary>
        public static Boolean RectangleEquals(this RectangleF rect1, RectangleF rect2)
        {
            return MathHelper.FloatEqual(rect1.X, rect2.X, FLOAT_COMPARE_PRECISION)
                && MathHelper.FloatEqual(rect1.Y, rect2.Y, FLOAT_COMPARE_PRECISION)
                && MathHelper.FloatEqual(rect1.Width, rect2.Width, FLOAT_COMPARE_PRECISION)
                && MathHelper.FloatEqual(rect1.Height, rect2.Height, FLOAT_COMPARE_PRECISION);
        }

        /// <summary>
        /// A rectangle counts as non-empty only when both width and height compare greater than
        /// zero. Zero or negative dimensions, or ones within precision of zero, make it empty.
        /// </summary>
        public static Boolean IsRectangleEmpty(this RectangleF rect)
        {
            return !((MathHelper.FloatCompare(rect.Width, 0, FLOAT_COMPARE_PRECISION) > 0)
                && (MathHelper.FloatCompare(rect.Height, 0, FLOAT_COMPARE_PRECISION) > 0));
        }

        public static Boolean IsRectangleIntersectEmpty(this RectangleF rect1, RectangleF rect2)
        {
            // Rectangles that merely touch along an edge intersect with zero width or height, so
            // they also count as empty.
            return IsRectangleEmpty(RectangleF.Intersect(rect1, rect2));
        }

        /// <summary>
        /// Returns the image's offset from the container's top-left corner. Centred axes use
        /// integer division, so container 100x50 and image 30x20 with MiddleCenter give (35,15). An
        /// image larger than the container gets negative offsets. An unlisted alignment falls back
        /// to (0,0).
        /// </summary>
        public static Point GetImageLocation(ContentAlignment imageAlign, Size containerSize, Size imageSize)
        {
            switch (imageAlign)
            {
                case ContentAlignment.BottomLeft:
                    return new Point(0, (containerSize.Height - imageSize.Height));
                case ContentAlignment.BottomCenter:
                    return new Point((containerSize.Width - imageSize.Width) / 2, (containerSize.Height - imageSize.Height));
                case ContentAlignment.BottomRight:
                    return new Point((containerSize.Width - imageSize.Width), (containerSize.Height - imageSize.Height));
                case ContentAlignment.MiddleLeft:
                    return new Point(0, (containerSize.Height - imageSize.Height) / 2);
                case ContentAlignment.MiddleCenter:
                    return new Point((containerSize.Width - imageSize.Width) / 2, (containerSize.Height - imageSize.Height) / 2);
                case ContentAlignment.MiddleRight:
                    return new Point((containerSize.Width - imageSize.Width), (containerSize.Height - imageSize.Height) / 2);
                case ContentAlignment.TopLeft:
                    return new Point(0, 0);
                case ContentAlignment.TopCenter:
                    return new Point((containerSize.Width - imageSize.Width) / 2, 0);
                case ContentAlignment.TopRight:
                    return new Point((containerSize.Width - imageSize.Width), 0);
                default:
                    return new Point(0, 0);
            }
        }

        /// <summary>
        /// With an empty image size, bounds are returned unchanged. Otherwise the rectangle keeps
        /// the bounds location unless a mode below recomputes X or Y.
        /// </summary>
        public static Rectangle CalculateImageRectangle(Rectangle bounds, Size imageSize, ImageLayoutType imageLayout, Boolean fit = true)
        {
            var rect = bounds;

            if (imageSize != Size.Empty)
            {
                var schemeSize = bounds.Size;
                switch (imageLayout)
                {
                    case ImageLayoutType.None:
                    case ImageLayoutType.Tile:
                        rect.Size = imageSize;
                        return rect;

                    case ImageLayoutType.Center:
                        rect.Size = imageSize;
                        // The centring offsets come from the bounds size alone, so they are
                        // measured from (0,0), not from bounds.X and bounds.Y.
                        rect.X = (schemeSize.Width - rect.Width) / 2;
                        rect.Y = (schemeSize.Height - rect.Height) / 2;
                        return rect;

                    case ImageLayoutType.Stretch:
                        rect.Size = schemeSize;
                        return rect;

                    // Zoom keeps the aspect ratio. Example: bounds (0,0,200,100) and image 400x100
                    // give ratioX 0.5 and ratioY 1. Width is the tighter fit, so the result is
                    // width 200, height (int)(100*0.5+0.5)=50, Y=(100-50)/2=25.
                    case ImageLayoutType.Zoom:
                        float ratioX = (float)bounds.Width / imageSize.Width;
                        float ratioY = (float)bounds.Height / imageSize.Height;
                        // With fit false, the height branch is always taken, so the image fills
                        // the bounds height and its width may exceed the bounds width.
                        if (ratioX < ratioY && fit)
                        {
                            rect.Width = bounds.Width;
                            rect.Height = (int)(imageSize.Height * ratioX + 0.5);
                            // When bounds.Y is negative, Y stays at bounds.Y instead of being
                            // recentred; the X branch below works the same way.
                            if (bounds.Y >= 0)
                            {
                                rect.Y = (schemeSize.Height - rect.Height) / 2;
                            }
                        }
                        else
                        {
                            rect.Height = bounds.Height;
                            rect.Width = (int)(imageSize.Width * ratioY + 0.5);
                            if (bounds.X >= 0)
                            {
                                rect.X = (schemeSize.Width - rect.Width) / 2;
                            }
                        }
                        return rect;
                }
            }
            return rect;
        }

        /// <summary>
        /// Insets the cell by the margin and clamps the resulting width and height at zero, so a
        /// margin wider than the cell yields a zero-sized item.
        /// </summary>
        public static RectangleF LayoutItemRect(RectangleF cellRect, Padding margin)
        {
            return new RectangleF(cellRect.Left + margin.Left, cellRect.Top + margin.Top,
                Math.Max(cellRect.Width - margin.Horizontal, 0), Math.Max(cellRect.Height - margin.Vertical, 0));
        }

        /// <summary>
        /// Places an item inside a container along both axes: the margin is applied first, the item
        /// size is capped, and each axis is aligned on its own.
        /// </summary>
        public static Box GetBounds(Box containerRect, Vertex itemSize, Alignment itemAlignment, Padding margin = default)
        {
            containerRect.Adjust(
                new Vertex(margin.Left, margin.Top),
                new Vertex(margin.Right, margin.Bottom));
            // The item is capped to the adjusted container size on each axis before placement.
            itemSize = Vertex.Min(itemSize, containerRect.Size);
            var location = new Vertex();
            // Index 0 and 1 select the two axes of the Vertex and Alignment indexers.
            for (int index = 0; index < 2; index++)
            {
                switch (itemAlignment[index])
                {
                    case StringAlignment.Center:
                        // Center puts the item's midpoint on the container's centre; Far aligns
                        // its far edge with Second; any other value aligns it with First.
                        location[index] = containerRect.Center[index] - itemSize[index] / 2;
                        break;
                    case StringAlignment.Far:
                        location[index] = containerRect.Second[index] - itemSize[index];
                        break;
                    default:
                        location[index] = containerRect.First[index];
                        break;
                }
            }
            return Box.FromPointAndSize(location, itemSize);
        }
    }
}
