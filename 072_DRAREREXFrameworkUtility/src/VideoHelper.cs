using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;

namespace DRAREREX.Framework.Utility
{
    /// <summary>
    /// Static geometry and image helpers. Sizes are fitted, rotated and measured in floats;
    /// Convert.ToInt32 rounds them back to int.
    /// </summary>
    public static class VideoHelper
    {
        private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext("VideoHelper");

        /// <summary>
        /// Correct video size in according to aspect ratio.
        /// </summary>
        /// <param name="sizeToCorrect">Original size of video.</param>
        /// <param name="aspectRatio">Original aspect ratio of video.</param>
        public static Size CorrectVideoSize(Size sizeToCorrect, float aspectRatio)
        {
            // Convert.ToInt32 rounds to the nearest integer and sends halves to the even neighbour
            // (1279.5 gives 1280, 720.5 gives 720). It does not truncate.
            var menditionSize = CorrectVideoSize(sizeToCorrect.Width, sizeToCorrect.Height, aspectRatio);
            return new Size(Convert.ToInt32(menditionSize.Width), Convert.ToInt32(menditionSize.Height));
        }

        /// <summary>
        /// Correct video size in according to aspect ratio.
        /// </summary>
        /// <param name="width">Original width of video.</param>
        /// <param name="height">Original height of video.</param>
        /// <param name="aspectRatio">Original aspect ratio of video.</param>
        public static SizeF CorrectVideoSize(float width, float height, float aspectRatio)
        {
            // Negative input is logged and clamped to zero instead of throwing, so the result is
            // never negative.
            if (width < 0)
            {
                Log.Error($"Width must be non-negative number. width = {width}");
                width = 0;
            }
            if (height < 0)
            {
                Log.Error($"height must be non-negative number. height = {height}");
                height = 0;
            }

            // A ratio at or near zero, compared to 3 decimal places, leaves the size unchanged.
            // This also keeps width / aspectRatio from dividing by zero.
            if (MathHelper.FloatCompare(aspectRatio, 0, 3) <= 0)
            {
                Log.Warn($"Aspect ratio is less or near to zero. aspectRatio = {aspectRatio}");
            }
            else if (width > 0 || height > 0)
            {
                // The result fits inside the given box: only the dimension that is too large
                // shrinks, and nothing grows. 1920x1080 at 4/3 gives 1440x1080. 1280x1024 at 16/9
                // gives 1280x720.
                if (height * aspectRatio < width)
                    width = height * aspectRatio;
                else
                    height = width / aspectRatio;
            }

            return new SizeF(width, height);
        }
        
        /// <summary>
        /// Get aspect ratio (w/h) of size.
        /// </summary>
        /// <param name="size">Size.</param>
        public static float GetAspectRatio(Size size)
        {
            // Zero width is allowed and gives 0. Height must be positive because it is the
            // divisor.
            if (size.Width < 0 || size.Height <= 0)
            {
                Guard.ThrowValueNotSupported(size, "size", "size.Width must be >= 0 and size.Height must > 0.");
            }
            
            return ((float) size.Width) / size.Height;
        }

        /// <summary>
        /// Aspect ratio (w/h) of size, as GetAspectRatio.
        /// </summary>
        public static float Ratio(this Size size)
        {
            return GetAspectRatio(size);
        }

        /// <summary>
        /// Calculation of width and height of rotated rectangle
        /// </summary>
        /// <param name="size">Size of rectangle before rotating.</param>
        /// <param name="angleDegree">Angle of rotation.</param>
        /// <returns></returns>
        public static SizeF CalcRotateSize(Size size, int angleDegree)
        {
            // This computes the axis-aligned bounding box of the rotated rectangle. Abs makes
            // negative angles and angles past 90 give positive sizes. 100x50 at 90 gives 50x100;
            // at 45 both sides are 150 * 0.7071 = 106.07.
            double angleRadians = MathHelper.ConvertDegreesToRadians(angleDegree);
            double sinTheta = Math.Abs(Math.Sin(angleRadians));
            double cosTheta = Math.Abs(Math.Cos(angleRadians));

            double newW = size.Height * sinTheta + size.Width * cosTheta;
            double newH = size.Height * cosTheta + size.Width * sinTheta;
            return new SizeF(Convert.ToSingle(newW), Convert.ToSingle(newH));
        }

