/*
 * Declares a controller driven by a time compressor. Start binds it to one video channel,
 * SetPlaySpeed switches pause on or off, and events report frame-advance requests and play-state
 * changes.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.Utility;
using System;

namespace DRAREREX.System.Video.Contracts.Controllers.Archive
{
	public interface IArchivePanelControllerForTimeCompressor
	{
		event EventHandler AdvanceFrameRequested;
		event DataEventHandler<PlaySpeed> PlayStateChanged;

		void SetPlaySpeed(bool isPause);

		void Start(IVideoChannel channel);
		void Stop();

		void UpdateSelection();
	}
}
