/*
 * Responds to a system event picked on the event board by bringing the channel for the event's
 * camera into focus and then showing the archive at the event's time. Failures are logged rather
 * than rethrown, since an async void handler has no caller to observe them.
 */
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.System.Video.Controllers.Monitor.BoardController;
using System;
using System.Linq;
using System.Threading.Tasks;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;

namespace DRAREREX.System.Video.Controllers.Monitor
{
    public partial class MonitorController : LayoutMonitorController, IMonitorController
    {
        private async void eventBoardController_SelectEvent(object sender, DataEventArgs<object> e)
        {
            // Selections raised by any other sender type are ignored.
            if (!(sender is EventBoardController))
            {
                return;
            }

            ISystemEvent systemEvent = e?.Data as ISystemEvent;
            if (systemEvent == null)
            {
                return;
            }

            try
            {
                IVideoChannel selectedChannel = View.ChannelCollection.SelectedChannel;
                // Channels are matched by camera name; the first match wins, and with no match the
                // current selection stays.
                if (selectedChannel == null || selectedChannel.Camera?.Name != systemEvent.CameraName)
                {
                    IVideoChannel videoChannel = View.ChannelCollection.Channels.FirstOrDefault((IVideoChannel ch) => ch.Camera?.Name == systemEvent.CameraName);
                    if (videoChannel != null)
                    {
                        View.SelectVideoChannel(videoChannel);
                    }
                }

                // Read again because the block above may have changed the selection.
                IVideoChannel currentChannel = View.ChannelCollection.SelectedChannel;
                // Switch to archive mode if the selected channel holds video or no channel is
                // empty; otherwise only a matching camera's archive is repositioned.
                if ((currentChannel != null && currentChannel.State != VideoChannelStateType.Empty) || !View.ChannelCollection.Channels.Any((IVideoChannel o) => o.State == VideoChannelStateType.Empty))
                {
                    await processSwitchToArchiveModeAsync(systemEvent.ArchiveTime).ConfigureAwait(false);
                }
                else if (View.ChannelCollection?.SelectedChannel?.Camera != null)
                {
                    if (View.ChannelCollection?.SelectedChannel?.Camera.Name == systemEvent.CameraName)
                    {
                        _archiveController.ChangeArchivePosition(systemEvent.ArchiveTime, null, true, false);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Can`t process event selection");
            }
        }
    }
}
