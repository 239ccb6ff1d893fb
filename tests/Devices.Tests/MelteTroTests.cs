using System;
using System.Runtime.InteropServices;
using MelteTro;
using NUnit.Framework;

namespace Devices.Tests
{
    public class MelteTroTests
    {
        /// <summary>The frame descriptor the engine reads, as 133 lays it out.</summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct Frame
        {
            public uint width, height, frameX, frameY, frameWidth, frameHeight;
            public IntPtr data;
        }

        [Test]
        public unsafe void InputPointMapsToAPositionAndBack()
        {
            var pixels = new byte[640 * 480 * 3];
            fixed (byte* data = pixels)
            {
                var frame = new Frame { width = 640, height = 480, frameWidth = 640, frameHeight = 480, data = (IntPtr)data };
                using (var lens = new Camera3DAPIInterface())
                {
                    Assert.AreEqual(0u, lens.SetVideoParams(&frame, &frame, 4, 0, 0));
                    float pan, tilt;
                    int x, y;
                    Assert.AreEqual(0u, lens.GetPositionFromInputVideoPoint(440, 300, &pan, &tilt));
                    Assert.AreEqual(0u, lens.GetInputVideoPointFromPosition(pan, tilt, &x, &y));
                    Assert.AreEqual(new[] { 440, 300 }, new[] { x, y });
                }
            }
        }
    }
}
