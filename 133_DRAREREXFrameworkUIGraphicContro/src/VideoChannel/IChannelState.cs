/*
 * Internal contract for one state of a VideoChannel. It is activated with the channel and later
 * deactivated. It exposes the VideoChannelState, the minimum frame size, whether the
 * broken-connection icon applies, and the track parameters. It also drives controls, filter,
 * digital zoom and border status.
 */
using System;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel
{
	internal interface IChannelState
	{
		VideoChannelState State { get; }
		int MinPossibleVideoFrameHeight { get; }
		int MinPossibleVideoFrameWidth { get; }
		Boolean IsConnectionBrokenIconApplicable { get; }
		ITrackParams TrackParams { get; }
		event EventHandler ChangeDigitalZoomVisibilityRequested;
		void Activate(VideoChannel channel);
		void Deactivate();
		void SetControlsEnabled(bool enable);
		void DeactivateFilter();
		void ResetDigitalZoom(bool resetDefaultInfo = false);
		void UpdateBorderStatus();
	}
}
