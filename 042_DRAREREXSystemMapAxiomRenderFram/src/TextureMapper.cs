/*
 * Maps positions to texture coordinates by dividing by a tile size, and keeps a running texture X
 * along a series of line segments.
 */
using System;
using DRAREREX.Framework.Utility.Geometry;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    internal class TextureMapper
    {
        readonly Vertex _size;

        private double _lineLength = 0;
        public TextureMapper(Vertex size)
        {
            _size = size;
        }

        public Axiom.Math.Vector2 Map(Axiom.Math.Vector3 p)
        {
            return new Axiom.Math.Vector2(p.x / _size.X, p.y / _size.Y);
        }

        public double NextLineTextureX(double length, double width)
        {
            if (length > 0)
                _lineLength += length * _size.Y / (width * _size.X);
            return _lineLength;
        }
    }
}
