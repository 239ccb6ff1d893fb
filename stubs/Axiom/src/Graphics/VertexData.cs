// Stand-in for Axiom.Graphics.VertexData, VertexDeclaration, VertexElement, VertexBufferBinding, IndexData and their
// enums of the Axiom 3D engine: the layout of a vertex (its elements with offsets and sizes, as the engine's), the
// buffers bound to a vertex source, and the index data of a submesh. Plain: nothing goes to a graphics card.
using System.Collections.Generic;
using System.Linq;

namespace Axiom.Graphics
{
    public enum VertexElementType
    {
        Float1 = 0,
        Float2 = 1,
        Float3 = 2,
        Float4 = 3,
        Color = 4
    }

    public enum VertexElementSemantic
    {
        Position = 1,
        BlendWeights = 2,
        BlendIndices = 3,
        Normal = 4,
        Diffuse = 5,
        Specular = 6,
        TexCoords = 7
    }

    public class VertexElement
    {
        public VertexElement(short source, int offset, VertexElementType type, VertexElementSemantic semantic)
        {
            Source = source;
            Offset = offset;
            Type = type;
            Semantic = semantic;
        }

        public short Source { get; }

        public int Offset { get; }

        public VertexElementType Type { get; }

        public VertexElementSemantic Semantic { get; }

        public int Size => GetTypeSize(Type);

        /// <summary>
        /// The number of values of the type (a colour is one packed value).
        /// </summary>
        public static int GetTypeCount(VertexElementType type)
        {
            switch (type)
            {
                case VertexElementType.Float2: return 2;
                case VertexElementType.Float3: return 3;
                case VertexElementType.Float4: return 4;
                default: return 1;
            }
        }

        public static int GetTypeSize(VertexElementType type) => 4 * GetTypeCount(type);
    }

    public class VertexDeclaration
    {
        private readonly List<VertexElement> _elements = new List<VertexElement>();

        public IList<VertexElement> Elements => _elements;

        public VertexElement AddElement(short source, int offset, VertexElementType type, VertexElementSemantic semantic)
        {
            var element = new VertexElement(source, offset, type, semantic);
            _elements.Add(element);
            return element;
        }

        public int GetVertexSize() => _elements.Sum(element => element.Size);
    }

    public class VertexBufferBinding
    {
        public Dictionary<short, HardwareVertexBuffer> Bindings { get; } = new Dictionary<short, HardwareVertexBuffer>();

        public void SetBinding(short index, HardwareVertexBuffer buffer) => Bindings[index] = buffer;

        public HardwareVertexBuffer GetBuffer(short index) => Bindings[index];
    }

    public class VertexData
    {
        public VertexDeclaration vertexDeclaration = new VertexDeclaration();
        public VertexBufferBinding vertexBufferBinding = new VertexBufferBinding();
        public int vertexStart;
        public int vertexCount;
    }

    public class IndexData
    {
        public HardwareIndexBuffer indexBuffer;
        public int indexStart;
        public int indexCount;
    }
}
