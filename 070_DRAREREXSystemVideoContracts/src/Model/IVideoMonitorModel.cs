/*
 * Declares the video monitor model, where camera sources are registered as viewports with internal
 * ids that can be mapped to Ngp viewport ids. Streams, audio, Vmda tracking, text events and time
 * compressors are connected to and disconnected from those ids. It has Start and Stop, is
 * disposable, and raises two events that carry viewport id lists.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.MediaSource;
using DRAREREX.BusinessLayer.Contracts.MonitorContainer;
using DRAREREX.BusinessLayer.Contracts.TimeCompressor;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.Utility;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Video.Contracts.Model
{
    public interface IVideoMonitorModel : IDisposable
    {
        event DataEventHandler<IEnumerable<int>> ViewportUpdated;

        /// <summary>
        /// The payload has the same pair of types that UpdateMultiArchivePlaySpeed takes.
        /// </summary>
        event KeyValueDataEventHandler<PlaySpeed, IEnumerable<int>> ArchivePlaySpeedChanged;

        IMonitorContainer NgpContainer { get; }

        void Start();

        void Stop();


        /// <summary>
        /// Maps an internal viewport id to its Ngp viewport id.
        /// RegistryViewportUpdateIntervalWatcher, UnregistryViewportUpdateIntervalWatcher and
        /// ConnectToStatistics take the Ngp id, while most other members take the internal one.
        /// </summary>
        int GetNgpViewportId(int internalViewportId);

        DateTime GetLastRenderedFrameTimeForViewport(int internalViewportId);

        /// <summary>
        /// The result reports whether the container was set, and NgpContainer exposes the
        /// container.
        /// </summary>
        bool TrySetMonitorContainer(IMonitorContainer monitorContainer);


        /// <summary>
        /// Returns the new internal viewport id and hands back the video data through the out
        /// parameter; buildDetectorMetadata defaults to true.
        /// </summary>
        int RegisterSource(
            ICameraAdapter cameraAdapter,
            Size viewportSize,
            out IVideoData ngpVideoData,
            bool buildDetectorMetadata = true);        

        int RegisterPreviewSource(
            ICameraAdapter cameraAdapter,
            Size viewportSize,
            out IVideoData data);

        
        /// <summary>
        /// Connects by size and resolution, High by default; the overload below takes full
        /// stream parameters instead.
        /// </summary>
        IVideoData ConnectToDisplayStream(
            int internalViewportId, 
            Size viewPort,
            CameraStreamResolution streamResolution = CameraStreamResolution.High,
            bool shouldSavePreviousFrameTexture = true);

        /// <summary>
        /// Unlike the display overloads, resolution has no default here and there is no
        /// previous-frame texture option.
        /// </summary>
        IVideoData ConnectToPreviewStream(
            int viewportId,
            Size viewPort,
            CameraStreamResolution resolution);

        IVideoData ConnectToDisplayStream(
            int internalViewportId,
            VideoStreamParams streamParams,
            bool shouldSavePreviousFrameTexture = true);

        /// <summary>
        /// The disposeViewport flag, true by default, recurs on the audio, Vmda, text-event and
        /// source removal methods below.
        /// </summary>
        void DisconnectViewport(int internalViewportId, bool disposeViewport = true);
        

        /// <summary>
        /// Volume defaults to 50. The overload without a microphone takes only the viewport id and
        /// volume, and SetAudioVolume changes the volume later for a given microphone.
        /// </summary>
        void ConnectAudio(
            int internalViewportId, 
            IMicrophone microphone, 
            int volume = 50);

        void ConnectAudio(
            int internalViewportId,
            int volume = 50);

        void SetAudioVolume(int internalViewportId, IMicrophone microphone, int volume);
        

        void DisconnectAudio(int internalViewportId, bool disposeViewport = true);
        

        void ConnectVmdaTracking(
            int internalViewportId, 
            IEnumerable<IVmdaSource> vmdaSources);

        void DisconnectVmdaTracking(int internalViewportId, bool disposeViewport = true);

        void ConnectTextEventSources(
            int internalViewportId, 
            IEnumerable<ITextSource> textEventSources);

        void DisconnectTextEventSources(int internalViewportId, bool disposeViewport = true);

        
        void ChangeViewportSize(
            int internalViewportId,
            Size newSize,
            Size? screenSize = null,
            float? scaleRatio = null);


        void RemoveSource(int internalViewportId, bool disposeViewport = true);

        void RemoveViewportSource(int internalViewportId);
        

        IEnumerable<IVideoFilter> GetAvailableFilterList();
        /// <summary>
        /// Besides the channel, the out parameter reports which stream resolution the viewport
        /// uses.
        /// </summary>
        IGrabberChannel GetGrabberChannelByViewportId(
            int internalViewportId, 
            out CameraStreamResolution streamResolution);

        ICameraAdapter GetSource(int internalViewportId);
        IVideoData GetVideoData(int internalViewportId);
        int GetInternalId(IVideoData videoData);

        bool IsLiveVideo(int internalViewportId);
        bool IsMultiArchive(int internalViewportId);
        bool IsSingleArchive(int internalViewportId);
        

        /// <summary>
        /// Changes play speed for several viewports in one call.
        /// </summary>
        void UpdateMultiArchivePlaySpeed(IEnumerable<int> viewports, PlaySpeed playSpeed);

        /// <summary>
        /// Wraps an existing compressor for an internal source id and viewport size, whereas
        /// CreateTimeCompressor builds one from a camera and sources.
        /// </summary>
        ITimeCompressor ConnectTimeCompressor(
            ITimeCompressor timeCompressorController,
            int internalSourceId,
            Size viewportSize);
        

        /// <summary>
        /// Keyed by Ngp viewport id, not the internal id, so convert it with GetNgpViewportId
        /// first.
        /// </summary>
        void RegistryViewportUpdateIntervalWatcher(int ngpViewportId, IViewportUpdateIntervalWatcher watcher);
        void UnregistryViewportUpdateIntervalWatcher(int ngpViewportId);


        IVmdaObjectTrackingHistory[] GetArchiveVmdaTrackingHistory(int objectId, IVideoData videoData, DateTime currentTime);


        void ConnectAudioWithoutVideo(IMicrophone microphone);

        AudioData ConnectAudioWithoutVideo(IMediaSourceSpeaker speaker);

        void DisconnectAudioWithoutVideo(AudioData data);
        

        /// <summary>
        /// Takes start and stop times, one archive, one Vmda source and track ids; maxObjects is
        /// unsigned.
        /// </summary>
        ITimeCompressor CreateTimeCompressor(
            ICamera camera,
            DateTime startingPoint,
            DateTime stopTime,
            uint maxObjects,
            IArchiveDataSource archive,
            IVmdaSource vmdaSource,
            TrackId[] trackIds);
        

        void ConnectToStatistics(int ngpViewportId, IVideoData videoData);
        
        IDictionary<int, IVideoMetadata> CreateVmdaBinding(
            IEnumerable<IVmdaSource> vmdaSources,
            IVideoData videoData);

        void AddVmdaViewports(int internalViewportId, IEnumerable<int> ngpViewports);
    }
}
