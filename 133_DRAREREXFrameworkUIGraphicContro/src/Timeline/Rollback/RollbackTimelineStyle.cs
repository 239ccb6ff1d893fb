/*
 * Serializable style data for RollbackTimeline: bitmaps, two background colours split at the
 * current time, and the slider offset.
 */
using System;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Rollback;

namespace DRAREREX.Framework.UI.GraphicControls.Timeline.Rollback
{
    [Serializable]
    public class RollbackTimelineStyle : IRollbackTimelineStyle
    {
        public Bitmap WithoutRecord { get; set; }

        public Bitmap Archive { get; set; }

        public Bitmap DetectorTriggering { get; set; }

        public Bitmap Alert { get; set; }

        public Bitmap SignalLost { get; set; }

        public Color BackgroundColorBeforeCurrentTime { get; set; }

        public Color BackgroundColorAfterCurrentTime { get; set; }

        /// <summary>
        /// RollbackTimeline returns this as its SliderYOffset, converted to float.
        /// </summary>
        public int SliderYOffset { get; set; }
    }
}
