/*
 * Mirrors IMonitor's live, archive, audio, information and time-compressor commands, but with no
 * root Guid argument. Render is paired with three RenderingResults properties that hold video,
 * app-data and text results. Track history for a set of access points is read into TrackFrame
 * arrays. Viewport ids come from a pool that callers take from, return to and refill.
 */
using System;
using System.Runtime.InteropServices;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;

namespace DRAREREX.BusinessLayer.Contracts.MonitorContainer
{
    public interface IMonitorContainer : IDisposable
    {
        #region #statistics

        IObservable<PortMediaStatistics[]> Statistics { get; }

        #endregion

        #region #render

        void Render();

        RenderingResults<SVideoRenderingResults> ResultsVideo { get; }
        RenderingResults<SAppDataRenderingResults> ResultsAppData { get; }
        RenderingResults<STextRenderingResults> ResultsTextData { get; }

        /// <summary>
        /// frames is passed by ref, so the call may replace the caller's array; sourcesCount tells
        /// how many access points to read, and trackId picks one track starting at startTime.
        /// </summary>
        void GetTrackHistoryByAccessPoints(string[] vmdaSourcesAccessPoints, int sourcesCount, uint trackId, DateTime startTime, ref TrackFrame[] frames);

        #endregion

        #region #commands

        #region #liveCommands

        /// <summary>
        /// The argument order differs from IMonitor.ConnectLive: here the source endpoint comes
        /// before the millisecond bounds.
        /// </summary>
        void ConnectLive(Guid connectionId, int viewport, string sourceEndpoint, int msLowerBound, int msUpperBound, VideoRenderToTextureParams param);
        void DisconnectLive(Guid connectionId, int[] viewports);
        /// <summary>
        /// Takes the same arguments as IMonitor.AddViewportToLive apart from the root;
        /// RemoveMetadataLive needs only the viewport.
        /// </summary>
        void AddMetadataLive(Guid connectionId, int viewport, string sourceEndpoint, Params portParams);
        void RemoveMetadataLive(int viewport);
        void SetPortParams(int viewport, Params param);

        #endregion

        #region #archiveCommands

        void ConnectArchive(Guid connectionId, int viewport, string beginTime, EStartPosition position, int cookie, string[] sourceEndpoints,
            PortEndpointSetting[] portSettings, VideoRenderToTextureParams param);

        void DisconnectArchive(Guid connectionId);
        void AddViewportToArchive(Guid connectionId, int viewport, int cookie, string[] sourceEndpoint, Params portParams);
        void RemoveViewportFromArchive(Guid connectionId, int viewport);
        void RemoveViewportFromArchive(Guid connectionId, int[] viewports);
        void SetArchivePosition(Guid connectionId, EPlayModeFlags mode, [In, Out] PortEndpointSetting[] settings, int requestId);
        void SetArchivePlaySpeed(Guid connectionId, short speedMul, short speedDiv);
        void AdvanceArchiveFrame(Guid connectionId);

        #endregion

        #region #audioCommands

        void ConnectAudioWithoutVideo(int viewport, string source, AudioParams param);
        void DisconnectAudioWithoutVideo(int viewport);

        #endregion

        #region #information

        void RequestStatistics();

        #endregion

        #region #timeCompressorCommands

        /// <summary>
        /// Unlike IMonitor.ConnectTimeCompressor, the times are DateTime values, and there is no
        /// area, track-gap, search-interval or time-step argument, so the caller does not choose
        /// those.
        /// </summary>
        void ConnectTimeCompressor(Guid connectionId, int viewport, int vmdaViewport, string source, string vmdaSource, uint maxObj, 
            DateTime startTime, DateTime stopTime, TrackData[] trackData, Params videoParam, Params vmdaParam);

        void DisconnectTimeCompressor(Guid connectionId, int viewport, int vmdaViewport, string source);

        #endregion

        #endregion
        /// <summary>
        /// GetNextViewportId takes an id from the pool, ReturnViewportId gives one back, and
        /// RefillViewportIdPool restocks it.
        /// </summary>
        int GetNextViewportId();
        void ReturnViewportId(int viewportId);
        void RefillViewportIdPool();
    }
}
