/*
 * Gathers vertex values into a flat float list and, when disposed, uploads them into the first
 * vertex buffer of a VertexData. Which attributes a Vertex3 adds is fixed in the constructor from
 * the declaration, so values go in position, normal, texture coordinate, colour order, as
 * SetupVertexData declares them. SetVertices uses it in a using block, so the upload runs when
 * that block ends.
 */
using Axiom.Graphics;
using Axiom.Math;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    internal class VertexBufferHelper : global::System.IDisposable
    {
        private readonly VertexData _vertexData;
        private readonly bool _hasNormals;
        private readonly bool _hasTextureCoords;
        private readonly bool _hasColors;
        private readonly List<float> _data = new List<float>();

        public VertexBufferHelper(VertexData vertexData)
        {
            _vertexData = vertexData;
            var elements = _vertexData.vertexDeclaration.Elements;
            // The flags are read once here, so later changes to the declaration are not seen.
            _hasNormals = elements.Any(element => element.Semantic == VertexElementSemantic.Normal);
            _hasTextureCoords = elements.Any(element => element.Semantic == VertexElementSemantic.TexCoords);
            _hasColors = elements.Any(element => element.Semantic == VertexElementSemantic.Diffuse);

        }

        public void Add(Vector3 vertex)
        {
            _data.Add((float)vertex.x);
            _data.Add((float)vertex.y);
            _data.Add((float)vertex.z);
        }

        public void Add(IEnumerable<Vector3> vertices)
        {
            vertices.ForEach(Add);
        }

        public void Add(IEnumerable<Vertex3> vertices)
        {
            vertices.ForEach(Add);
        }

        public void Add(Vector2 vertex)
        {
            _data.Add((float)vertex.x);
            _data.Add((float)vertex.y);
        }

        public void Add(Vertex3 vertex)
        {
            // The position is always written; the other attributes only when the declaration
            // contains them.
            Add(vertex.Position);
            if (_hasNormals)
                Add(vertex.Normal);
            if (_hasTextureCoords)
                Add(vertex.TexCoord);
            if (_hasColors)
                Add(vertex.Color);
        }

        private unsafe static float uint32BitsToSingle(uint value)
        {
            // Reinterprets the colour's bits as a float, so the packed colour passes through the
            // float list unchanged.
            return *(float*)(&value);
        }

        public void Add(uint color)
        {
            _data.Add(uint32BitsToSingle(color));
        }

        public void Dispose()
        {
            // The stride is counted in floats: position, normal and texture coordinate give 3 + 3
            // + 2 = 8, so 80 floats make 10 vertices.
            int vertexStride = _vertexData.vertexDeclaration.Elements.Sum(element => VertexElement.GetTypeCount(element.Type));
            _vertexData.vertexCount = _data.Count / vertexStride;
            var binding = _vertexData.vertexBufferBinding;
            // A new buffer is created only when none is bound or the bound one holds too few
            // vertices; a larger one is reused.
            if (!binding.Bindings.Any() || binding.Bindings[0].VertexCount < _vertexData.vertexCount)
            {
                var mainBuffer = HardwareBufferManager.Instance.CreateVertexBuffer(_vertexData.vertexDeclaration,
                                                                                   _vertexData.vertexCount,
                                                                                   BufferUsage.DynamicWriteOnlyDiscardable);
                binding.SetBinding(0, mainBuffer);
            }

            // All collected floats are written even when the buffer holds more vertices than were
            // added.
            _vertexData.WriteVertices(_data);
        }
    }
}
