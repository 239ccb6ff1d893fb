// Stand-in for the hardware buffers of the Axiom 3D engine (Axiom.Graphics.HardwareBuffer, HardwareVertexBuffer,
// HardwareIndexBuffer, HardwareBufferManager and their enums): vertex and index buffers held in memory, locked for
// writing. Plain: nothing goes to a graphics card.
using System;
using Axiom.CrossPlatform;

namespace Axiom.Graphics
{
    public enum BufferUsage
    {
        Static = 1,
        Dynamic = 2,
        WriteOnly = 4,
        Discardable = 8,
        StaticWriteOnly = 5,
        DynamicWriteOnly = 6,
        DynamicWriteOnlyDiscardable = 14
    }

    public enum BufferLocking
    {
        Normal,
        Discard,
        ReadOnly,
        NoOverwrite
    }

    public enum IndexType
    {
        Size16,
        Size32
    }

    public enum OperationType
    {
        PointList = 1,
        LineList = 2,
        LineStrip = 3,
        TriangleList = 4,
        TriangleStrip = 5,
        TriangleFan = 6
    }

    public abstract class HardwareBuffer : IDisposable
    {
        private BufferBase _locked;

        protected HardwareBuffer(int sizeInBytes, BufferUsage usage)
        {
            Data = new byte[sizeInBytes];
            Usage = usage;
        }

        /// <summary>
        /// The buffer's contents.
        /// </summary>
        public byte[] Data { get; }

        public int Size => Data.Length;

        public BufferUsage Usage { get; }

        public bool IsLocked => _locked != null;

        public BufferBase Lock(BufferLocking locking)
        {
            if (locking == BufferLocking.Discard)
                Array.Clear(Data, 0, Data.Length);
            return _locked = new BufferBase(Data);
        }

        public void Unlock()
        {
            _locked?.UnPin();
            _locked = null;
        }

        public void Dispose()
        {
            Unlock();
        }
    }

    public class HardwareVertexBuffer : HardwareBuffer
    {
        public HardwareVertexBuffer(VertexDeclaration declaration, int vertexCount, BufferUsage usage)
            : base(declaration.GetVertexSize() * vertexCount, usage)
        {
            VertexDeclaration = declaration;
            VertexCount = vertexCount;
        }

        public VertexDeclaration VertexDeclaration { get; }

        public int VertexCount { get; }
    }

    public class HardwareIndexBuffer : HardwareBuffer
    {
        public HardwareIndexBuffer(IndexType type, int indexCount, BufferUsage usage)
            : base((type == IndexType.Size16 ? 2 : 4) * indexCount, usage)
        {
            Type = type;
            IndexCount = indexCount;
        }

        public IndexType Type { get; }

        public int IndexCount { get; }
    }

    public class HardwareBufferManager
    {
        public static HardwareBufferManager Instance { get; } = new HardwareBufferManager();

        public HardwareVertexBuffer CreateVertexBuffer(VertexDeclaration declaration, int vertexCount, BufferUsage usage)
            => new HardwareVertexBuffer(declaration, vertexCount, usage);

        public HardwareIndexBuffer CreateIndexBuffer(IndexType type, int indexCount, BufferUsage usage)
            => new HardwareIndexBuffer(type, indexCount, usage);
    }
}
