/*
 * Describes the video source behind one frame. It holds a live connection and an archive
 * connection, and reports the one in use through CurrentConnection. It exposes the size, timing,
 * texture, camera settings and statistics that the drawing side reads. Detector events come in
 * through UpdateTrackingData. Tracked objects go out through GetTrackingObjects and the
 * VmdaTrackingData property, whose type is IVmdaTrackingData, with VmdaTrackingDataChanged as its
 * event. Owners dispose it as IDisposable.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.MediaSource;
using DRAREREX.BusinessLayer.Contracts.MonitorContainer;
using DRAREREX.BusinessLayer.Contracts.TimeCompressor;
using DRAREREX.Framework.Utility;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame
{
    public interface IVideoData : ITextureHolder, IDisposable
    {
        ILiveConnection LiveConnection { set; get; }
        IArchiveConnection ArchiveConnection { set; get; }
        /// <summary>
        /// Read-only, unlike the two settable connections above, so callers cannot pick the current
        /// connection through this member.
        /// </summary>
        IMultimediaConnection CurrentConnection { get; }

        Size LastVideoSize { get; } // Последний размер видеопотока или размер, подходящий для последнего видеопотока

        DateTime LastRenderedFrameTime { get; } // Время последнего отрендереного кадра

        TimeSpan RenderElapsed { get; }

        IEnumerable<IArchiveDataSource> Archives { set; get; }

        bool IsArchives { get; }

        IVideoTexture CurrentTexture { get; }

        ICameraAdapter CameraAdapter { get; }

        IImmervisionPanomorphSettings PanomorphSettings { get; }

        CameraStreamResolution StreamResolution { get; }

        Size LastRequestedVideoSourceSize { get; }

        IVideoDataMetadata Metadata { get; }
        IVideoDataBookmarks BookmarkData { get; }
        IVideoDataUserComments UserCommentData { get; }

        /// <summary>
        /// Returns the same element type as IVmdaTrackingData.TrackingObjects and
        /// IVideoFrame.DetectorTrackingResult.
        /// </summary>
        ICollection<IDetectorTrackingObject> GetTrackingObjects();
        event EventHandler VmdaTrackingDataChanged;
        DateTime TimelineTrackFlagTime { get; set; }
        bool TimeCompressorMode { get; }

        VideoStatisticContainer VideoRenderingStatistics { get; }

        /// <summary>
        /// True, if we were connected then connection broken.
        /// </summary>
        bool IsDisconnected { get; }
        /// <summary>
        /// IVideoFrame declares its own settable RotationAngle of the same type.
        /// </summary>
        int RotationAngle { get; set; }
        string StreamAccessPoint { get; }
        bool ShowDetectorsParams { get; set; }
        bool ShowCameraTransform { get; set; }
        bool ShowTrackLifeTime { get; set; }
        /// <summary>
        /// Two separate read-only flags; callers set neither through this contract.
        /// </summary>
        bool InArchiveMode { get; }
        bool InLiveMode { get; }
        bool IsContentReceivedEver { get; set; }

        event DataEventHandler<Size> ActualVideoSourceSizeChanged;
        event EventHandler FlipYChanged;
        event EventHandler LastRenderedFrameTimeChanged;
        event EventHandler<TextEventSourceDataChangedEventArgs> TextEventSourceDataChanged;

        TitleObject LastTitleObject(string textSource);

        void UpdateDetectorParams();
        /// <summary>
        /// Takes the show flag, the track names and a detector type name in one call, while
        /// ShowDetectorsParams above can also be set on its own.
        /// </summary>
        void SetDetectorParams(bool showDetectorsParams, string[] tracks, string detectorTypeName);

        event DataEventHandler<bool> Updated;
        event EventHandler RequestedFrameReceived;
        /// <summary>
        /// Its parameter matches the bool carried by the Updated event.
        /// </summary>
        void OnUpdated(bool forceCompleted);

        /// <summary>
        /// The archive sequence is an argument here, separate from the Archives property, so
        /// callers choose which archives to pass.
        /// </summary>
        IVmdaTrackHistoryReader CreateVmdaTrackHistoryReader(IMonitorContainer monitor, IEnumerable<IArchiveDataSource> archives, IVmdaSource vmdaSource);

        void UpdateTrackingData(DetectorEventArgs detectorArgs);
        IVmdaTrackingData VmdaTrackingData { get; set; }

        /// <summary>
        /// The Bitmap comes wrapped in an IObservableValue, not returned directly.
        /// </summary>
        IObservableValue<Bitmap> ArchiveSnapshot();
    }
}
