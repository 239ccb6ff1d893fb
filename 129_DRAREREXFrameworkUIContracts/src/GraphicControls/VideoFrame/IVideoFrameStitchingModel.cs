/*
 * Stitching state for a video frame: parameters, mesh, crop rectangle, transform, preferred
 * viewport size and a settable IVideoStitching reference.
 */
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame
{
    public interface IVideoFrameStitchingModel
    {
        void SetParameters(VideoStitchingParameters parameters);

        /// <summary>
        /// Its source is another model of the same contract.
        /// </summary>
        void ImportModel(IVideoFrameStitchingModel model);

        RectangleF CropRect { get; }

        StitchedImageMesh Mesh { get; set; }

        IVideoStitching VideoStitching { get; set; }

        bool IsInitialized { get; }

        bool IsStitchingConfigured { get; set; }

        VideoStitchingTransform Transform { get; set; }

        Size PreferredViewportSize { get; set; }
    }
}