        /// <summary>
        /// Rotating vector around zero point.
        /// </summary>
        /// <param name="v">Vector.</param>
        /// <param name="angleDegree">Rotation angle in degree.</param>
        public static SizeF CalcRotateVector(SizeF v, int angleDegree)
        {
            // The signs are kept, so direction matters. (1,0) at 90 becomes (0,1). With Y growing
            // downward, as in System.Drawing, a positive angle turns clockwise on screen.
            double angleRadians = MathHelper.ConvertDegreesToRadians(angleDegree);
            double sinTheta = Math.Sin(angleRadians);
            double cosTheta = Math.Cos(angleRadians);

            double newW = v.Width * cosTheta - v.Height * sinTheta;
            double newH = v.Width * sinTheta + v.Height * cosTheta;
            return new SizeF(Convert.ToSingle(newW), Convert.ToSingle(newH));
        }
        
        /// <summary>
        /// Get size of rectangle before rotating.
        /// </summary>
        /// <param name="rotatedSize">Width and height of rotated rectangle.</param>
        /// <param name="angleDegree">Angle of rotation in degree.</param>
        public static SizeF CalcSizeBeforeRotate(Size rotatedSize, int angleDegree)
        {
            // This inverts CalcRotateSize by solving W = w*cos + h*sin and H = w*sin + h*cos for w
            // and h. A rotated 50x100 at 90 gives back 100x50.
            var angleRadians = MathHelper.ConvertDegreesToRadians(angleDegree);
            var sinTheta = Math.Abs(Math.Sin(angleRadians));
            var cosTheta = Math.Abs(Math.Cos(angleRadians));
            
            var det = Math.Pow(sinTheta, 2) - Math.Pow(cosTheta, 2);
            // det is zero at odd multiples of 45 degrees, where the system has no single solution
            // and near which it blows up. A square with side W / sqrt(2) is returned instead: W =
            // 100 gives 70.71x70.71.
            if (Math.Round(det, 6) == 0)
            {
                var side = rotatedSize.Width / Math.Sqrt(2);
                return new SizeF((float) side, (float) side);
            }
            
            var w = rotatedSize.Width;
            var h = rotatedSize.Height;
            
            var width = (h * sinTheta - w * cosTheta) / det;
            var height = (w * sinTheta - h * cosTheta) / det;

            return new SizeF((float) width, (float) height);
        }
        
        /// <summary>
        /// Return true if screen is wide.
        /// </summary>
        /// <param name="screenBounds">Screen bounds.</param>
        public static bool IsScreenWide(Rectangle screenBounds)
        {
            float width = screenBounds.Width;
            float height = screenBounds.Height;

            // True only when the screen is wider than 4:3, compared to 6 decimal places. 1920x1080
            // (1.778) is wide; 1024x768 is not.
            return MathHelper.FloatCompare(width/height, 4f/3, 6) > 0 ;
        }

        public static Point CalculateLocationOfCenteredControl(Rectangle containerBounds, Size controlSize)
        {
            // Integer division truncates, so (100 - 51) / 2 = 24. Negative positions are clamped
            // to absolute 0, not to the container's origin.
            int x = containerBounds.X + (containerBounds.Width - controlSize.Width) / 2;
            if (x < 0)
            {
                x = 0;
            }

            int y = containerBounds.Y + (containerBounds.Height - controlSize.Height) / 2;
            if (y < 0)
            {
                y = 0;
            }

            return new Point(x, y);
        }

        /// <summary>
        /// Calculate distance by points in two dimensions.
        /// </summary>
        public static double DistanceBetweenTwoPoints(PointF point1, PointF point2)
        {
            double deltaX = point1.X - point2.X;
            double deltaY = point1.Y - point2.Y;
            return Math.Sqrt(deltaX * deltaX + deltaY * deltaY);
        }

        /// <summary>
        /// Calculate distance by line segment and point perpendicular.
        /// </summary>
        public static double DistanceBetweenLineSegmentAndPoint(Point segmentBegin, Point segmentEnd, Point checkedPoint)
        {
            PointF intersectionPoint;
            // This is the shortest distance to the segment: the perpendicular foot when it lies on
            // the segment, otherwise the nearer endpoint.
            if (canDropPerpendicular(segmentBegin, segmentEnd, checkedPoint, out intersectionPoint))
            {
                return DistanceBetweenTwoPoints(checkedPoint, intersectionPoint);
            }
            return Math.Min(DistanceBetweenTwoPoints(checkedPoint, segmentBegin), DistanceBetweenTwoPoints(checkedPoint, segmentEnd));
        }

