/*
 * Steers archive playback for video viewports. Each public method looks up the viewport's
 * VideoData through the injected IVideoMonitorModel, then acts on its ArchiveConnection to seek,
 * change speed, step frames, connect or switch archives. Methods that take several viewport ids
 * read the state of the first id only. Of these, only the speed change also passes every id on to
 * the model. Playback calls go through tryGetConnectedToArchiveVideoData, which logs and skips
 * viewports without a camera adapter or archives, while the connect methods check the viewport's
 * VideoDataMode instead.
 */
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.MediaSource;
using DRAREREX.BusinessLayer.Contracts.MonitorContainer;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.OpenGL.Model;
using DRAREREX.BusinessLayer.NblServices.MonitorContainer;
using System.Collections.Generic;
using System.Linq;
using ArchiveModels = DRAREREX.System.Video.Contracts.Model;
using SeekPosition = garvito.ngp.BusinessLayer.SeekPosition;

namespace DRAREREX.System.Video.OpenGL.ArchiveIterator
{
    public partial class ArchiveIteratorAdapter
    {
        /// <summary>
        /// Supplies each viewport's VideoData and the NGP viewport id used in connection,
        /// statistics and container calls; it is passed through Guard.ArgumentNotNull before being
        /// kept.
        /// </summary>
        private readonly ArchiveModels.IVideoMonitorModel _model;
        private static readonly ILogger Log = Framework.BaseUtils.Logging.Log.WithContext<ArchiveIteratorAdapter>();

        public ArchiveIteratorAdapter(ArchiveModels.IVideoMonitorModel model)
        {
            _model = Guard.ArgumentNotNull(model, "model");
        }
        
        public void ChangeArchivePosition(int internalViewportId, global::System.DateTime position, SeekPosition seekPosition, bool seekAndWait = false)
        {
            ChangeArchivePosition(new[] { internalViewportId }, position, seekPosition, seekAndWait);
        }

        public void ChangeArchivePosition(IEnumerable<int> internalViewportIds, global::System.DateTime position, SeekPosition seekPosition, bool seekAndWait = false)
        {
            // Only the first viewport's VideoData is read and only its connection is moved; an
            // empty id list, or a viewport without camera adapter or archives, leaves everything
            // unchanged.
            if (!internalViewportIds.Any() || !tryGetConnectedToArchiveVideoData(internalViewportIds.First(), out VideoData videoData))
                return;
            videoData.ArchiveConnection.SetArchivePosition(position);
        }

        public void ChangeArchivePlaySpeed(int internalViewportId, PlaySpeed playSpeed, bool updatePlaySpeed)
        {
            ChangeArchivePlaySpeed(new[] { internalViewportId }, playSpeed, updatePlaySpeed);
        }

        public void ChangeArchivePlaySpeed(IEnumerable<int> internalViewportIds, PlaySpeed playSpeed, bool updatePlaySpeed)
        {
            Log.Trace($"ChangeArchivePlaySpeed, viewport - {internalViewportIds}, play speed - {playSpeed}");
            if (!internalViewportIds.Any() || !tryGetConnectedToArchiveVideoData(internalViewportIds.First(), out VideoData videoData))
                return;
            // A pause is sent as multiplier 0 with the divider kept; otherwise both values go as
            // shorts, so a speed of 2/1 becomes (2, 1), and the last rendered frame time is passed
            // along with them.
            var speedMultiplier = playSpeed.IsPause ? (short)0 : (short)playSpeed.VelocityMultiplier;
            videoData.ArchiveConnection.SetArchivePlaySpeed(speedMultiplier, (short)playSpeed.VelocityDivider, videoData.LastRenderedFrameTime);
            // The connection is changed through the first viewport only, but every id given is
            // passed to the model's multi-archive speed update.
            _model.UpdateMultiArchivePlaySpeed(internalViewportIds, playSpeed);
        }

        public void ChangePlaySpeedIfRequired(int internalViewportId, global::System.DateTime position, PlaySpeed speed)
        {
            if (!tryGetConnectedToArchiveVideoData(internalViewportId, out VideoData videoData))
                return;
            // Nothing happens when the connection's Playing flag already matches the wanted state,
            // that is playing with a non-paused speed or stopped with a paused one.
            if (videoData.ArchiveConnection.Playing == !speed.IsPause)
                return;
            // The seek runs before the speed change, and both act on this single viewport.
            ChangeArchivePosition(internalViewportId, position, SeekPosition.BeforePosition);
            ChangeArchivePlaySpeed(internalViewportId, speed, false);
            // After a resume, VMDA tracking objects are refreshed only when LastRenderedFrameTime
            // is neither DateTime.MinValue nor in the year of DateTime.MaxValue, and only if
            // tracking data exists.
            if(!speed.IsPause)
                if (global::System.DateTime.MinValue != videoData.LastRenderedFrameTime)
                    if (global::System.DateTime.MaxValue.Year != videoData.LastRenderedFrameTime.Year)
                        videoData.VmdaTrackingData?.RefreshObjects();
        }

        public void ArchiveMoveToNextFrame(IEnumerable<int> internalViewportId) => moveForward(internalViewportId);

        public void ArchiveMoveToPreviousFrame(IEnumerable<int> internalViewportId) => moveForward(internalViewportId, true);

        /// <summary>
        /// Shared by both frame-step methods: AdvanceFrame is called with reverse false for the
        /// next frame and true for the previous one, on the first viewport's connection only.
        /// </summary>
        private void moveForward(IEnumerable<int> internalViewportIds, bool reverse = false)
        {
            if (!internalViewportIds.Any() || !tryGetConnectedToArchiveVideoData(internalViewportIds.First(), out VideoData videoData))
                return;
            videoData.ArchiveConnection.AdvanceFrame(reverse);
        }

