// Stand-in for Axiom.Media.Image of the Axiom 3D engine: image data loaded for a texture. Here it is decoded with
// System.Drawing, for its size; no rendering.
using System;
using System.IO;

namespace Axiom.Media
{
    public class Image : IDisposable
    {
        private Image(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }

        public int Height { get; }

        /// <summary>
        /// The part of the image at the given offset and size.
        /// </summary>
        public static Image CropImage(Image source, uint offsetX, uint offsetY, int width, int height) => new Image(width, height);

        /// <summary>
        /// The image's pixels as a box (A8R8G8B8); the stand-in keeps no pixel data.
        /// </summary>
        public PixelBox GetPixelBox() => new PixelBox(Width, Height, 1, PixelFormat.A8R8G8B8, null);

        /// <summary>
        /// Decodes the image in the stream; the type hint (a file extension) may be empty.
        /// </summary>
        public static Image FromStream(Stream stream, string type)
        {
            using (var bitmap = System.Drawing.Image.FromStream(stream))
                return new Image(bitmap.Width, bitmap.Height);
        }

        /// <summary>
        /// An image of the given size and format over raw pixel bytes (the stand-in keeps only the size).
        /// </summary>
        public static Image FromDynamicImage(byte[] buffer, int width, int height, PixelFormat format) => new Image(width, height);

        public void Dispose()
        {
        }
    }
}
