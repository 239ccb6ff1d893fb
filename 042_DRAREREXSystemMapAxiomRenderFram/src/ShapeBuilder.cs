/*
 * Appends textured triangle geometry for lines, circles, rounded lines and single triangles to a
 * caller-owned vertex list and an index list. Each shape reads the current vertex count as its
 * base index before adding vertices, so its indices point into that shared list. Lines and circles
 * take texture X from the mapper's running line length and texture Y across the width. Triangles
 * map texture coordinates from position instead. A border width above zero adds an outer band of
 * vertices with a separate color value.
 */
using System;
using System.Collections.Generic;
using Axiom.Math;
using DRAREREX.Framework.Utility.Geometry;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    internal class ShapeBuilder
    {
        /// <summary>
        /// Shared by every call, so NextLineTextureX keeps adding up and the order of AddLine calls
        /// changes texture X.
        /// </summary>
        public TextureMapper   Mapper  {get;set;} = new TextureMapper(new Vertex(1, 1));
        private readonly List<Vertex3> _vertices;
        public List<Int32> Indices {get;}

        private readonly double _borderWidth;

        public ShapeBuilder(List<Vertex3> vertices, List<int> indices = null, double borderWidth = 0)
        {
            // The caller's list is kept by reference, and new vertices are appended to it.
            _vertices = vertices;
            Indices = indices ?? new List<int>();
            _borderWidth = borderWidth;
        }
        public void AddLine(Vector3 p0, Vector3 p1, double width)
        {
            var index = _vertices.Count;
            
            var direction = p1 - p0;
            var offset = direction.NormalXY();
            // The border takes a fraction of the width on each side; e.g. width 10 and border 0.1
            // give an inner half-width 4 and an outer one 5, with texture Y from 0.1 to 0.9.
            var offset0 = offset * (width * (0.5 - _borderWidth));
            // A length of 0 does not advance the mapper, so tx0 is the running value where this
            // segment starts, and tx1 adds the segment length.
            var tx0 = Mapper.NextLineTextureX(0, width);
            var tx1 = Mapper.NextLineTextureX(direction.Length, width);

            addVertex(p0 + offset0, tx0, 1-_borderWidth);
            addVertex(p1 + offset0, tx1, 1-_borderWidth);
            addVertex(p0 - offset0, tx0, _borderWidth);
            addVertex(p1 - offset0, tx1, _borderWidth);
            // Two triangles spanning the inner strip.
            addPoly(index, index + 1, index + 2, index + 3);


            if (_borderWidth > 0)
            {
                var offset1 = offset * (width * 0.5);
                addVertex(p0 + offset1, tx0, 1, 0xffffff);
                addVertex(p1 + offset1, tx1, 1, 0xffffff);
                addVertex(p0 - offset1, tx0, 0, 0xffffff);
                addVertex(p1 - offset1, tx1, 0, 0xffffff);
                // Joins the inner and outer edges on each side, numbered from base + 4 onward.
                addPoly(index, index + 1, index + 4, index + 5);
                addPoly(index + 2, index + 3, index + 6, index + 7);
            }
        }

        public void AddTriangle(Vector3 v1, Vector3 v2, Vector3 v3, uint color = 0xffffffff)
        {
            var index = _vertices.Count;
            addVertex(v1, Mapper.Map(v1), color);
            addVertex(v2, Mapper.Map(v2), color);
            addVertex(v3, Mapper.Map(v3), color);
            addTriangle(index, index + 1, index + 2);
        }

        private void addPoly(Int32 i1, Int32 i2, Int32 i3, Int32 i4)
        {
            // Splits the quad into triangles (i1,i2,i3) and (i2,i3,i4).
            Indices.AddRange(new[] { i1, i2, i3, i2, i3, i4 });
        }

        private void addTriangle(Int32 i1, Int32 i2, Int32 i3)
        {
            Indices.Add(i1);
            Indices.Add(i2);
            Indices.Add(i3);
        }

        private void addVertex(double x, double y, double tx, double ty, uint color = 0xffffffff)
        {
            addVertex(new Vector3(x, y, 0), new Vector2(tx, ty), color);
        }

        private void addVertex(Vector3 v, double tx, double ty, uint color = 0xffffffff)
        {
            addVertex(v, new Vector2(tx, ty), color);
        }

        private void addVertex(Vector3 v, Vector2 t, uint color = 0xffffffff)
        {
            _vertices.Add(new Vertex3(v, t, color));
        }

        public void AddCircle(Vector3 center, double radius, int count, double startAngle = 0, double endAngle = Math.PI * 2)
        {
            // A length of 0 leaves the running X unchanged, so the whole circle shares one texture
            // X.
            var tx = Mapper.NextLineTextureX(0, radius);

            var index = _vertices.Count;
            addVertex(center, tx, 0.5);
            // count is the number of segments, giving count + 1 rim vertices; on a full circle the
            // first and last coincide.
            double step = (endAngle - startAngle) / count;
            var r = radius * (1 - _borderWidth * 2);

            for (int i = 0; i <= count; i++)
            {
                double ang = startAngle + step * i;
                addVertex(center.x + r * Math.Cos(ang), center.y + r * Math.Sin(ang), tx, 1 - _borderWidth);


                // Fan from the center: rim vertex i sits at base + i + 1, so i = 1 gives (base,
                // base + 1, base + 2).
                if (i > 0) addTriangle(index, index + i, index + i + 1);
            }

            if (_borderWidth > 0)
            {
                for (int i = 0; i <= count; i++)
                {
                    double ang = startAngle + step * i;
                    addVertex(center.x + radius * Math.Cos(ang), center.y + radius * Math.Sin(ang), tx, 1, 0xffffff);

                    // Outer vertex i sits at base + count + 2 + i, so each quad joins inner rim
                    // i-1 and i to the outer ring i-1 and i.
                    if (i > 0) addPoly(index + i, index + i + 1, index + count + 1 + i, index + count + 2 + i);
                }
            }
        }

        public void AddRoundedLine(Vector3 p0, Vector3 p1, double width)
        {
            var offset = (p1 - p0).NormalXY();
            var ang = Math.Atan2(offset.y, offset.x);

            // Two half-circles of 10 segments each cap the ends, each starting from the
            // perpendicular's angle and sweeping opposite sides.
            AddCircle(p0, width / 2, 10, ang, ang + Math.PI);

            AddLine(p0, p1, width);

            AddCircle(p1, width / 2, 10, ang + Math.PI, ang + Math.PI * 2);
        }
    }
}
