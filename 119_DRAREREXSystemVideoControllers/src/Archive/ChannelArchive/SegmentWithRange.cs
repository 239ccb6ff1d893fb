/*
 * Holds a timeline segment's Top and Bottom positions, the TimeRange it covers and its display
 * Type. It exposes these values to UI automation as help text.
 */
using System;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Horizontal;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;

namespace DRAREREX.System.Video.Controllers.Archive.ChannelArchive
{
    public struct SegmentWithRange : ISegmentWithRange
    {
        public float Top { get; private set; }

        public float Bottom { get; private set; }

        public float Width
        {
            // Computed from Top and Bottom on each read rather than stored, so it always matches
            // them.
            get { return Bottom - Top; }
        }

        public TimeRange Range { get; private set; }

        public DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI.SegmentTypeUI Type { get; set; }

        public SegmentWithRange(float top, float bottom, TimeRange range, DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI.SegmentTypeUI type)
            : this()
        {
            Top = top;
            // A zero-length segment is widened to 8. Example: top 100 and bottom 100 become 100 to
            // 108, so Width is 8.
            Bottom = top == bottom? top + 8 : bottom;
            Range = range;
            Type = type;
        }

        #region Implementation of IUIAObjectGuidSupport

        public Guid ObjectGuid
        {
            get { return Guid.Empty; }
        }

        #endregion

        #region Implementation of IUIAHelpTextSupport

        public HelpText HelpText
        {
            get
            {
                // The help text lists Type, Top, Bottom, the derived Width and Range for UI
                // automation.
                var t = BaseHelpText.Fabric(this);

                t.AddValue("Type", Type);
                t.AddValue("Top", Top);
                t.AddValue("Bottom", Bottom);
                t.AddValue("Width", Width);
                t.AddValue("Range", Range);

                return t;
            }
        }

        #endregion
    }
}
