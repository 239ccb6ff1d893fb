using System.IO;
using System.Text;

namespace DRAREREX.Framework.UI.Utility
{
    /// <summary>
    /// Tells a map image's format from its file header (101's map image loading reads it before decoding).
    /// </summary>
    public static class ImageTypeDetection
    {
        /// <summary>
        /// Bitmap for the raster formats System.Drawing decodes (PNG, JPEG, BMP, GIF, TIFF), Svg for an XML/SVG
        /// document, Unknown otherwise. Reads from the reader's position; the caller rewinds.
        /// </summary>
        public static ImageType GetImageType(this BinaryReader reader)
        {
            var header = reader.ReadBytes(512);
            if (startsWith(header, 0x89, 0x50, 0x4E, 0x47) || startsWith(header, 0xFF, 0xD8) ||
                startsWith(header, 0x42, 0x4D) || startsWith(header, 0x47, 0x49, 0x46) ||
                startsWith(header, 0x49, 0x49, 0x2A, 0x00) || startsWith(header, 0x4D, 0x4D, 0x00, 0x2A))
            {
                return ImageType.Bitmap;
            }

            var text = Encoding.UTF8.GetString(header).TrimStart('\uFEFF', ' ', '\t', '\r', '\n');
            return text.StartsWith("<") && text.Contains("<svg") ? ImageType.Svg : ImageType.Unknown;
        }

        private static bool startsWith(byte[] data, params byte[] prefix)
        {
            if (data.Length < prefix.Length)
                return false;
            for (int i = 0; i < prefix.Length; i++)
                if (data[i] != prefix[i])
                    return false;
            return true;
        }
    }
}
