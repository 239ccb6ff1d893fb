/*
 * Click data for a camera marker, wrapping raw mouse values in a MouseEventArgs, plus the camera
 * name, an optional sector hit point and the prior selection state.
 */
namespace DRAREREX.System.Map.Contracts
{
	using global::System.Drawing;
	using global::System.Windows.Forms;
	using Framework.Utility;

	public class VideoCameraMarkerClickEventArgs : ChainedMouseEventArgs
	{
		public string CameraName { get; set; }
		public PointF? CameraSectorHitPoint { get; set; }

		public bool WasSelectedBeforeClick { get; set; }

		public VideoCameraMarkerClickEventArgs(MouseButtons button, int clicks, int x, int y, int delta)
		 : base(new MouseEventArgs(button, clicks, x, y, delta))
		{

		}
	}
}
