/*
 * Queued command that sends a new render width to the video source binding of one VideoData,
 * rendering into that data's texture. It does nothing unless the data is non-empty, has a binding
 * and has an initialized texture, so running it before setup completes or after teardown has no
 * effect.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.System.Video.Contracts.Model;
using garvito.ngp.BusinessLayer;
using garvito.ngp.mmss.Monitor;
using garvito.ru.MMSS.MonitorR.PortParams;
using System;
using System.Collections.Concurrent;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.System.Video.Contracts;

namespace DRAREREX.System.Video.OpenGL.Model
{
    public class ChangeViewportSizeCommand : IRemovableCommand
    {
        public bool IsRemoved { get; set; }
        private readonly VideoData _videoData;
        private readonly Size _newSize;
        private readonly bool _allowScaling;

        public ChangeViewportSizeCommand( VideoData videoData, Size newSize, bool allowScaling )
        {
            _videoData = videoData;
            _newSize = newSize;
            _allowScaling = allowScaling;
        }

        /// <summary>
        /// True only when subst is also a resize command for the very same VideoData instance,
        /// compared by reference, so one resize request for a video can stand in for the other.
        /// </summary>
        public bool CanRemove( ICommand subst )
        {
            var changeViewportSizeCommand = subst as ChangeViewportSizeCommand;
            return changeViewportSizeCommand != null && changeViewportSizeCommand._videoData == _videoData;
        }

        public async Task ExecuteAsync(CancellationToken token = default(CancellationToken))
        {
            try
            {
                if (_videoData.VideoDataMode != VideoDataMode.Empty)
                {
                    var sourceBinding = _videoData.SourceBinding;
                    if (sourceBinding != null)
                    {
                        var texture = _videoData.Texture;
                        if (texture != null && texture.IsInitialized)
                        {
                            var streamType = (EStream)_videoData.StreamResolution.ToEStream();
                            Log.Debug($"[ChangeViewportSizeCommand]: SetPortParams textureId={texture.Id}, camera={_videoData.CameraAdapter.Identity.DisplayId}, width={_newSize.Width}, scale={_allowScaling}, eStream={streamType}");
                            // Height is passed as 0 and the width is capped at Int16.MaxValue, so
                            // a requested width of 40000 is sent as 32767. The scaling flag and
                            // the stream chosen from the data's resolution are passed along
                            // unchanged.
                            sourceBinding.SetPortParams(new VideoRenderToTexture(Math.Min(_newSize.Width, Int16.MaxValue), 0, (int)texture.Id, _allowScaling, streamType));
                        }
                    }
                }
            }
            catch (ObjectDisposedException)
            {}
            catch (Exception ex)
            {
                // An ObjectDisposedException ends the command silently; any other failure is
                // logged here and not rethrown.
                Log.Error(ex, $"[ChangeViewportSizeCommand]: Can't change viewport size.");
            }
        }
    }
}
