// Stand-in for the native RCP+ library's payload streams, which can't be had here. Each stream lives in unmanaged
// memory as the native one does and keeps its bytes in one growing buffer; numbers are written in network byte order.
using System;
using System.Runtime.InteropServices;

namespace rcpplus
{
    public unsafe struct RcpOutputStream
    {
        private byte* data;
        private int length;
        private int capacity;

        public static RcpOutputStream* Create()
        {
            var p = (RcpOutputStream*)Marshal.AllocHGlobal(sizeof(RcpOutputStream));
            *p = default(RcpOutputStream);
            return p;
        }

        public static void Delete(RcpOutputStream* p) { Marshal.FreeHGlobal((IntPtr)p); }

        /// <summary>Destructor: frees the bytes.</summary>
        public void k9()
        {
            Marshal.FreeHGlobal((IntPtr)data);
            data = null;
            length = capacity = 0;
        }

        /// <summary>Appends count bytes and returns their address for the caller to fill.</summary>
        public byte* qg(int count) { return Reserve(ref data, ref length, ref capacity, count); }

        public void qb(byte v) { *qg(1) = v; }

        public void qc(ushort v)
        {
            byte* b = qg(2);
            b[0] = (byte)(v >> 8);
            b[1] = (byte)v;
        }

        public void qd(uint v)
        {
            byte* b = qg(4);
            b[0] = (byte)(v >> 24);
            b[1] = (byte)(v >> 16);
            b[2] = (byte)(v >> 8);
            b[3] = (byte)v;
        }

        public void qe(int v) { qd((uint)v); }

        /// <summary>Appends a zero-terminated UTF-16 string, without its terminator, as 16-bit units.</summary>
        public void qh(char* s)
        {
            for (; *s != 0; s++)
                qc(*s);
        }

        /// <summary>Appends a zero-terminated ANSI string without its terminator.</summary>
        public void rl(sbyte* s)
        {
            for (; *s != 0; s++)
                qb((byte)*s);
        }

        internal static byte* Reserve(ref byte* data, ref int length, ref int capacity, int count)
        {
            if (length + count > capacity)
            {
                capacity = Math.Max(capacity * 2, length + count);
                data = (byte*)(data == null ? Marshal.AllocHGlobal(capacity) : Marshal.ReAllocHGlobal((IntPtr)data, (IntPtr)capacity));
            }
            byte* start = data + length;
            length += count;
            return start;
        }
    }

    public unsafe struct RcpInputStream
    {
        private byte* data;
        private int length;
        private int capacity;
        private int position;

        public static RcpInputStream* Create()
        {
            var p = (RcpInputStream*)Marshal.AllocHGlobal(sizeof(RcpInputStream));
            *p = default(RcpInputStream);
            return p;
        }

        public static void Delete(RcpInputStream* p) { Marshal.FreeHGlobal((IntPtr)p); }

        /// <summary>Destructor: frees the bytes.</summary>
        public void rv()
        {
            Marshal.FreeHGlobal((IntPtr)data);
            data = null;
            length = capacity = position = 0;
        }

        /// <summary>Appends count bytes to be read later and returns their address for the caller to fill.</summary>
        public byte* rm(int count) { return RcpOutputStream.Reserve(ref data, ref length, ref capacity, count); }

        /// <summary>Makes the received bytes readable; the stand-in keeps them in one buffer already.</summary>
        public void sg() { }

        /// <summary>Bytes not read yet.</summary>
        public int qc() { return length - position; }

        /// <summary>Takes the next count bytes and returns their address.</summary>
        public byte* qb(int count)
        {
            byte* start = data + position;
            position += count;
            return start;
        }
    }
}
