using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace DRAREREX.Reporting.Plugin.Helpers
{
    public static class ImageHelper
    {
        /// <summary>
        /// Scales a picture to width x height and writes it as a JPEG of the given quality (0-100), so photos stay
        /// small in a rendered report; returns the JPEG as Base64.
        /// </summary>
        public static string CompressImageAndConvertToBase64(byte[] image, int width, int height, long quality)
        {
            using (var source = new MemoryStream(image))
            using (var original = Image.FromStream(source))
            using (var scaled = new Bitmap(original, width, height))
            using (var result = new MemoryStream())
            {
                var jpeg = ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == ImageFormat.Jpeg.Guid);
                using (var parameters = new EncoderParameters(1))
                {
                    parameters.Param[0] = new EncoderParameter(Encoder.Quality, quality);
                    scaled.Save(result, jpeg, parameters);
                }
                return Convert.ToBase64String(result.ToArray());
            }
        }
    }
}
