/*
 * Works out where the video view should zoom so that it follows objects reported by a detector.
 * Each caller-supplied object's recent history gives a velocity, and that velocity pushes its box
 * ahead by the update delay. The union of those predicted boxes is compared with the last zoom
 * area, which is kept in fields between calls. The area is replaced, widened or left unchanged
 * based on elapsed time and on how far its center moved. All rectangles use 0–1 frame coordinates,
 * where (0,0,1,1) is the whole frame.
 */
using System;
using System.Drawing;
using System.Linq;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.VideoFrameController
{
    internal class AutoTracking
    {
        /// <summary>
        /// Minimum spacing between full replacements of the zoom area; it is also how far ahead, in
        /// milliseconds, each object's box is projected.
        /// </summary>
        private const int AUTO_TRACKING_DELAY_MILLISECONDS = 1000;
        /// <summary>
        /// Largest center movement on either axis, in frame units, that may still replace the zoom
        /// area inside the delay window.
        /// </summary>
        private const float AUTO_TRACKING_FORESTALLING = 0.2f;
        private const int MIN_OBJECT_LIFE_TIME = 400; // milliseconds

        private RectangleF _lastTrackingBounds;
        private DateTime _lastTrackingUpdateTime;
        private RectangleF _defaultZoomBounds;
        private readonly RectangleF noZoomBounds = new RectangleF(0, 0, 1, 1);

        public bool AutoTrackingAvailable { get; set; }
        public bool AutoTrackingEnabled { get; set; }
        public bool AutoFitEnabled { get; set; }
        public bool AutoFitWorking { get; set; }

        public AutoTracking()
        {
            _lastTrackingBounds = _defaultZoomBounds = noZoomBounds;
            _lastTrackingUpdateTime = DateTime.MinValue;

            AutoTrackingAvailable = true;
            AutoTrackingEnabled = false;
            AutoFitEnabled = false;
            AutoFitWorking = false;
        }

        public void SetDefaultZoom(RectangleF defaultZoomBounds)
        {
            // The fallback is stored only while tracking is on; an empty rectangle falls back to
            // the whole frame.
            if (AutoTrackingEnabled)
                _defaultZoomBounds = defaultZoomBounds.IsEmpty ? noZoomBounds : defaultZoomBounds;
        }

        /// <summary>
        /// RectangleF.Empty means "keep the current zoom", either because tracking is off or
        /// because nothing has changed enough yet.
        /// </summary>
        public RectangleF GetZoomAreaByDetectorTracking(global::System.Collections.Generic.ICollection<IDetectorTrackingObject> trackingObjects)
        {
            if (trackingObjects == null || !AutoTrackingEnabled)
                return RectangleF.Empty;

            bool isContentBased = true;

            var objectsUnionR = getDetectorTrackingBounds(trackingObjects);
            var zoomBounds = objectsUnionR;
            if (objectsUnionR.IsEmpty)
            {
                zoomBounds = _defaultZoomBounds;
                isContentBased = false;
            }

            DateTime updateTime = DateTime.Now;
            bool timeExceeded = (updateTime - _lastTrackingUpdateTime).TotalMilliseconds >= AUTO_TRACKING_DELAY_MILLISECONDS;
            // True only when some object produced a box and that box reaches outside the last
            // area.
            bool fullSourceRegion = !_lastTrackingBounds.Contains(zoomBounds) && !objectsUnionR.IsEmpty;
            // If the delay has passed, or the area moved by a small step, the new area replaces
            // the old one and the timer restarts. A large jump inside the delay only widens the
            // old area via union, and the timer does not restart.
            if (timeExceeded || (fullSourceRegion && !isLargeShift(_lastTrackingBounds, zoomBounds)))
            {
                _lastTrackingBounds = zoomBounds;
                _lastTrackingUpdateTime = updateTime;
            }
            else if (fullSourceRegion)
            {
                _lastTrackingBounds = RectangleF.Union(_lastTrackingBounds, zoomBounds);
            }
            else
                return RectangleF.Empty;

            if (!isContentBased)
                return _lastTrackingBounds;

            // Content-based areas get a 0.05 margin on each side, clamped to the frame, e.g.
            // (0.3,0.4,0.2,0.2) becomes (0.25,0.35,0.3,0.3).
            return new RectangleF(Math.Max(_lastTrackingBounds.X - 0.05f, 0),
                Math.Max(_lastTrackingBounds.Y - 0.05f, 0),
                Math.Min(_lastTrackingBounds.Width + 0.1f, 1),
                Math.Min(_lastTrackingBounds.Height + 0.1f, 1));
        }

        private static bool isLargeShift(RectangleF r1, RectangleF r2)
        {
            var p1 = VideoHelper.GetCenterPointOfRectangleF(r1);
            var p2 = VideoHelper.GetCenterPointOfRectangleF(r2);
            // Example: centers at X 0.5 and 0.75 differ by 0.25 > 0.2, so this counts as a large
            // shift.
            return Math.Abs(p1.X - p2.X) > AUTO_TRACKING_FORESTALLING || Math.Abs(p1.Y - p2.Y) > AUTO_TRACKING_FORESTALLING;
        }

        private PointF? getVelocity(IDetectorTrackingObject obj)
        {
            var trackingHistory = obj.TrackingHistoryQueue.ToArray();
            if (trackingHistory.Length == 0)
                return null;

            var current = trackingHistory.Last();
            var limitTS = current.Timestamp - TimeSpan.FromMilliseconds(MIN_OBJECT_LIFE_TIME);
            var lowerIndex = trackingHistory.LowerBound(x => x.Timestamp.CompareTo(limitTS));
            // Without an earlier sample before the returned index, there is no time span to
            // measure, so the object is skipped.
            if (lowerIndex <= 0)
                return null;

            var prev = trackingHistory[lowerIndex - 1];
            float td = (float)(current.Timestamp - prev.Timestamp).TotalMilliseconds;
            // Velocity is in frame units per millisecond, because td is in milliseconds.
            return new PointF((current.Position.X - prev.Position.X) / td, (current.Position.Y - prev.Position.Y) / td);
        }

        private RectangleF getRect(IDetectorTrackingObject obj, PointF velocity)
        {
            // Shifts the current box by 1000 ms of motion and keeps its size.
            return new RectangleF((float)obj.CurrentLeft + velocity.X * AUTO_TRACKING_DELAY_MILLISECONDS,
                (float)obj.CurrentTop + velocity.Y * AUTO_TRACKING_DELAY_MILLISECONDS,
                (float)(obj.CurrentRight - obj.CurrentLeft),
                (float)(obj.CurrentBottom - obj.CurrentTop));
        }

        private RectangleF getDetectorTrackingBounds(global::System.Collections.Generic.ICollection<IDetectorTrackingObject> trackingObjects)
        {
            return VideoDetectionHelper.GetMaxBoundsForObjects(trackingObjects
                .Select(r => new { Result = r, Velocity = getVelocity(r) })
                .Where(r => r.Velocity != null)
                .Select(r => getRect(r.Result, r.Velocity.Value))
                .Where(r => !r.IsEmpty));
        }
    }
}
