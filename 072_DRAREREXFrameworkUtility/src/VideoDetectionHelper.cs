namespace DRAREREX.Framework.Utility
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;

    /// <summary>
    /// Function set for face and movement indication within the camera received image 
    /// </summary>
    public static class VideoDetectionHelper
    {
        /// <summary>
        /// Margin in pixels around mask fragment.
        /// We use this margin because we can get wrong moving masks position by abstract reason.
        /// Use WORKAROUND: with this margin we will see mask near other objects near registered objects.
        /// </summary>        
        private const int FRAGMENT_MARGIN_IN_PIXELS = 2;

        /// <summary>
        /// A function calculates absolute rectangle around objects.
        /// </summary>
        /// <param name="srcImageSize">
        /// A source image size.
        /// For movements this must be the masks size.
        /// Masks can be less then video resolution.
        /// </param>
        /// <param name="dstImageSize">
        /// A size of image we want to get.
        /// It could be 4:3, or 16:9 - it depends on VCP settings.
        /// </param>
        /// <param name="objectsBounds">
        /// Relative rectangular bounds around objects.
        /// </param>
        public static Rectangle CalculateFragmentBounds(Size srcImageSize, Size dstImageSize, IEnumerable<RectangleF> objectsBounds)
        {
            // Check size before processing.
            if ((srcImageSize.Width <= 0) || (srcImageSize.Height <= 0) ||
                (dstImageSize.Width <= 0) || (dstImageSize.Height <= 0))
            {
                // A zero or negative size anywhere yields an empty fragment instead of dividing by
                // zero later.
                return Rectangle.Empty;
            }

            // Get maximal bounds for all object.
            var absoluteFragmentBounds = GetMaxBoundsForObjects(objectsBounds);

            // If we have no objects then take the whole image.
            if (absoluteFragmentBounds.Width <= 0 || absoluteFragmentBounds.Height <= 0)
            {
                // When there are no objects or their union is degenerate, the whole image
                // (relative 0..1) is used.
                absoluteFragmentBounds = new RectangleF(0, 0, 1, 1);
            }

            // Convert relative bounds to absolute (image pixels) bounds and append fragment margin.
            var calculatedFragmentBounds = convertRelativeBoundsToAbsolute(srcImageSize, absoluteFragmentBounds);
            // The margin is clamped to the image, so it can be smaller at the edges.
            calculatedFragmentBounds = appendMarginsToAbsoluteFragmentBounds(
                srcImageSize, calculatedFragmentBounds, FRAGMENT_MARGIN_IN_PIXELS);

            // Correct fragment bounds size to be in 4:3 aspect ratio.
            calculatedFragmentBounds = correctAbsoluteFragmentBoundsByAspectRatio(calculatedFragmentBounds);

            // Correct fragment bounds by image size. Fragment can't have bigger width and height size then
            // original image. If we want to see image in full size then calculatedFragmentSize must fit
            // image size of dstImageSize. If dstImageSize has bigger width and height sizes then calculatedFragmentSize
            // then zooming will be set in 1:1 scale.
            var finallyCalculatedFragmentBounds = correctAbsoluteFragmentBounds(
                srcImageSize, dstImageSize, calculatedFragmentBounds);

            return finallyCalculatedFragmentBounds;
        }

        public static RectangleF GetMaxBoundsForObjects(IEnumerable<RectangleF> objectsBounds, int boundsMultiplier, int maxZoom)
        {
            // У нас zoom 100% = 1 (RectangleF).
            var maxAllowedZoomSize = 1.0f / maxZoom;     // Max allowed checking film zoom size.

            // Получаем сначала прямоугольную область, которая должна попадать в центр уменьшенного кадра.
            var objectsBoundingRoi = GetMaxBoundsForObjects(objectsBounds);

            // Если нет объектов, то и возвращать нечего.
            if (objectsBoundingRoi.Width <= 0 || objectsBoundingRoi.Height <= 0)
            {
                // No objects produce RectangleF.Empty, not the whole image.
                return RectangleF.Empty;
            }

            // Определяем точку в которой должен находиться центр кадра.
            var centerPoint = objectsBoundingRoi.GetCenterPointOfRectangleF();

            // Расширяем уменьшенную область изображения для того, чтоб объекты были виднны не по боку кадра,
            // а в центре.
            var rectangleSize = new SizeF(objectsBoundingRoi.Width * boundsMultiplier, objectsBoundingRoi.Height * boundsMultiplier);

            // Проверяем максимальный размер деления на плёнке.
            if (rectangleSize.Width < maxAllowedZoomSize)
            {
                // Корректируем размер.
                rectangleSize.Width = maxAllowedZoomSize;
            }

            // Example: maxZoom 4 gives a minimum side of 0.25. A 0.05 x 0.1 region with multiplier
            // 2 becomes 0.25 x 0.25. The result can extend past 0..1, since it is centered without
            // clamping.
            if (rectangleSize.Height < maxAllowedZoomSize)
            {
                // Корректируем размер.
                rectangleSize.Height = maxAllowedZoomSize;
            }

            // Строим реальную плёнку.
            var filmStrip = new RectangleF(
                new PointF(centerPoint.X - (rectangleSize.Width / 2.0f),
                           centerPoint.Y - (rectangleSize.Height / 2.0f)), rectangleSize);

            return filmStrip;
        }

        /// <summary>
        /// The function returns maximum bounds of all specified <paramref name="objectsBounds"/>.
        /// </summary>
        /// <param name="objectsBounds">The collection of bounds.</param>
        /// <returns>Empty bounds if objectsBounds parameter is null or empty, otherwise returns max bounds.</returns>
        public static RectangleF GetMaxBoundsForObjects(IEnumerable<RectangleF> objectsBounds)
        {
            // A null or empty sequence gives RectangleF.Empty. Callers test for zero width and
            // height.
            if (objectsBounds == null)
            {
                return RectangleF.Empty;
            }

            var isFirstBound = true;
            var result = RectangleF.Empty;

            foreach (var rect in objectsBounds)
            {
                if (isFirstBound)
                {
                    // The first rectangle is taken as-is so the union does not include the empty
                    // origin rectangle at (0,0).
                    result = rect;
                    isFirstBound = false;
                    continue;
                }

                result = RectangleF.Union(result, rect);
            }

            return result;
        }

        /// <summary>
        /// Convert relative fragment bounds to absolute relative to current image resolution.
        /// </summary>
        /// <param name="srcImageSize">
        /// Source image size.
        /// For movements this must be the masks size.
        /// Masks can be less then video resolution.
        /// </param>
        /// <param name="relativeFragmentBounds">
        /// Relative fragment bounds (fractions of the image size in the range 0..1).
        /// </param>
        /// <returns>Absolute object bounds calculated from current image resolution.</returns>
        private static Rectangle convertRelativeBoundsToAbsolute(Size srcImageSize, RectangleF relativeFragmentBounds)
        {
            // Example: relative 0.25..0.5 on a 320-pixel width gives 80..160. Convert.ToInt32
            // rounds to even at .5.
            return Rectangle.FromLTRB(
                Convert.ToInt32(relativeFragmentBounds.Left * srcImageSize.Width),
                Convert.ToInt32(relativeFragmentBounds.Top * srcImageSize.Height),
                Convert.ToInt32(relativeFragmentBounds.Right * srcImageSize.Width),
                Convert.ToInt32(relativeFragmentBounds.Bottom * srcImageSize.Height));
        }

        private static Rectangle appendMarginsToAbsoluteFragmentBounds(
            Size srcImageSize, Rectangle absoluteFragmentBounds, int margin)
        {
            return Rectangle.FromLTRB(
                Math.Max(0, absoluteFragmentBounds.Left - margin),
                Math.Max(0, absoluteFragmentBounds.Top - margin),
                Math.Min(srcImageSize.Width, absoluteFragmentBounds.Right + margin),
                Math.Min(srcImageSize.Height, absoluteFragmentBounds.Bottom + margin));
        }

        /// <summary>
        /// Correct mask width and height sizes to the 4:3 aspect ratio.
        /// </summary>
        private static Rectangle correctAbsoluteFragmentBoundsByAspectRatio(Rectangle absoluteFragmentBounds)
        {
            var fragmentWidth = absoluteFragmentBounds.Width;
            var fragmentHeight = absoluteFragmentBounds.Height;

            // A zero height gives infinity here, which takes the else branch. The height then
            // follows from the width.
            var aspectRatio = (float)fragmentWidth / fragmentHeight;
            // Only one side ever grows, so the result covers the original rectangle. It may extend
            // past the image edges.
            if (aspectRatio.CompareTo(ValueConstants.SUPP_ASPECT_RATIO_4_3) < 0)
            {
                //Correct the aspect ratio.
                fragmentWidth = Convert.ToInt32(fragmentHeight * ValueConstants.SUPP_ASPECT_RATIO_4_3);
            }
            else
            {
                //Correct the aspect ratio.
                fragmentHeight = Convert.ToInt32(fragmentWidth / ValueConstants.SUPP_ASPECT_RATIO_4_3);
            }

            // Move the fragmentRect left, up so it is centered.
            var topLeftHorzCorrection = 0;
            if (fragmentWidth > absoluteFragmentBounds.Width)
            {
                // Example: 40x60 grows to 80x60, so X moves left by 20 to keep the same center.
                topLeftHorzCorrection = Convert.ToInt32((fragmentWidth - absoluteFragmentBounds.Width) / 2f);
            }

            var topLeftVertCorrection = 0;
            if (fragmentHeight > absoluteFragmentBounds.Height)
            {
                topLeftVertCorrection = Convert.ToInt32((fragmentHeight - absoluteFragmentBounds.Height) / 2f);
            }

            return new Rectangle(absoluteFragmentBounds.X - topLeftHorzCorrection,
                                 absoluteFragmentBounds.Y - topLeftVertCorrection, fragmentWidth, fragmentHeight);
        }

        /// <summary>
        /// We need absolute rectangle border size not less then destination image.
        /// If absolute calculated border size less then we want to see image
        /// then image can be out of borders and we will be not able to crop such
        /// picture.
        /// For example calculated fragment bounds are (0, 0, 80, 60) and we have
        /// destination image with resolution (640, 480). We try to crop such an image
        /// from our 80x60 rect but we will fail because crop bounds too big for
        /// calculated absolute fragment bounds.
        /// WORKAROUND: the calculated bounds are extended to the destination image size,
        /// limited by the source image size, and shifted so that their center stays
        /// at the center of the calculated fragment bounds.
        /// </summary>
        /// <param name="srcImageSize">Source image size. The extended bounds never exceed it.</param>
        /// <param name="dstImageSize">Destination image size.</param>
        /// <param name="absoluteFragmentBounds">Absolute bounds calculated from all objects.</param>
        private static Rectangle correctAbsoluteFragmentBounds(
            Size srcImageSize, Size dstImageSize, Rectangle absoluteFragmentBounds)
        {   
            // Extend our rectangle to fit in 4:3, 16:9 or another destination image ratio.
            var srcBoundsWidth = Math.Max(absoluteFragmentBounds.Width, dstImageSize.Width);
            // The extended size never exceeds the source image. When the source is smaller than
            // the destination, the fragment stays smaller than the destination.
            srcBoundsWidth = MathHelper.FitToInterval(srcBoundsWidth, 0, srcImageSize.Width);

            var srcBoundsHeight = Math.Max(absoluteFragmentBounds.Height, dstImageSize.Height);
            srcBoundsHeight = MathHelper.FitToInterval(srcBoundsHeight, 0, srcImageSize.Height);

            // X bounds must equal to calculated X bounds minus extend bounds width half on so extended
            // bounds center will be equal to calculated bounds center.
            var srcBoundsX = absoluteFragmentBounds.Left;
            if (srcBoundsWidth != absoluteFragmentBounds.Width)
            {
                // When the width grows, the shift is negative and moves the left edge outward.
                // Integer division truncates toward zero, so centering can be off by one pixel.
                srcBoundsX = absoluteFragmentBounds.Left + (absoluteFragmentBounds.Width - srcBoundsWidth) / 2;
            }

            // The same as for X bounds.
            var srcBoundsY = absoluteFragmentBounds.Top;
            if (srcBoundsHeight != absoluteFragmentBounds.Height)
            {
                srcBoundsY = absoluteFragmentBounds.Top + (absoluteFragmentBounds.Height - srcBoundsHeight) / 2;
            }

            // Position is not clamped, so the rectangle can start at a negative coordinate or
            // extend past the source edge.
            var correctedAbsoluteFragmentBounds = new Rectangle(srcBoundsX, srcBoundsY, srcBoundsWidth, srcBoundsHeight);
            return correctedAbsoluteFragmentBounds;
        }
    }
}
