/*
 * Holds index and vertex arrays for an area. Both setters swap null for an empty array, so neither
 * getter ever returns null.
 */
namespace DRAREREX.System.Map.Contracts
{
	using Axiom.Math;

	public class BoundingArea
	{
		public int[] Indices
		{
			get => _indices;
			set => _indices = value ?? global::System.Array.Empty<int>();
		}

		public Vector3[] Vertices
		{
			get => _vertices;
			set => _vertices = value ?? global::System.Array.Empty<Vector3>();
		}

		private int[] _indices = global::System.Array.Empty<int>();
		private Vector3[] _vertices = global::System.Array.Empty<Vector3>();
	}
}
