/*
 * Viewport distance is half the height over tan(fov/2); fov π/2 and height 600 give 300.
 */
using System;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
	public class PinholeCamera
	{
		private readonly double _fov;
		private readonly double _height;

		public PinholeCamera(double fov, double height)
		{
			_fov = fov;
			_height = height;
		}

		public double ViewportDistance => _height / 2 / Math.Tan(_fov / 2);
	}
}
