/*
 * Rectangle in 3D space centred at Position, sized by Size and facing Normal, tested against rays
 * as two triangles.
 */
namespace DRAREREX.System.Map.Contracts
{
	using global::System.Drawing;
	using Axiom.Math;

	public struct OrientedRectangle
	{
		public Vector3 Position { get; set; }

		public SizeF Size { get; set; }

		public Vector3 Normal { get; set; }

		public IntersectResult IntersectsWith(Ray ray)
		{
			var vertices = getVertices();

			// The first triangle uses corners 0, 2 and 1 (top-left, bottom-left, top-right); only
			// on a miss is the second, 3, 2 and 1, tried.
			var result = Utility.Intersects(ray, vertices[0], vertices[2], vertices[1], Normal, true, false);
			if (!result.Hit)
				result = Utility.Intersects(ray, vertices[3], vertices[2], vertices[1], Normal, true, false);

			return result;
		}

		private Vector3[] getVertices()
		{
			// Turns the unit Z axis onto Normal, so the XY-plane corners face Normal; Size 4 by 2
			// gives corners at ±2, ±1 before rotation and the Position offset.
			var rotation = Vector3.UnitZ.GetRotationTo(Normal);

			var halfWidth = Size.Width / 2;
			var halfHeight = Size.Height / 2;

			var vertices = new Vector3[4];

			vertices[0] = new Vector3(-halfWidth, halfHeight, 0);
			vertices[1] = new Vector3(halfWidth, halfHeight, 0);
			vertices[2] = new Vector3(-halfWidth, -halfHeight, 0);
			vertices[3] = new Vector3(halfWidth, -halfHeight, 0);

			for (var i = 0; i < vertices.Length; i++)
				vertices[i] = (rotation * vertices[i]) + Position;

			return vertices;
		}
	}
}
