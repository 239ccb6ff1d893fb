/*
 * Converts between streams and GlTileImage objects for GMap.NET's tile pipeline, shared through
 * the static Instance. FromStream decodes a Bitmap and estimates its uncompressed size, returning
 * null on any decoding failure instead of throwing. Save writes PNG and falls back to JPEG,
 * returning false when there is no bitmap or both encodings fail.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using DRAREREX.BusinessLayer.Contracts.Map;
using GMap.NET;

namespace DRAREREX.Framework.UI.Component.Map
{
    public class GlTileImageFactory : TileImageFactory
    {
        public static readonly GlTileImageFactory Instance = new GlTileImageFactory();

        #region Overrides

        public override PureImage FromStream(Stream stream)
        {
            GlTileImage image;
            try
            {
                // The second argument asks GDI+ to apply colour management embedded in the image
                // data.
                var bitmap = new Bitmap(stream, true);

                // Integer division of bits per pixel: Format32bppArgb gives 32/8 = 4, so a 256×256
                // tile gets 256*256*4 = 262144 bytes.
                var pixelSize = Image.GetPixelFormatSize(bitmap.PixelFormat)/8;

                var sizeInBytes = bitmap.Width*bitmap.Height*pixelSize;

                image = new GlTileImage {Image = bitmap, SizeInBytes = sizeInBytes};
            }
            catch
            {
                image = null;
            }

            return image;
        }

        public override bool Save(Stream stream, PureImage image)
        {
            var glGlTileImage = image as GlTileImage;
            var result = true;
            if (glGlTileImage != null && glGlTileImage.Image != null)
            {
                try
                {
                    glGlTileImage.Image.Save(stream, ImageFormat.Png);
                }
                catch
                {
                    try
                    {
                        // Rewinds so the JPEG bytes start at the beginning; a stream that cannot
                        // seek throws here and Save returns false.
                        stream.Seek(0, SeekOrigin.Begin);
                        glGlTileImage.Image.Save(stream, ImageFormat.Jpeg);
                    }
                    catch
                    {
                        result = false;
                    }
                }
            }
            else
            {
                // Reached for a null image, an image of another PureImage type, or one whose
                // bitmap is missing.
                result = false;
            }

            return result;
        }

        #endregion
    }
}
