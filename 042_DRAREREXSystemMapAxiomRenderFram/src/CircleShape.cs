/*
 * Builds a flat triangle fan that approximates a circle of diameter 1, centred at (0.5, 0.5), with
 * vertex 0 as the centre.
 */
using System;
using Axiom.Math;
using DRAREREX.Framework.Utility.Geometry;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
	internal class CircleShape : Shape
	{
		public CircleShape(int vertexCount)
		{
			Vertices = new Vertex3[vertexCount + 1];
			Indices = new int[vertexCount * 3];

			Vertices[0] = new Vector3(0.5, 0.5, 0);
			for (int index = 0; index < vertexCount; index++)
			{
				double angle = 2 * Math.PI / vertexCount * index;
				Vertices[index + 1] = new Vector3(0.5 + 0.5 * Math.Sin(angle), 0.5 - 0.5 * Math.Cos(angle), 0);
				Indices[index * 3] = 0;
				Indices[index * 3 + 1] = index + 1;
				// The modulo wraps the last triangle back to vertex 1; with vertexCount 4, the
				// last triangle is 0, 4, 1.
				Indices[index * 3 + 2] = (index + 1) % vertexCount + 1;
			}
		}
	}
}
