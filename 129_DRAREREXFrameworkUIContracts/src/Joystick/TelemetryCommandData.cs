namespace DRAREREX.Framework.UI.Contracts.Joystick
{
	/// <summary>
	/// Value is stored as given, and no range or type rule applies here.
	/// </summary>
	public class TelemetryCommandData<T>
	{
		public T Value { get; set; }

		/// <summary> true - discrete, false - variable </summary>
		public bool IsDiscreteMode { get; set; }
	}
}
