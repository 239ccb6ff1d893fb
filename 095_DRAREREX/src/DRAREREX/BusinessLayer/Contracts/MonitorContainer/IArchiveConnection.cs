/*
 * Controls archive playback for viewports. Callers connect or change archives for a media source
 * from a start time, seek, set speed as a multiplier over a divisor, and step one frame in either
 * direction. Progress is exposed through RequestId with its change event, the Playing flag and
 * LastFrameTime, and NotifyFrameReceived reports each frame that arrives. Disconnect releases one
 * viewport, and Dispose releases the whole connection.
 */
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.MediaSource;
using System;
using System.Collections.Generic;

namespace DRAREREX.BusinessLayer.Contracts.MonitorContainer
{
    public interface IArchiveConnection : IMultimediaConnection, IDisposable
    {
        event EventHandler RequestIdChanged;

        int RequestId { get; }

        bool Playing { get; }

        /// <summary>
        /// UTC.
        /// </summary>
        DateTime LastFrameTime { get; set; }
        
        void Connect(int viewport, IEnumerable<IArchiveDataSource> archives, IMediaSource source, DateTime beginTime, VideoRenderToTextureParams param);
        void Disconnect(int viewport);
        void ChangeArchive(int viewport, IEnumerable<IArchiveDataSource> archives, IMediaSource source, DateTime beginTime, VideoRenderToTextureParams param);
        void SetArchivePosition(DateTime position);
        void SetArchivePlaySpeed(short speedMul, short speedDiv, DateTime lastTime);
        void AdvanceFrame(bool reverse);

        void NotifyFrameReceived();
    }
}
