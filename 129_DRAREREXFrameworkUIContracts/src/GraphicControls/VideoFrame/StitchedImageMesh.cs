/*
 * Holds an indexed 2D mesh with its bounds and a flip flag. The array setters replace null with an
 * empty array, so Indices and Vertices are never null, and IsEmpty depends only on the index
 * count.
 */
using Axiom.Math;

using System.Drawing;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame
{
    public class StitchedImageMesh
    {
        private int[] _indices;
        private Vertex2D[] _vertices;

        public StitchedImageMesh()
        {
            _indices = new int[0];
            _vertices = new Vertex2D[0];
        }

        public RectangleF Bounds { get; private set; }

        public bool FlipY { get; set; }

        public void SetBounds(Vector2 min, Vector2 max)
        {
            // FromLTRB takes right and bottom edges, so the width and height come out as max minus
            // min. The Vector2 components are cast to float.
            Bounds = RectangleF.FromLTRB((float)min.x, (float)min.y, (float)max.x, (float)max.y);
        }

        public int[] Indices
        {
            get { return _indices; }
            set { _indices = value ?? new int[0]; }
        }

        public Vertex2D[] Vertices
        {
            get { return _vertices; }
            set { _vertices = value ?? new Vertex2D[0]; }
        }

        public int VertexCount => _vertices.Length;

        public bool IsEmpty => Indices.Length == 0;
    }
}
