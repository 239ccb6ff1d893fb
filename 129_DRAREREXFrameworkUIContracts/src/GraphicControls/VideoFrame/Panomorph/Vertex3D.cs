using System;
using System.Runtime.InteropServices;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Panomorph
{
	/// <summary>
	/// Three-dimensional vertex
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
	public struct Vertex3D
	{
		#region Fields

		/// <summary>
		/// X coordinate
		/// </summary>
		public float x;

		/// <summary>
		/// Y coordinate
		/// </summary>
		public float y;

		/// <summary>
		/// Z coordinate
		/// </summary>
		public float z;

		/// <summary>
		/// U coordinate
		/// </summary>
		public float u;

		/// <summary>
		/// V coordinate
		/// </summary>
		public float v;

		#endregion

		#region Overrides

		/// <summary>
		/// <see cref="Object.ToString"/>
		/// </summary>
		public override string ToString()
		{
			// Pack 1 with five floats gives a 20-byte vertex whose field order is its memory
			// layout, so reordering fields changes what interop readers see. Numbers format with
			// the current culture.
			return string.Format("x={0}, y={1}, z={2}, u={3}, v={4}", new object[] { x, y, z, u, v });
		}

		#endregion
	}
}