        /// <summary>
        /// Computing the shifts between the points of a line segment and point.
        /// </summary>
        /// <param name="segmentBegin">line segment starting point</param>
        /// <param name="segmentEnd">line segment end point</param>
        /// <param name="checkedPoint">point that is verified</param>
        /// <returns>Width property is responsible for X axis, the Height - for Y</returns>
        public static SizeF ShiftsBetweenLineSegmentAndPoint(PointF segmentBegin, PointF segmentEnd, PointF checkedPoint)
        {
            PointF intersectionPoint;
            //can drop perpendicular to line segment
            if (canDropPerpendicular(segmentBegin, segmentEnd, checkedPoint, out intersectionPoint))
            {
                return new SizeF(Math.Abs(checkedPoint.X - intersectionPoint.X),
                    Math.Abs(checkedPoint.Y - intersectionPoint.Y));
            }
            //if we in our entry close to first side
            if (DistanceBetweenTwoPoints(checkedPoint, segmentBegin) < DistanceBetweenTwoPoints(checkedPoint, segmentEnd))
            {
                return new SizeF(Math.Abs(checkedPoint.X - segmentBegin.X), Math.Abs(checkedPoint.Y - segmentBegin.Y));
            }

            return new SizeF(Math.Abs(checkedPoint.X - segmentEnd.X), Math.Abs(checkedPoint.Y - segmentEnd.Y));
        }

        /// <summary>
        /// Vertical and horizontal segments are handled first: a slope of infinity or zero would
        /// break a and -1 / a below. Endpoints count as on the segment.
        /// </summary>
        private static bool canDropPerpendicular(PointF segmentBegin, PointF segmentEnd, PointF checkedPoint, out PointF intersectionPoint)
        {
            if (MathHelper.FloatEqual(segmentBegin.X, segmentEnd.X, 6))
            {
                var minY = Math.Min(segmentBegin.Y, segmentEnd.Y);
                var maxY = Math.Max(segmentBegin.Y, segmentEnd.Y);
                if (minY <= checkedPoint.Y && checkedPoint.Y <= maxY)
                {
                    intersectionPoint = new PointF(segmentEnd.X, checkedPoint.Y);
                    return true;
                }

                intersectionPoint = PointF.Empty;
                return false;
            }
            if (MathHelper.FloatEqual(segmentBegin.Y, segmentEnd.Y, 6))
            {
                var minX = Math.Min(segmentBegin.X, segmentEnd.X);
                var maxX = Math.Max(segmentBegin.X, segmentEnd.X);
                if (minX <= checkedPoint.X && checkedPoint.X <= maxX)
                {
                    intersectionPoint = new PointF(checkedPoint.X, segmentEnd.Y);
                    return true;
                }

                intersectionPoint = PointF.Empty;
                return false;
            }

            // Slope of the line
            var a = ((double) segmentEnd.Y - segmentBegin.Y) / (segmentEnd.X - segmentBegin.X);
            // Line equation
            var b = segmentBegin.Y - a * segmentBegin.X;

            // Slope perpendicular to original
            var c = -1 / a;
            
            // d is the Y intercept of the perpendicular line through checkedPoint.
            var d = checkedPoint.Y - c * checkedPoint.X;

            // Find the intersection point of both lines
            var x = (b - d) / (c - a);
            // For segment (0,0)-(10,10) and point (10,0): a = 1, b = 0, c = -1, d = 10, so the
            // foot is (5,5).
            var y = (c * b - a * d) / (c - a);

            // 正交交点是否在线段内
            // Segment length squared
            var segmentSquar = Math.Pow(segmentBegin.X - segmentEnd.X, 2) + Math.Pow(segmentBegin.Y - segmentEnd.Y, 2);
            // Check the distance from line segment to cross-point
            var distFromSegmentBeginToIntersectionSquar =
                Math.Pow(segmentBegin.X - x, 2) + Math.Pow(segmentBegin.Y - y, 2);
            // Check the distance from line segment to cross-point
            var distFromSegmentEndToIntersectionSquar = Math.Pow(segmentEnd.X - x, 2) + Math.Pow(segmentEnd.Y - y, 2);
            // The foot is on the line, so it lies on the segment exactly when it is no farther
            // than the segment length from both ends. Comparing squares avoids Sqrt.
            if (distFromSegmentBeginToIntersectionSquar <= segmentSquar && distFromSegmentEndToIntersectionSquar <= segmentSquar)
            {
                intersectionPoint = new PointF((float) x, (float) y);
                return true;
            }


            intersectionPoint = PointF.Empty;
            return false;
        }

