/*
 * Shared context that immersion mode logic reads and drives. It carries the mode's settings and
 * buttons, the selected video channel, and the initial map zoom and position. It also starts and
 * stops link point editing and converts video points into video monitor coordinates.
 */
namespace DRAREREX.System.Map.Contracts
{
	using global::System;
	using global::System.Drawing;
	using Framework.UI.Contracts.GraphicControls.Button.ImageButton;
	using Framework.UI.Contracts.GraphicControls.VideoChannel;

	public interface IImmersionModeContext
	{
		bool AutoCameraAdjustment { get; set; }

		bool TraceMapZoomAndPositionChange { get; set; }

		int AnimationTime { get; }

		IVideoChannel SelectedChannel { get; }

		IImageButton ImmersionModeExitButton { get; }

		IImageButton ResetAdjustButton { get; }

		bool IsEditMode { get; }

		int InitialMapZoom { get; }

		PointF InitialMapPosition { get; }

		event EventHandler EditModeChanged;

		Point ToVideoMonitorPoint(PointF? videoPoint);

		void StartEditingImmersionLinkPoints();

		void StopEditingImmersionLinkPoints();

		void StopEditingCurrentLinkPoint();

		void UpdateCalibration();

		bool IsVideoFrameContainsPoint(Point point);
	}
}
