// Stand-in for Axiom.Media.BasicBox, PixelBox and PixelUtil of the Axiom 3D engine: a box of pixels (bounds, and for a
// pixel box its format and memory), and the memory size of a box of a format.
using Axiom.CrossPlatform;

namespace Axiom.Media
{
    public class BasicBox
    {
        public int Left { get; set; }

        public int Top { get; set; }

        public int Right { get; set; }

        public int Bottom { get; set; }

        public int Front { get; set; }

        public int Back { get; set; }

        public int Width => Right - Left;

        public int Height => Bottom - Top;
    }

    public class PixelBox : BasicBox
    {
        public PixelBox(int width, int height, int depth, PixelFormat format, BufferBase data)
        {
            Right = width;
            Bottom = height;
            Back = depth;
            Format = format;
            Data = data;
        }

        public PixelFormat Format { get; }

        public BufferBase Data { get; }
    }

    public static class PixelUtil
    {
        /// <summary>
        /// Four bytes a pixel for the formats the project names.
        /// </summary>
        public static int GetMemorySize(int width, int height, int depth, PixelFormat format) => width * height * depth * 4;
    }
}
