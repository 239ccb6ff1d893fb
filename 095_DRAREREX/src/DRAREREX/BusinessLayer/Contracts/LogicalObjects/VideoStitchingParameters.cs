using System;
using System.Drawing;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects
{
    /// <summary>
    /// The stitching of a layout cell's video: the crop of the stitched picture, in parts of its
    /// size, and the camera transform, once stitching is configured.
    /// </summary>
    [Serializable]
    public class VideoStitchingParameters : IEquatable<VideoStitchingParameters>
    {
        /// <summary>
        /// The whole picture.
        /// </summary>
        private static readonly RectangleF WHOLE_PICTURE = new RectangleF(0, 0, 1, 1);

        public VideoStitchingParameters()
            : this(WHOLE_PICTURE, null, false)
        {
        }

        public VideoStitchingParameters(RectangleF cropRect, VideoStitchingTransform transform, bool isStitchingConfigured)
        {
            CropRect = cropRect;
            Transform = transform;
            IsStitchingConfigured = isStitchingConfigured;
        }

        /// <summary>
        /// The crop as the layout message keeps it: left, top, width and height. Fewer than four
        /// values mean the whole picture.
        /// </summary>
        public VideoStitchingParameters(float[] crop, VideoStitchingTransform transform, bool isStitchingConfigured)
            : this(crop != null && crop.Length >= 4 ? new RectangleF(crop[0], crop[1], crop[2], crop[3]) : WHOLE_PICTURE,
                transform, isStitchingConfigured)
        {
        }

        /// <summary>
        /// A new instance on each access, so that a caller may change it.
        /// </summary>
        public static VideoStitchingParameters Empty => new VideoStitchingParameters();

        public RectangleF CropRect { get; set; }

        /// <summary>
        /// Left, top, width and height of CropRect.
        /// </summary>
        public float[] Crop => new[] { CropRect.X, CropRect.Y, CropRect.Width, CropRect.Height };

        public VideoStitchingTransform Transform { get; set; }

        public bool IsStitchingConfigured { get; set; }

        public bool Equals(VideoStitchingParameters other)
        {
            return other != null &&
                   CropRect == other.CropRect &&
                   Equals(Transform, other.Transform) &&
                   IsStitchingConfigured == other.IsStitchingConfigured;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as VideoStitchingParameters);
        }

        public override int GetHashCode()
        {
            return HashCodeUtility.GetHashForObjects(CropRect, Transform, IsStitchingConfigured);
        }
    }
}
