/*
 * Holds one mutable vertex, with position, normal, texture coordinate and packed colour, which
 * VertexBufferHelper writes in declaration order. The default colour uint.MaxValue has every bit
 * set. The shorter constructors leave the normal and the texture coordinate at their default
 * values, and the implicit conversion turns a bare Vector3 into a position-only vertex.
 */
using Axiom.Math;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    internal class Vertex3
    {
        public Vector3 Position;
        public Vector3 Normal;
        public Vector2 TexCoord;
        public uint Color;

        public Vertex3(Vector3 position,
                       Vector3 normal,
                       Vector2 texCoord,
                       uint color = uint.MaxValue)
        {
            Position = position;
            Normal = normal;
            TexCoord = texCoord;
            Color = color;
        }

        public Vertex3(Vector3 position,
                       Vector2 texCoord,
                       uint color = uint.MaxValue)
        {
            Position = position;
            TexCoord = texCoord;
            Color = color;
        }

        public Vertex3(Vector3 position, uint color = uint.MaxValue)
        {
            Position = position;
            Color = color;
        }

        public static implicit operator Vertex3(Vector3 position)
        {
            return new Vertex3(position, uint.MaxValue);
        }
    }
}
