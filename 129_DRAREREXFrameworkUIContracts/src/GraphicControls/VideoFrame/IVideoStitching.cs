/*
 * Contract for a video stitched from several channels. It lists the channels and their frames. It
 * exposes the stitching area, the crop and display rectangles, the output size and scale, and an
 * OpenTK Matrix4 view matrix. It raises events when the status, vertex data, initialization, crop
 * or transform change. It is IDisposable.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using OpenTK;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame
{
    public interface IVideoStitching : IDisposable
    {
        event EventHandler StitchingStatusChanged;
        event EventHandler VertexDataUpdated;
        event EventHandler InitializationCompleted;
        event EventHandler VideoCropChanged;
        event EventHandler TransformChanged;

        int StitchingId { get; set; }

        IStitchedVideoUnderlay Container { get; }

        /// <summary>
        /// A settable concrete List, unlike VideoFrames, which is a read-only IEnumerable.
        /// </summary>
        List<IVideoChannel> StitchedChannels { get; set; }

        IEnumerable<IMonitorVideoFrame> VideoFrames { get; }

        RectangleF StitchingAreaBounds { get; }

        RectangleF CropRect { get; }

        RectangleF DisplayRect { get; }

        SizeF OutputVideoSize { get; }

        SizeF OutputVideoScale { get; }

        Matrix4 ViewMatrix { get; }

        bool IsActive { get; set; }

        bool IsEditing { get; }

        bool IsEnabled { get; set; }

        bool IsInitialized { get; }

        bool IsInvalidated { get; }

        float VideoAspectRatio { get; }

        string CameraName { get; }

        void InitializeModel();

        RectangleF RelativeInputBoundsToAbsolute(RectangleF relativeBounds);

        /// <summary>
        /// Builds a matrix for a given client size; ViewMatrix is a separate read-only property of
        /// the same type.
        /// </summary>
        Matrix4 CreateViewMatrix(Size clientSize);

        /// <summary>
        /// CropRect is read-only, so this is the member that changes the crop through this
        /// contract.
        /// </summary>
        void SetVideoCrop(RectangleF cropRect);

        RectangleF CalcZoomedArea(Rectangle area);
    }
}
