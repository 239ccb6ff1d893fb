/*
 * Records one point on an object's track: a time and the bottom-centre of its box. It is built
 * either from a live object snapshot or from a time-compressor frame entry. Only the left, right
 * and bottom edges are stored, because Position needs nothing else.
 */
using System;
using System.Drawing;

using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.Utility;

using MediaTypes = DRAREREX.BusinessLayer.Contracts.MediaSource;
using MediaTimeCompressorTypes = DRAREREX.BusinessLayer.Contracts.TimeCompressor;

namespace DRAREREX.System.Video.OpenGL.Model
{
    public class VmdaObjectTrackingHistory : IVmdaObjectTrackingHistory
    {
        #region Fields

        private readonly double _left, _right, _bottom;

        #endregion

        #region Methods

        public VmdaObjectTrackingHistory(IVmdaObjectInfo vmdaObject)
        {
            Timestamp = vmdaObject.Timestamp;
            _left = vmdaObject.Left;
            _right = vmdaObject.Right;
            _bottom = vmdaObject.Bottom;
        }

        public VmdaObjectTrackingHistory(MediaTimeCompressorTypes.FrameInfo frameInfo)
        {
            // frameTime is converted to a DateTime by FromTimestampQword and then to local time.
            Timestamp = frameInfo.frameTime.FromTimestampQword().ToLocalTime();
            _left = frameInfo.left;
            _right = frameInfo.right;
            _bottom = frameInfo.bottom;
        }

        #endregion

        #region Properties

        public DateTime Timestamp { get; }

        /// <summary>
        /// Midpoint of the left and right edges at the bottom edge. For example, left 10, right 30
        /// and bottom 50 give (20, 50).
        /// </summary>
        public PointF Position => new PointF((float)((_left + _right) / 2), (float)_bottom);

        #endregion
    }
}
