namespace DRAREREX.System.Map.Contracts
{
	using Axiom.Math;

	/// <summary>
	/// Состояние положения камеры в трехмерном пространстве
	/// </summary>
	public class CameraState
	{
		/// <summary>
		/// Положение камеры
		/// </summary>
		public Vector3 Orientation;

		/// <summary>
		/// На что смотрит камера
		/// </summary>
		public Vector3 Center;

		/// <summary>
		/// Ф.О.В
		/// </summary>
		public double FOV;

		/// <summary>
		/// Приближение камеры
		/// </summary>
		public double Zoom;

		/// <summary>
		/// Происходит ли полное обнуление положения камеры в трехмерном пространстве
		/// </summary>
		public bool IsZero => Center.IsZero || Orientation.IsZero;
	}
}
