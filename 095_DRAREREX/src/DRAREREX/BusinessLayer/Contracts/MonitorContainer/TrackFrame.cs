/*
 * A 24-byte frame: a 64-bit timestamp followed by the four float edges of a box. It is the element
 * type of the frames array in GetTrackHistoryByAccessPoints.
 */
using System.Runtime.InteropServices;

namespace DRAREREX.BusinessLayer.Contracts.MonitorContainer
{
    [StructLayout(LayoutKind.Explicit, Pack = 1)]
    public struct TrackFrame
    {
        [FieldOffset(0)]
        public ulong TimestampQword;

        [FieldOffset(8)]
        public float Left;

        [FieldOffset(12)]
        public float Top;

        [FieldOffset(16)]
        public float Right;

        [FieldOffset(20)]
        public float Bottom;
    }
}
