/*
 * Drives a native monitor through roots identified by Guid. A root is created with a log file path
 * and level, gets gRPC connections per domain, and is finally released. Live, archive, audio-only
 * and time-compressor ports are connected to viewports on that root. RenderQueryResults takes a
 * count and an array for each of video, app-data and text results, and returns three counts as a
 * tuple. Statistics is an observable of per-port media statistics that RequestStatistics asks for.
 */
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using System;
using System.Runtime.InteropServices;

namespace DRAREREX.BusinessLayer.Contracts.MonitorContainer
{
    public interface IMonitor : IDisposable
    {
        IObservable<PortMediaStatistics[]> Statistics { get; }
        IntPtr GetRootHandle(Guid root);
        void CreateRoot(Guid id, string logfilePathUtf16, int logLevel);
        void ChangeRootLogLevel(Guid root, int logLevel);
        void DropRootLogs(Guid root);
        /// <summary>
        /// Token keys and values are parallel arrays, and tokensLength gives how many pairs there
        /// are, as in the native RootContainer_AddGrpcConnection.
        /// </summary>
        void AddRootGrpcConnection(Guid root, string domain, string grpcUrl, string[] tokenKeys, string[] tokenValues, uint tokensLength, string authenticationRealm, string certificate, bool tunelledMMTransportOnly);
        void RemoveRootGrpcConnection(Guid root, string domain);
        void UpdateRootToken(Guid root, string domain, string tokenKey, string tokenValue);
        void ReleaseRoot(Guid root);

        void DestroyMonitor(Guid root);

        (int countVideo, int countAppData, int countTextData) RenderQueryResults(Guid root, int countVideo, [In, Out] SVideoRenderingResults[] arrayVideoRenderingResults, int countAppData, [In, Out] SAppDataRenderingResults[] arrayAppDataRenderingResults, int countTextData, [In, Out] STextRenderingResults[] arrayTextRenderingResults);

        /// <summary>
        /// Takes the same two millisecond bounds as Monitor_CreateJitterGroup; DisconnectLive later
        /// takes the connectionId given here.
        /// </summary>
        void ConnectLive(Guid root, Guid connectionId, int msLowerBound, int msUpperBound, int viewport, string sourceEndpoint, VideoRenderToTextureParams param);
        void AddViewportToLive(Guid root, Guid connectionId, int viewport, string sourceEndpoint, Params portParams);
        void RemoveViewportFromLive(Guid root, int viewport);
        /// <summary>
        /// Takes every viewport of the connection as one array, as Monitor_Disconnect does.
        /// </summary>
        void DisconnectLive(Guid root, Guid connectionId, int[] viewports);
        void SetPortParams(Guid root, int viewport, Params param);

        /// <summary>
        /// beginTime is a string rather than a DateTime, and cookie is an int, like the Cookie
        /// field of each rendering result struct.
        /// </summary>
        void ConnectArchive(Guid root, Guid connectionId, int viewport, string beginTime, EStartPosition position, int cookie, string[] sourceEndpoints, PortEndpointSetting[] portSettings, VideoRenderToTextureParams param);
        void DisconnectArchive(Guid connectionId);
        void AddViewportToArchive(Guid root, Guid connectionId, int viewport, int cookie, string[] sourceEndpoint, Params portParams);
        void RemoveViewportFromArchive(Guid root, Guid connectionId, int viewport);
        void RemoveViewportFromArchive(Guid root, Guid connectionId, int[] viewports);
        /// <summary>
        /// settings is marshalled in and out, so the call can write back into the caller's array.
        /// </summary>
        void SetArchivePosition(Guid connectionId, EPlayModeFlags mode, [In, Out] PortEndpointSetting[] settings, int requestId);
        /// <summary>
        /// The speed is passed as two shorts, a multiplier and a divisor, as
        /// ArchiveGroup_SetPlaybackSpeed takes them.
        /// </summary>
        void SetArchivePlaySpeed(Guid connectionId, short speedMul, short speedDiv);
        void ArchiveAdvanceFrame(Guid connectionId);

        void ConnectAudioWithoutVideo(Guid root, int viewport, string source, AudioParams param);
        void DisconnectAudioWithoutVideo(Guid root, int viewport);
        void RequestStatistics(Guid root);

        /// <summary>
        /// Times and intervals are strings and areaIntersect is a float, matching
        /// CreateTimeCompressorEndpointByAccessPoints; a second viewport and source carry the vmda
        /// side next to the video.
        /// </summary>
        void ConnectTimeCompressor(Guid root, Guid connectionId, int viewport, int vmdaViewport, string source, string vmdaSource,
            float areaIntersect, string timeDiffBetweenTracks, uint maxObj, string searchInterval, string timeStep, string startTime,
            string stopTime, TrackData[] trackData, Params videoParam, Params vmdaParam);
        void DisconnectTimeCompressor(Guid root, Guid connectionId, int viewport, int vmdaViewport, string source);

        void WaitForAllCommandsCompletion();
    }
}
