/*
 * Carries one on/off flag for each group of dialog controls and features, and AllDisabled gives
 * the default value with every flag false.
 */
namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DetectorsConfigurationDialog
{
	internal struct ControlsAvailabilityParameterObject
	{
		public bool EditAllowed { get; set; }

		public bool HumanSizeButton { get; set; }

		public bool MinMaxButtons { get; set; }

		public bool PerspectiveButton { get; set; }

		public bool DetectorEventsStrip { get; set; }

		public bool AutoRuleView { get; set; }

		public bool ObjectPropertiesGroup { get; set; }

		public bool HostInfo { get; set; }

		public bool Recognizer { get; set; }

		public bool GlobalTracker { get; set; }

		/// <summary>
		/// A default struct value, so every flag is false.
		/// </summary>
		public static readonly ControlsAvailabilityParameterObject AllDisabled = new ControlsAvailabilityParameterObject();
	}
}
