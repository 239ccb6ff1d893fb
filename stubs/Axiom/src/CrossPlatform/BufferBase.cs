// Stand-in for Axiom.CrossPlatform.BufferBase of the Axiom 3D engine: a block of memory a locked hardware buffer hands
// out for writing. Here the memory is a managed array, pinned while written.
using System;
using System.Runtime.InteropServices;

namespace Axiom.CrossPlatform
{
    public class BufferBase
    {
        private readonly byte[] _data;
        private GCHandle _handle;

        public BufferBase(byte[] data)
        {
            _data = data;
        }

        public static BufferBase Wrap(byte[] data) => new BufferBase(data);

        public byte[] Data => _data;

        public IntPtr Pin()
        {
            if (!_handle.IsAllocated)
                _handle = GCHandle.Alloc(_data, GCHandleType.Pinned);
            return _handle.AddrOfPinnedObject();
        }

        public void UnPin()
        {
            if (_handle.IsAllocated)
                _handle.Free();
        }

        public unsafe float* ToFloatPointer() => (float*)Pin();

        public unsafe short* ToShortPointer() => (short*)Pin();

        /// <summary>
        /// Releases the pinned memory.
        /// </summary>
        public void Dispose() => UnPin();
    }
}
