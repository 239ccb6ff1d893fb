// Stand-in for Axiom.Graphics.TextureUsage and TextureType of the Axiom 3D engine (the engine's values), and
// HardwarePixelBuffer, the pixels of a texture held in memory.
using System;

namespace Axiom.Graphics
{
    [Flags]
    public enum TextureUsage
    {
        Static = 1,
        Dynamic = 2,
        WriteOnly = 4,
        StaticWriteOnly = 5,
        DynamicWriteOnly = 6,
        DynamicWriteOnlyDiscardable = 14,
        AutoMipMap = 0x100,
        RenderTarget = 0x200,
        Default = AutoMipMap | StaticWriteOnly
    }

    public enum TextureType
    {
        OneD = 1,
        TwoD = 2,
        ThreeD = 3,
        CubeMap = 4
    }

    public class HardwarePixelBuffer : HardwareBuffer
    {
        public HardwarePixelBuffer(int width, int height, BufferUsage usage) : base(width * height * 4, usage)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }

        public int Height { get; }

        public void BlitFromMemory(Axiom.Media.PixelBox source) => BlitFromMemory(source, new Axiom.Media.BasicBox
        {
            Right = System.Math.Min(source.Width, Width), Bottom = System.Math.Min(source.Height, Height), Back = 1
        });

        /// <summary>
        /// Copies the source's pixels (four bytes each) into the destination box, row by row; a source with no data
        /// copies nothing.
        /// </summary>
        public void BlitFromMemory(Axiom.Media.PixelBox source, Axiom.Media.BasicBox destination)
        {
            var data = source.Data?.Data;
            if (data == null)
                return;
            int rowBytes = System.Math.Min(destination.Width, source.Width) * 4;
            for (int row = 0; row < System.Math.Min(destination.Height, source.Height); row++)
            {
                int target = ((destination.Top + row) * Width + destination.Left) * 4;
                if (target < 0 || target + rowBytes > Data.Length || (row + 1) * source.Width * 4 > data.Length)
                    break;
                System.Array.Copy(data, row * source.Width * 4, Data, target, rowBytes);
            }
        }
    }
}