        /// <summary>
        /// Get point on segment by perpendicular.
        /// </summary>
        /// <param name="segmentBegin">Segment begin (first point) with coordinates.</param>
        /// <param name="segmentEnd">Segment end (second point) with coordinates.</param>
        /// <param name="distanceFromPerpendicularToSegmentBegin">Distance from perpendicular to point on segment.</param>
        /// <param name="distanceFromResultingPointToSegment">Distance from point on straight line with distance from segment.</param>
        /// <returns></returns>
        public static PointF GetPointAtLineSegmentPerpendicular(PointF segmentBegin, PointF segmentEnd, float distanceFromPerpendicularToSegmentBegin, float distanceFromResultingPointToSegment)
        {
            // This walks the first distance along the segment from segmentBegin toward segmentEnd.
            // It then steps the second distance sideways along the direction (dy, -dx), where (dx,
            // dy) points from begin to end. Negative distances go the other way. (0,0)-(10,0) with
            // 3 and 2 gives (3,-2).
            float resultingPointX;
            float resultingPointY;

            if (MathHelper.FloatEqual(segmentBegin.X, segmentEnd.X, 6))
            {
                if (segmentBegin.Y <= segmentEnd.Y)
                {
                    resultingPointX = segmentBegin.X + distanceFromResultingPointToSegment;
                    resultingPointY = segmentBegin.Y + distanceFromPerpendicularToSegmentBegin;
                }
                else
                {
                    resultingPointX = segmentBegin.X - distanceFromResultingPointToSegment;
                    resultingPointY = segmentBegin.Y - distanceFromPerpendicularToSegmentBegin;
                }
                return new PointF(resultingPointX, resultingPointY);
            }
            
            if (MathHelper.FloatEqual(segmentBegin.Y, segmentEnd.Y, 6))
            {
                if (segmentBegin.X <= segmentEnd.X)
                {
                    resultingPointX = segmentBegin.X + distanceFromPerpendicularToSegmentBegin;
                    resultingPointY = segmentBegin.Y - distanceFromResultingPointToSegment;
                }
                else
                {
                    resultingPointX = segmentBegin.X - distanceFromPerpendicularToSegmentBegin;
                    resultingPointY = segmentBegin.Y + distanceFromResultingPointToSegment;
                }
                return new PointF(resultingPointX, resultingPointY);
            }

            var k = ((double) segmentEnd.Y - segmentBegin.Y) / (segmentEnd.X - segmentBegin.X);

            // This is the X part of moving the given distance along slope k. For (0,0)-(3,4), k =
            // 4/3 and the root is 5/3, so distance 5 moves 3 in X and reaches (3,4).
            var pointAtX = distanceFromPerpendicularToSegmentBegin / Math.Sqrt(1 + Math.Pow(k, 2));
            if (segmentBegin.X > segmentEnd.X)
                pointAtX = -pointAtX;

            var pointX = segmentBegin.X + pointAtX;
            var pointY = segmentBegin.Y + k * pointAtX;

            var r = -1 / k;

            double pointAt = distanceFromResultingPointToSegment / Math.Sqrt(1 + Math.Pow(r, 2));
            // The sign follows the Y direction of the segment, which keeps the side consistent
            // with the vertical and horizontal branches.
            if (segmentBegin.Y > segmentEnd.Y)
                pointAt = -pointAt;

            resultingPointX = (float) (pointX + pointAt);
            resultingPointY = (float) (pointY + r * pointAt);
            return new PointF(resultingPointX, resultingPointY);
        }

        /// <summary>
        /// Calculate rectangle by a center point and a point in corner of the rectangle.
        /// </summary>
        public static Rectangle GetRectangleByCenterAndCorner(Point center, Point cornerPoint)
        {
            // Any of the four corners may be given. Width and height are always even, since they
            // are twice the offsets.
            int halfWidth = Math.Abs(cornerPoint.X - center.X);
            int halfHeigth = Math.Abs(cornerPoint.Y - center.Y);
            int leftCornerX = center.X - halfWidth;
            int leftCornerY = center.Y - halfHeigth;
            int width = halfWidth * 2;
            int height = halfHeigth * 2;
            return new Rectangle(leftCornerX, leftCornerY, width, height);
        }

