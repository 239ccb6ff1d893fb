/*
 * Contract for a widget that shows one video stream. It holds an IVideoData as its source and an
 * IVideoFrameRenderer, whose Draw and DrawNc take the frame itself. It also holds drawing areas, a
 * digital zoom presenter and a zoom strategy. Most other members are display flags and settings
 * for selection, freezing, tracking, masking, privacy and overlay text. Events report changes to
 * the video data, the source size, the archive record status and export masking.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.PTZ;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Zoom;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Renderer;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame
{
    public interface IVideoFrame : IWidget, IVideoContentReceiver
    {
        event EventHandler VideoDataChanging;
        event EventHandler VideoDataChanged;
        event EventHandler VideoSourceSizeChanged;
        event EventHandler ArchiveRecordStatusChanged;
        event EventHandler ExportMaskingActiveChanged;

        IVideoData VideoData { get; set; }

        IVideoFrameDrawingArea DrawingArea { get; set; }

        IVideoFrameDrawingArea OverlayTextDrawingArea { get; }

        IVideoFrameRenderer Renderer { get; set; }

        ICollection<IDetectorTrackingObject> DetectorTrackingResult { get; }

        int RotationAngle { get; set; }

        IVideoFilter Filter { get; set; }

        IVideoFrameStyle Style { get; }

        /// <summary>
        /// Set-only: callers can push a time but cannot read it back through this contract.
        /// </summary>
        DateTime JustAlarmedTime { set; }

        bool IsSelected { get; set; }

        bool IsVideoSourceLinked { set; get; }

        bool IsConnectionBroken { set; get; }

        /// <summary>
        /// Nullable int, so a frame can carry no progress number at all.
        /// </summary>
        int? ReplicationProgress { get; set; }

        bool IsActivated { get; set; }

        bool IsArchiveRecordAbsent { get; }

        bool IsAccessToArchiveRecordRestricted { get; }

        /// <summary>
        /// IsArchiveRecordAbsent and IsAccessToArchiveRecordRestricted are read-only. This call is
        /// the only member here that changes them, and it sets both together.
        /// </summary>
        void UpdateArchiveRecordStatus(bool isArchiveAbsent, bool isAccessToArchiveRestricted);

        bool IsOverlayTextSizeChanged { get; set; }

        bool ShowVideoMetadata { get; set; }

        bool IsVideoRenderingStatisticsEnabled { get; set; }

        bool IsDetectorVisualsRenderingDisabled { get; set; }

        bool IsVideoFrozen { set; get; }

        bool ShowTrackingObjects { get; set; }
        bool ShowMaskObjects { get; set; }

        bool ShowOnlyFaces { get; set; }

        bool ShowTrackingParams { get; set; }
        PrivacyVideoShowing AllowShowPrivacyVideo { get; set; }

        bool ExportMaskingActive { get; set; }
        /// <summary>
        /// Maps a string key to a set of uint values; as an ISet, each value appears at most once
        /// per key.
        /// </summary>
        IDictionary<string, ISet<uint>> UnmaskedTracks { get; set; }
        /// <summary>
        /// The caller passes whether rotation applies and gets the ratio as a float.
        /// </summary>
        float GetAspectRatio(bool rotated);
        Size RequiredVideoSize { get; }
        bool ShowLastFrame { get; set; }

        IPanomorphStatus Panomorph { get; }

        bool IsPanomorphUnsupported { get; set; }

        void TryToRestoreLastFrame();

        Size ActualVideoSourceSize { get; }

        IPrivacyMaskSettings PrivacyMaskSettings { get; }

        IOverlayTextSettings OverlayTextSettings { get; }

        IVideoFrameDrawingArea CreateDefaultDrawingArea();
        void RememberLastFrame();
        void ResetLastFrame();
        /// <summary>
        /// IVideoFrameRenderer has a method of the same name that takes this frame, and a
        /// SetFrozenImage for storing a Bitmap.
        /// </summary>
        Bitmap GetFrozenOrCurrentImage();
        Bitmap GetCurrentImage();

        Dictionary<string, Rectangle> OverlayTextRectangles { get; }
        bool IsOverlayTextEnabled { get; set; }

        /// <summary>
        /// Установить состояние "видеоокно в фокусе"
        /// </summary>
        /// <param name="hovered">если True - фокус установлен, если False - фокус убран</param>
        void SetHoveredBackgroundImage(bool hovered);

        void RecalculateOverlayTextRectangles();
        FastSearchMask SearchMask { get; set; }
        void ReinitPanomorphSettings();

        /// <summary>
        /// Takes track names and the show flag together; Tracks and ShowTrackingObjects expose the
        /// same kinds of value as properties.
        /// </summary>
        void UpdateTracking(string[] tracks, bool showTrackingObjects);

        string[] Tracks { get; }

        IVideoFrameDigitalZoomPresenter DigitalZoomPresenter { get; }

        IUniversalZoomStrategy ZoomStrategy { get; }
    }
}
