namespace DRAREREX.System.Map.Contracts
{
	using global::System;
	using global::System.Drawing;
	using Axiom.Math;
	using DRAREREX.BusinessLayer.Contracts.Map;
	using DRAREREX.Framework.Utility;

	/// <summary>
	/// Структура, представляющая конус в 3D пространстве
	/// </summary>
	public struct FieldOfView : IEquatable<FieldOfView>
	{
		/// <summary>
		/// Угол в радианах (угол конуса сектора обзора камеры)
		/// </summary>
		public float Angle { get; set; }

		/// <summary>
		/// Координаты оси направления обзора камеры
		/// </summary>
		public Vector3 Direction { get; set; }

		/// <summary>
		/// Возвращает состояние равенства <see cref="FieldOfView"/> для другого экземпляра
		/// </summary>
		/// <param name="other">Сравниваемый конус</param>
		/// <returns>Результат сравнения</returns>
		public bool Equals(FieldOfView other)
		{
			// Angle is compared with a float tolerance but Direction must match exactly, so a
			// slight drift in direction makes two cones unequal.
			return MathHelper.FloatEqual(Angle, other.Angle) && Direction.Equals(other.Direction);
		}

		/// <summary>
		/// Преобразование <see cref="VideoCameraFieldOfView"/> в <see cref="FieldOfView"/>
		/// </summary>
		/// <param name="originalFieldOfView">Конус FOV камеры типа <see cref="VideoCameraFieldOfView"/></param>
		/// <returns><see cref="FieldOfView"/></returns>
		public static FieldOfView FromFieldOfView(VideoCameraFieldOfView originalFieldOfView)
		{
			// Converts degrees to radians and places the direction in the XY plane. For example,
			// angle 90 becomes about 1.5708, and direction (0.5, 1) becomes (0.5, 1, 0).
			return new FieldOfView
			{
				Angle = (float)Utility.DegreesToRadians(originalFieldOfView.Angle),
				Direction = new Vector3(originalFieldOfView.Direction.X, originalFieldOfView.Direction.Y, 0)
			};
		}

		/// <summary>
		/// Преобразование <see cref="FieldOfView"/> в <see cref="VideoCameraFieldOfView"/>
		/// </summary>
		public VideoCameraFieldOfView ToFieldOfView()
		{
			// Converts radians back to degrees and drops the Z of Direction, so a round trip keeps
			// only the XY part of the axis.
			return new VideoCameraFieldOfView()
			{
				Angle = Utility.RadiansToDegrees(Angle),
				Direction = new PointF((float)Direction.x, (float)Direction.y)
			};
		}
	}
}
