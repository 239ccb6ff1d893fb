using DRAREREX.Framework.BaseUtils.Logging;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace DRAREREX.BusinessLayer.Utility
{
    /// <summary>
    ///     Утилита для сервиса поиска по лицам
    /// </summary>
    public static class FaceSearchUtils
    {
        /// <summary>
        ///     Перекодирование сырого изображение в JPEG представление. Для картинок, которые имеют прозрачные области
        ///     добавляется белый цвет.
        ///     Необходимо для сервиса детектирования по лицам, который не поддерживает LosslessEncoders, но требует JPEG.
        /// </summary>
        public static byte[] TranscodeToJpegBuffer(this Image image)
        {
            // JPEG input is re-encoded rather than returned as is, so its bytes can differ from
            // the source.
            if (ImageFormat.Jpeg.Equals(image.RawFormat))
            {
                return getJpegBufferFromImage(image);
            }

            if (ImageFormat.Png.Equals(image.RawFormat))
            {
                // PNG may have alpha, which JPEG cannot store, so transparent areas are flattened
                // onto white first.
                using (var bmpImage = cloneAndReplaceTransparentWithWhite(image))
                {
                    return getJpegBufferFromImage(bmpImage);
                }
            }

            // Every other format is logged and rejected with ArgumentException.
            var ex = new ArgumentException($"Codec {image.RawFormat} isn't supported by face recognizer");
            Log.Error(ex.Message);

            throw ex;
        }

        private static byte[] getJpegBufferFromImage(Image image)
        {
            using (var stream = new MemoryStream())
            {
                image.Save(stream, ImageFormat.Jpeg);

                return stream.ToArray();
            }
        }

        private static Image cloneAndReplaceTransparentWithWhite(Image myImage)
        {
            // A new bitmap is needed because drawing onto the source would keep its transparency.
            // Copying the resolution stops DrawImageUnscaled from resizing the image by DPI.
            var bmpImage = new Bitmap(myImage.Width, myImage.Height);
            bmpImage.SetResolution(myImage.HorizontalResolution, myImage.VerticalResolution);

            using (var gpnGraphics = Graphics.FromImage(bmpImage))
            {
                gpnGraphics.Clear(Color.White);
                gpnGraphics.DrawImageUnscaled(myImage, 0, 0);

                // The caller owns and disposes the returned bitmap; only the Graphics is disposed
                // here.
                return bmpImage;
            }
        }
    }
}
