/*
 * Holds the stitching settings for a video frame, taken from VideoStitchingParameters, along with
 * the mesh and the stitching engine it uses.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using System.Drawing;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.VideoFrameController
{
    public class VideoFrameStitchingModel: IVideoFrameStitchingModel
    {
        public void SetParameters(VideoStitchingParameters parameters)
        {
            // A null argument leaves the current values in place.
            if (parameters != null)
            {
                CropRect = parameters.CropRect;
                Transform = parameters.Transform;
                IsStitchingConfigured = parameters.IsStitchingConfigured;
            }
        }

        public void ImportModel(IVideoFrameStitchingModel model)
        {
            // Only the Mesh is taken from the other model; every other property stays as it was.
            Mesh = model.Mesh;
        }

        public bool IsStitchingConfigured { get; set; }
        public VideoStitchingTransform Transform { get; set; }
        public Size PreferredViewportSize { get; set; }

        public RectangleF CropRect { get; private set; }
        public StitchedImageMesh Mesh { get; set; }
        public IVideoStitching VideoStitching { get; set; }

        /// <summary>
        /// False while no stitching engine is attached.
        /// </summary>
        public bool IsInitialized => VideoStitching?.IsInitialized == true;
    }
}
