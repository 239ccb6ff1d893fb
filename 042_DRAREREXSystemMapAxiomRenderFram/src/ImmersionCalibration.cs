using System;
using Axiom.Math;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
	public class ImmersionCalibration
	{
		public bool IsValid;
		public Quaternion Orientation;
		public Vector3 Position;
		public double FieldOfView;
		public double Deviation;

		/// <summary>
		/// Количество единиц на плоскости карты, соответствующие половина ширины/высоты (в зависимости от выбранного направления) клиентской части контрола.
		/// </summary>
		/// <param name="viewPortDistance">Расстояние от точки камеры до плоскости карты.</param>
		/// <param name="viewportOffset">Cмещение мыши в половинах клиентской части.</param>
		public double ToWorldOffset(double viewPortDistance, double viewportOffset)
		{
			// Offset is in half-widths, so 1 maps to the edge: distance 10 at a 90° view gives 10
			// * 1 * 2 * 1 = 20 units.
			return viewPortDistance * Math.Tan(FieldOfView / 2) * 2 * viewportOffset;
		}
	}
}
