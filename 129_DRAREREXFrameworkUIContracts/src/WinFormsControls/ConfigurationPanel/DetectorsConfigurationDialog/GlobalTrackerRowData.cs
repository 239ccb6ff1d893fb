/*
 * Changeable row model for one tracker row. It pairs a map with a camera and a detector, each
 * given by name and access point, and adds an added flag, a status and an edited flag.
 */
namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog
{
	public class GlobalTrackerRowData
	{
		public string MapId { get; set; }
		public string MapName { get; set; }
		public string CameraName { get; set; }
		public string CameraAccessPoint { get; set; }
		public string DetectorName { get; set; }
		public string DetectorAccessPoint { get; set; }
		public bool IsDetectorAdded { get; set; }
		public GlobalTrackerSourceStatus Status { get; set; }
		public bool IsEdited { get; set; }
	}
}
