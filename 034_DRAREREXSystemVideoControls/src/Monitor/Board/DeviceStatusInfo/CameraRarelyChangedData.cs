/*
 * A mutable value type that bundles a camera's detector flags, with separate active and enabled
 * bits for each detector, plus whether an archive exists.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo;

namespace DRAREREX.System.Video.Controls.Monitor.Board.DeviceStatusInfo
{
	public struct CameraRarelyChangedData : ICameraRarelyChangedData
	{
		#region ICameraRarelyChangedData

		public bool IsDegradationDetectorActive { get; set; }

		public bool IsMovingDetectorActive { get; set; }

		public bool IsReplaceDetectorActive { get; set; }

		public bool IsDegradationDetectorEnabled { get; set; }

		public bool IsMovingDetectorEnabled { get; set; }

		public bool IsReplaceDetectorEnabled { get; set; }

		public bool HasArchive { get; set; }

		#endregion
	}
}
