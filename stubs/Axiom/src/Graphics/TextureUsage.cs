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
    }
}
