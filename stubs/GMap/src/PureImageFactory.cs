// Stand-in for GMap.NET's PureImageFactory (the map library is not served by any registry): decodes tile bytes
// into tile images, and rasterizes vector map images with the Svg package, through the overridable members the
// project calls.
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using DRAREREX.Framework.UI.Utility;
using Svg;

namespace GMap.NET
{
    public abstract class PureImageFactory : ITileImageFactory
    {
        /// <summary>
        /// Decodes a tile as a raw data tile.
        /// </summary>
        public virtual PureImage FromStream(Stream stream)
        {
            return FromStream(stream, ImageType.Data);
        }

        /// <summary>
        /// Decodes the bitmap in the stream and hands it to CreateTileImage; null when the stream holds no image.
        /// </summary>
        public PureImage FromStream(Stream stream, ImageType type)
        {
            Bitmap bitmap;
            try
            {
                bitmap = new Bitmap(stream, true);
            }
            catch
            {
                return null;
            }
            int sizeInBytes = bitmap.Width * bitmap.Height * (Image.GetPixelFormatSize(bitmap.PixelFormat) / 8);
            return CreateTileImage(bitmap, bitmap.Size, sizeInBytes, type);
        }

        public PureImage FromVectorStream(Stream stream, ImageType type, Size maxSize)
        {
            var document = SvgDocument.Open<SvgDocument>(stream);
            var size = document.GetDimensions();
            float scale = System.Math.Min(maxSize.Width / size.Width, maxSize.Height / size.Height);
            var bitmap = document.Draw((int)(size.Width * scale), (int)(size.Height * scale));
            int sizeInBytes = bitmap.Width * bitmap.Height * (Image.GetPixelFormatSize(bitmap.PixelFormat) / 8);
            return CreateTileImage(bitmap, bitmap.Size, sizeInBytes, type);
        }

        protected abstract PureImage CreateTileImage(Bitmap bitmap, Size dimensions, int sizeInBytes, ImageType type);

        /// <summary>
        /// Writes the image's encoded bytes to the stream; false when it has none.
        /// </summary>
        public virtual bool Save(Stream stream, PureImage image)
        {
            if (image?.Data == null)
                return false;
            image.Data.WriteTo(stream);
            return true;
        }

        /// <summary>
        /// The image shown for a tile that could not be loaded; none by default.
        /// </summary>
        public virtual PureImage GetFailedLoadImage()
        {
            return null;
        }
    }
}