        /// <summary>
        /// Calculate rectangle by two corner points. Points are bound by diagonal of rectangle.
        /// </summary>
        public static Rectangle GetRectangleByTwoCorners(Point firstCornerPoint, Point secondCornerPoint)
        {
            // Min and Max accept either diagonal pair in any order. Equal coordinates give zero
            // width or height.
            var left = Math.Min(firstCornerPoint.X, secondCornerPoint.X);
            var right = Math.Max(firstCornerPoint.X, secondCornerPoint.X);
            var top = Math.Min(firstCornerPoint.Y, secondCornerPoint.Y);
            var bottom = Math.Max(firstCornerPoint.Y, secondCornerPoint.Y);

            return new Rectangle(left, top, right - left, bottom - top);
        }

        /// <summary>
        /// Get the center point of the rectangle
        /// </summary>
        /// <param name="rectangle">Рectangle.</param>
        public static PointF GetCenterPointOfRectangleF(this RectangleF rectangle)
        {
            return new PointF((rectangle.X + (rectangle.Width / 2)), (rectangle.Y + (rectangle.Height / 2)));
        }

        public static PointF GetCenter(this RectangleF rectangle)
        {
            return GetCenterPointOfRectangleF(rectangle);
        }

        /// <summary>
        /// The four corners, clockwise on the screen from the top left.
        /// </summary>
        public static PointF[] GetVertices(this RectangleF rectangle)
        {
            return new[] { rectangle.Location, new PointF(rectangle.Right, rectangle.Top), new PointF(rectangle.Right, rectangle.Bottom), new PointF(rectangle.Left, rectangle.Bottom) };
        }

        /// <summary>
        /// Get the center point of the rectangle
        /// </summary>
        public static Point GetCenterPointOfRectangle(Rectangle rectangle)
        {
            // Integer division truncates: width 5 puts the center 2 pixels from X.
            return new Point((rectangle.X + (rectangle.Width / 2)), (rectangle.Y + (rectangle.Height / 2)));
        }

        /// <summary>
        /// Determine whether a point belongs to a interval
        /// </summary>
        /// <param name="start">Begin value of interval</param>
        /// <param name="end">End value of interval</param>
        /// <param name="point">Checked value</param>
        /// <returns>true if value belongs to the interval, else - false</returns>
        public static bool HasPointToInterval(float start, float end, float point)
        {
            // Both bounds are inclusive, within 4 decimal places. start is treated as the lower
            // bound.
            return (MathHelper.FloatCompare(point, start, 4) >= 0) && (MathHelper.FloatCompare(point, end, 4) <= 0);
        }

		/// <summary>
		/// Rotates image on specified angle
		/// </summary>
		/// <param name="img">Image which will be rotated.</param>
		/// <param name="rotationAngle">Angle of rotation in degree.</param>
		/// <param name="background">Background color</param>
		/// <returns>Copy of rotated image</returns>
		public static Bitmap RotateImage(Image img, int rotationAngle, Color background)
		{
            // The canvas is the rotated bounding box, so the corners are kept; ToSize truncates
            // 106.07 to 106.
            Size bmpSize = CalcRotateSize(img.Size, rotationAngle).ToSize();

			Bitmap bmp = new Bitmap(bmpSize.Width, bmpSize.Height);
			using (Graphics gfx = Graphics.FromImage(bmp))
			{
				gfx.InterpolationMode = InterpolationMode.HighQualityBicubic;
				gfx.PixelOffsetMode = PixelOffsetMode.HighQuality;
				gfx.SmoothingMode = SmoothingMode.HighQuality;
				gfx.Clear(background);
				// Transforms are prepended, so points are first moved by half the image, then
				// rotated, then moved to the canvas center. This puts the image center on the
				// canvas center. Reordering these calls moves the image.
				gfx.TranslateTransform((float) bmp.Width / 2, (float) bmp.Height / 2);
				gfx.RotateTransform(rotationAngle);
				gfx.TranslateTransform(-img.Width / 2f, -img.Height / 2f);
				gfx.DrawImage(img, new Point(0, 0));
				// Only the Graphics is disposed here. The caller owns the returned Bitmap.
				return bmp;
			}

            
        }
    }
}
