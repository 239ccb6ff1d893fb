namespace DRAREREX.BusinessLayer.Contracts.Configuration.Camera
{
	/// <summary>
	/// Holds up to two alternative sources for one camera, each found by name.
	/// </summary>
	public interface IAlternativeViewSettings
	{
		/// <summary>
		/// Имя источника
		/// </summary>
		string CameraName { get; set; }

		/// <summary>
		/// Имя альтернативного источника
		/// </summary>
		string AlternativeCameraName { get; set; }

		/// <summary>
		/// Имя второго альтернативного источника
		/// </summary>
		string SecondAlternativeCameraName { get; set; }

		/// <summary>
		/// Returns a copy so callers can edit it without touching the original.
		/// </summary>
		IAlternativeViewSettings Clone();
	}
}
