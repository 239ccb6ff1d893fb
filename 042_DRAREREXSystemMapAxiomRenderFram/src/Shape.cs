using Axiom.Math;
using System;
using System.Linq;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    class Shape
    {
        public Vertex3[] Vertices { get; protected set; }
		public int[] Indices { get; protected set; }
    }

    /// <summary>
    /// Unit square in the 0 to 1 range; sprites scale it to their size.
    /// </summary>
    class RectangleShape : Shape
    {
		public RectangleShape()
        {
			// BL, BR, TL, TR
			Vertices = new Vertex3[]
			{
				new Vector3(0, 0, 0),
				new Vector3(1, 0, 0),
				new Vector3(0, 1, 0),
				new Vector3(1, 1, 0),
			};

			Indices = new[] {
				2, 0, 3,
				3, 0, 1
			};
		}
    }

    /// <summary>
    /// A center fan for the inner disc plus a ring of quads for the border, all in the unit square.
    /// </summary>
    class CircleShapeWithBorder : Shape
    {
		/// <summary>
		/// Create a set of vertices for a 2D circle outline centered at (0.5,0.5)
		/// </summary>
		/// <param name="vertexCount">number of points on the circle. Increasing will make the circle smoother, decreasing will make the circle rougher.</param>
		/// <param name="borderWidth">width of border from (0.0 to 0.5).  Normalized based on radius.</param>
		public CircleShapeWithBorder(int vertexCount, double borderWidth)
        {

			// The center vertex, then inner and outer vertices in turn: odd indices are inner,
			// even indices are outer.
			Vertices = new Vertex3[vertexCount*2 + 1];
			Indices = new int[vertexCount*3*3];

			Vertices[0] = new Vector3(0.5, 0.5, 0);
			for (int i = 0; i < vertexCount; i++)
			{
				var theta = i * Math.PI * 2 / (double)vertexCount;
				var sin = Math.Sin(theta);
				var cos = Math.Cos(theta);

				var innerRadius = 0.5 - borderWidth;
				Vertices[i * 2 + 1] = new Vector3(0.5 + innerRadius * sin, 0.5 - innerRadius * cos, 0);
				// Only the outer vertices get an explicit color, 0xffffff.
				Vertices[i * 2 + 2] = new Vertex3(new Vector3(0.5 + 0.5 * sin, 0.5 - 0.5 * cos, 0), 0xffffff);

				var first = i * 2 + 1;
				// Wraps the last segment back around to the first vertex pair.
				var nextId = (i + 1) % vertexCount;
				var next = nextId * 2 + 1;

				// Each step writes three triangles (nine indices): a fan triangle, then two that
				// form a border quad.
				Indices[i * 3*3] = 0;
				Indices[i * 3 * 3 + 1] = first;
				Indices[i * 3 * 3 + 2] = next;

				Indices[i * 3 * 3 + 3] = first;
				Indices[i * 3 * 3 + 4] = next;
				Indices[i * 3 * 3 + 5] = first+1;

				Indices[i * 3 * 3 + 6] = first + 1;
				Indices[i * 3 * 3 + 7] = next;
				Indices[i * 3 * 3 + 8] = next+1;
			}
		}
	}
}
