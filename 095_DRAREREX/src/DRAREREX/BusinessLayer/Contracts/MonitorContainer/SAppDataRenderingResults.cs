/*
 * A fixed 32-byte layout of a native app-data result: length, type magic, a 64-bit timestamp, a
 * data pointer, then viewport and cookie.
 */
using System;
using System.Runtime.InteropServices;

namespace DRAREREX.BusinessLayer.Contracts.MonitorContainer
{
    [StructLayout(LayoutKind.Explicit, Pack = 1)]
    public struct SAppDataRenderingResults
    {
        [FieldOffset(0)]
        public int Length;

        [FieldOffset(4)]
        public uint TypeMagic;

        [FieldOffset(8)]
        public ulong TimestampQword;

        /// <summary>
        /// Offset 16 leaves room for an 8-byte pointer, so the layout holds in 64-bit processes.
        /// </summary>
        [FieldOffset(16)]
        public IntPtr DataPtr;

        [FieldOffset(24)]
        public int Viewport;

        [FieldOffset(28)]
        public int Cookie;
    }
}