        public void ConnectViewportToMultiArchive(int internalViewportId, IEnumerable<IArchiveDataSource> archives, IMediaSource source)
        {
            Log.Trace($"ConnectViewportToMultiArchive - viewport {internalViewportId}");
            // Unlike getVideoData this is a direct cast, so a non-VideoData object throws
            // InvalidCastException, while a missing one stays null.
            var model = (VideoData)_model.GetVideoData(internalViewportId);
            // A null model yields null here, which differs from Online, so a missing viewport and
            // one not in online mode are both logged and left alone.
            if (model?.VideoDataMode != Framework.UI.Contracts.GraphicControls.VideoFrame.VideoDataMode.Online)
            {
                Log.Error("Incorrect viewport state.");
                return;
            }

            var ngpViewportId = _model.GetNgpViewportId(internalViewportId);
            model.Archives = archives;
            // The viewport's existing ArchiveConnection is reused rather than replaced, and the
            // mode becomes ArchiveExternal, the mode ChangeArchive later requires before it
            // switches the connection.
            model.VideoDataMode = Framework.UI.Contracts.GraphicControls.VideoFrame.VideoDataMode.ArchiveExternal;
            model.ArchiveConnection.Connect(ngpViewportId, archives, source, model.LastRenderedFrameTime, createVideoParams(model, VideoDataCollection.AllowScaling));
            // The statistics link is keyed by the NGP viewport id, not the internal one.
            _model.ConnectToStatistics(ngpViewportId, model);
        }

        /// <summary>
        /// Gives the viewport an archive connection of its own over the archives, playing the given
        /// video channel (or the one the camera records into them), with the VMDA sources' tracks.
        /// A viewport already connected this way keeps its connection.
        /// </summary>
        public void ConnectViewportToSingleArchive(int internalViewportId, IEnumerable<IArchiveDataSource> archives, IEnumerable<IVmdaSource> vmdaSources, string videoChannel)
        {
            var model = getVideoData(internalViewportId);
            // Because && binds tighter than ||, this returns when there is no VideoData or camera
            // adapter, or when a connection already exists while the viewport is in SingleArchive
            // mode.
            if (model?.CameraAdapter == null || model.ArchiveConnection != null && model.VideoDataMode == Framework.UI.Contracts.GraphicControls.VideoFrame.VideoDataMode.SingleArchive)
                return;
            Log.Trace($"ConnectViewportToSingleArchive - viewport {internalViewportId}");

            // With no channel name the camera adapter picks the channel for these archives;
            // otherwise the named channel is used.
            IMediaSource source = string.IsNullOrEmpty(videoChannel) ? model.CameraAdapter.GetVideoChannelFor(archives) : model.CameraAdapter.GetVideoChannel(videoChannel);
            var ngpViewportId = _model.GetNgpViewportId(internalViewportId);
            model.Archives = archives;
            // A new connection built from the container and archives replaces whatever connection
            // the viewport had before.
            model.ArchiveConnection = new ArchiveConnection(_model.NgpContainer, archives);
            model.VideoDataMode = Framework.UI.Contracts.GraphicControls.VideoFrame.VideoDataMode.SingleArchive;
            model.ArchiveConnection.Connect(ngpViewportId, archives, source, model.LastRenderedFrameTime, createVideoParams(model, VideoDataCollection.AllowScaling));
            // VMDA tracking is connected with the internal viewport id, while Connect above takes
            // the NGP id.
            _model.ConnectVmdaTracking(internalViewportId, vmdaSources);
        }

        public void ChangeArchive(int internalViewportId, IEnumerable<IArchiveDataSource> archives, IMediaSource source)
        {
            var model = getVideoData(internalViewportId);
            if (model == null)
                return;
            // The archive list is stored in every mode, so later playback checks see it, but the
            // live connection is only switched for a viewport in ArchiveExternal mode.
            model.Archives = archives;
            if (model.VideoDataMode != Framework.UI.Contracts.GraphicControls.VideoFrame.VideoDataMode.ArchiveExternal)
                return;
            model.ArchiveConnection.ChangeArchive(_model.GetNgpViewportId(internalViewportId), archives, source, model.LastRenderedFrameTime, createVideoParams(model, VideoDataCollection.AllowScaling));
        }

        private VideoRenderToTextureParams createVideoParams(Framework.UI.Contracts.GraphicControls.VideoFrame.IVideoData data, bool scaling)
        {
            // Without a texture no render-to-texture parameters are built and null goes to the
            // connection; otherwise the texture's id and the scaling flag go into them.
            return data.Texture == null ? null : new VideoRenderToTextureParams(short.MaxValue, 0, (int)data.Texture.Id, scaling, EStream.Auto);
        }

        /// <summary>
        /// The as cast yields null both for a missing viewport and for video data of another type.
        /// </summary>
        private VideoData getVideoData(int internalViewportId) => _model.GetVideoData(internalViewportId) as VideoData;

        /// <summary>
        /// Gate for the playback methods: succeeds only when VideoData exists, has a camera adapter
        /// and holds at least one archive; otherwise it logs a warning and returns false with
        /// videoData set to null.
        /// </summary>
        private bool tryGetConnectedToArchiveVideoData(int internalViewportId, out VideoData videoData)
        {
            var data = getVideoData(internalViewportId);
            if (data == null || data.CameraAdapter == null || data.Archives == null || !data.Archives.Any()) {
                Log.Warn($"failed get access to videoData for viewport - {internalViewportId}. Archives doesn't connected");
                videoData = null;
            } else { videoData = data; }
            return videoData != null;
        }
    }
}
