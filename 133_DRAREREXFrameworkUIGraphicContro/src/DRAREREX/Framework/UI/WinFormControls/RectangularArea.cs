/*
 * Paints a rectangle from a widget image set. It either draws the portions of the current image,
 * tiled or stretched, or falls back to filling Bounds with the set's color.
 */
using System;
using System.Drawing;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Images;

namespace DRAREREX.Framework.UI.WinFormControls
{
    public sealed class RectangularArea : IRectangularArea
    {
        public IWidgetImage Images { get; set; }
        public RectangleF Bounds { get; set; }

        public void Draw(IGraphics graphics)
        {
            // Nothing is drawn without images or with empty Bounds, and non-WinForms targets are
            // skipped.
            if (Images == null || Images.IsEmpty || Bounds.IsEmpty)
                return;

            if (graphics is WinFormsGraphics context)
            {
                ICompositeImage currentImage = Images.CurrentImage;
                var g = context.Graphics;

                if (!currentImage.IsEmpty)
                {
                    // Errors are caught per portion, so a failing portion is logged and the
                    // remaining portions are still drawn.
                    foreach (var ip in currentImage.GetPortions(Bounds))
                    {
                        try
                        {
                            var image = ip.Image;
                            var bounds = ip.Bounds;

                            // Tiling on either the set or the portion wins over stretching.
                            if (Images.IsTiled || ip.IsTiled)
                            {
                                // Fill ip.Bounds with tiled image
                                using (var texture = new TextureBrush(image.Bitmap))
                                {
                                    // Shifts the texture origin to the portion's corner so the
                                    // tile pattern starts there rather than at the surface origin.
                                    texture.TranslateTransform(bounds.Left, bounds.Top);
                                    g.FillRectangle(texture, bounds);
                                }
                                continue;
                            }

                            // The source rectangle loses one pixel per axis when the target size
                            // differs. For a 10px-wide image in a 30px bounds the source width is
                            // 9; in a 10px bounds it stays 10.
                            g.DrawImage(image.Bitmap,
                                bounds,
                                new RectangleF(0,
                                    0,
                                    image.Width + getDelta(bounds.Width, image.Width),
                                    image.Height + getDelta(bounds.Height, image.Height)),
                                GraphicsUnit.Pixel);
                        }
                        catch (Exception e)
                        {
                            Guard.LogAndFailWithTimeout($"[{GetType().Name}]: Draw image portion error occurred. Source:{e.Source}, message:{e.Message}");
                        }
                    }
                    return;
                }

                // Reached only when the current image is empty.
                try
                {
                    // If the image has no pic use background color
                    using (var brush = new SolidBrush(Images.Color))
                        g.FillRectangle(brush, Bounds);
                }
                catch (Exception e)
                {
                    Guard.LogAndFailWithTimeout($"[{GetType().Name}]: Draw image error occurred. Source:{e.Source}, message:{e.Message}");
                }
            }
        }

        /// <summary>
        /// Disposing the area also disposes the assigned image set, so a set shared between areas
        /// must not be assigned here.
        /// </summary>
        public void Dispose()
        {
            Images?.Dispose();
        }

        /// <summary>
        /// Compares the truncated target size. 10.9 counts as 10, so it matches a 10px image and
        /// gives 0.
        /// </summary>
        private int getDelta(float rectSize, int imageSize) => (int)rectSize != imageSize ? -1 : 0;
    }
}
