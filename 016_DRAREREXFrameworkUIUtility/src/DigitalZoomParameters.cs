using System;
using System.Drawing;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Utility
{
    /// <summary>
    /// A digital zoom: the point the view is centred on, in frame-relative coordinates (0..1, or
    /// pan/tilt angles in a dewarped view), and the zoom factor. Two instances are equal when both
    /// agree to the fifth decimal digit, so a zoom recomputed from the view still matches the one
    /// it was set from.
    /// </summary>
    [Serializable]
    public sealed class DigitalZoomParameters
    {
        private static readonly PointF FRAME_CENTER = new PointF(0.5f, 0.5f);

        public DigitalZoomParameters(PointF zoomPoint, float zoomValue)
        {
            ZoomPoint = zoomPoint;
            ZoomValue = zoomValue;
        }

        public PointF ZoomPoint { get; }

        public float ZoomValue { get; }

        /// <summary>
        /// No zoom set: point (0, 0) and factor 0, which no view applies as it is.
        /// </summary>
        public static DigitalZoomParameters Empty => new DigitalZoomParameters(PointF.Empty, 0f);

        public bool IsEmpty => Equals(Empty);

        /// <summary>
        /// The given zoom factor centred on the middle of the frame.
        /// </summary>
        public static DigitalZoomParameters DefaultZoom(float zoomValue)
        {
            return new DigitalZoomParameters(FRAME_CENTER, zoomValue);
        }

        public DigitalZoomParameters Clone()
        {
            return new DigitalZoomParameters(ZoomPoint, ZoomValue);
        }

        public override bool Equals(object obj)
        {
            return obj is DigitalZoomParameters other
                && MathHelper.PointEqual(ZoomPoint, other.ZoomPoint)
                && ZoomValue.FloatEqual(other.ZoomValue);
        }

        /// <summary>
        /// Equality allows a small difference, so equal instances can only be sure to share a hash
        /// when all share one.
        /// </summary>
        public override int GetHashCode()
        {
            return typeof(DigitalZoomParameters).GetHashCode();
        }

        public override string ToString()
        {
            return $"ZoomPoint={ZoomPoint}, ZoomValue={ZoomValue}";
        }
    }
}
