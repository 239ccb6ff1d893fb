/*
 * Builds bitmaps for skinned buttons with GDI+: stretching an image to a new size, joining a left
 * cap, a stretched middle and a right cap into one strip, and drawing a small image centred on a
 * larger one. CreateCompositeBitmap calls ResizeBitmap for the middle piece and disposes that
 * temporary copy itself. The bitmaps a caller passes in are not disposed by any of these methods.
 * The two builders return new bitmaps the caller must dispose, while ComposeBitmaps draws into the
 * caller's large bitmap and returns that same instance.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

using DRAREREX.Framework.BaseUtils;


namespace DRAREREX.Framework.UI.WinFormControls.Button
{
    public static class BitmapHelper
    {
        public static Bitmap ResizeBitmap(Bitmap image, Size newSize, WrapMode wrapMode)
        {
            Bitmap resizedImage = null;
            try
            {
                resizedImage = new Bitmap(newSize.Width, newSize.Height);
                using (Graphics g = Graphics.FromImage(resizedImage))
                {
                    g.Clear(Color.Transparent);
                    using (ImageAttributes imageAttrs = new ImageAttributes())
                    {
                        // Tile wrap mode makes GDI+ sample past-the-edge pixels from the image
                        // itself, which keeps the scaled edges from fading into a semi-transparent
                        // border.
                        imageAttrs.SetWrapMode(WrapMode.Tile);
                        g.DrawImage(image, new Rectangle(new Point(0, 0), newSize), 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, imageAttrs);
                    }
                }

                return resizedImage;
            }
            catch (Exception e)
            {
                if (resizedImage != null)
                {
                    resizedImage.Dispose();
                }

                throw e;
            }
        }

        public static Bitmap CreateCompositeBitmap(Bitmap leftImage, Bitmap middleImage, Bitmap rightImage, Size newSize)
        {
            var bitmaps = new List<Bitmap>();
            Bitmap compositeBitmap = null;
            Bitmap middleImageResized = null;

            try
            {
                // The middle piece fills whatever width the caps leave: a 100x20 target with 10-
                // and 12-pixel caps gives a 78-pixel middle, and caps wider than the target clamp
                // it to 0 so the middle is skipped.
                int middleImageWidth = newSize.Width - (leftImage.Width + rightImage.Width);
                if (middleImageWidth < 0)
                {
                    middleImageWidth = 0;
                }

                if (middleImageWidth > 0)
                {
                    middleImageResized = ResizeBitmap(middleImage, new Size(middleImageWidth, newSize.Height), WrapMode.Tile);
                }

                bitmaps.Add(leftImage);
                if (middleImageResized != null)
                {
                    bitmaps.Add(middleImageResized);
                }
                bitmaps.Add(rightImage);

                compositeBitmap = new Bitmap(newSize.Width, newSize.Height);

                using (Graphics graphics = Graphics.FromImage(compositeBitmap))
                {
                    graphics.Clear(Color.Transparent);
                    // Pieces are laid left to right at their own sizes, so in the example above
                    // they start at x = 0, 10 and 88; caps are never scaled, and anything past the
                    // target edge is clipped.
                    int position = 0;
                    foreach (var bitmap in bitmaps)
                    {
                        graphics.DrawImage(bitmap, new Rectangle(position, 0, bitmap.Width, bitmap.Height));
                        position += bitmap.Width;
                    }
                }

                return compositeBitmap;
            }
            catch (Exception exception)
            {
                if (compositeBitmap != null)
                {
                    compositeBitmap.Dispose();
                }

                // On failure the half-built result is disposed, the error goes to
                // Guard.LogAndFail, and the caller gets null.
                Guard.LogAndFail("[BitmapHelper] CreateCompositeBitmap, can't create bitmap, {0}", exception);
                return null;
            }
            finally
            {
                // The stretched middle is only a temporary copy, so it is disposed on both the
                // success and the failure path.
                if (middleImageResized != null)
                {
                    middleImageResized.Dispose();
                }
            }
        }

        public static Bitmap ComposeBitmaps(Bitmap largeBmp, Bitmap smallCenteredBmp, Point centerOffset)
        {
            using (Graphics gpx = Graphics.FromImage(largeBmp))
            {
                gpx.CompositingMode = CompositingMode.SourceOver;
                // MakeTransparent changes the small bitmap in place, so the caller's instance
                // keeps that transparency after this returns.
                smallCenteredBmp.MakeTransparent();
                // Integer division comes before the offset is added: a 101x40 target and a 20x20
                // image with offset (5, -3) give x = 40 + 5 = 45 and y = 10 - 3 = 7.
                var x = ((largeBmp.Width - smallCenteredBmp.Width) / 2) + centerOffset.X;
                var y = ((largeBmp.Height - smallCenteredBmp.Height) / 2) + centerOffset.Y;
                gpx.DrawImage(smallCenteredBmp, x, y, smallCenteredBmp.Width, smallCenteredBmp.Height);
                return largeBmp;
            }
        }
    }
}
