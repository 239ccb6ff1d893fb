/*
 * A fixed 48-byte layout of a native video result: viewport, frame size, cookie, timestamp,
 * texture target and id, atlas width and height as floats, and two private trailing ints.
 */
using System.Runtime.InteropServices;

namespace DRAREREX.BusinessLayer.Contracts.MonitorContainer
{
    [StructLayout(LayoutKind.Explicit, Pack = 1)]
    public struct SVideoRenderingResults
    {
        [FieldOffset(0)]
        public int Viewport;

        [FieldOffset(4)]
        public int Width;

        [FieldOffset(8)]
        public int Height;

        [FieldOffset(12)]
        public int Cookie;

        [FieldOffset(16)]
        public ulong TimestampQword;

        [FieldOffset(24)]
        public uint TexTarget;

        [FieldOffset(28)]
        public uint TexId;

        [FieldOffset(32)]
        public float TexAtlasW;

        [FieldOffset(36)]
        public float TexAtlasH;

        /// <summary>
        /// ProgramId and Padding are private, so nothing outside the struct reads them, yet they
        /// keep it at 48 bytes so arrays line up with the native side.
        /// </summary>
        [FieldOffset(40)]
        private uint ProgramId;

        [FieldOffset(44)]
        private int Padding;
    }
}
