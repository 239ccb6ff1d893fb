/*
 * Event data naming the inactive camera that was clicked; the name is set only in the constructor.
 */
namespace DRAREREX.System.Map.Contracts
{
	using global::System;

	public class InactiveCameraClickedEventArgs : EventArgs
	{
		public string CameraName { get; private set; }

		public InactiveCameraClickedEventArgs(string cameraName)
		{
			CameraName = cameraName;
		}
	}
}
