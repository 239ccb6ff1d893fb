/*
 * A fixed 40-byte layout of a native text result: viewport, length, start and end timestamps, a
 * data pointer at 24, a cookie, and padding.
 */
using System;
using System.Runtime.InteropServices;

namespace DRAREREX.BusinessLayer.Contracts.MonitorContainer
{
    [StructLayout(LayoutKind.Explicit, Pack = 1)]
    public struct STextRenderingResults
    {
        [FieldOffset(0)]
        public int Viewport;
        [FieldOffset(4)]
        public int Length;
        [FieldOffset(8)]
        public ulong TimestampQword;
        [FieldOffset(16)]
        public ulong TimestampQwordEnd;
        [FieldOffset(24)]
        public IntPtr DataPtr;
        [FieldOffset(32)]
        public int Cookie;
        /// <summary>
        /// Padding fills bytes 36 to 40, so the size is a multiple of 8 and arrays keep their
        /// 8-byte fields aligned.
        /// </summary>
        [FieldOffset(36)]
        public int Padding;
    }
}
