using System.Drawing;
using DRAREREX.Framework.Utility.CustomUIA;

namespace DRAREREX.Framework.UI.GraphicControls.CustomUIA
{
    /// <summary>
    /// Provider for a timeline track; its bounds borrow the parent's vertical extent.
    /// </summary>
    public class TrackUI_UIAProvider : FragmentRootProvider
    {
        public TrackUI_UIAProvider(Timeline.Track.TrackUI widget)
            : base(widget)
        {
        }

        public override Rectangle BoundAbs
        {
            get
            {
                // Assumes the parent provider is the timeline and is not null.
                Rectangle boundForTimeline = Parent.BoundAbs; // Gets Timeline
                boundForTimeline.Width = (_control as Timeline.Track.TrackUI).Width; // sets Timeline BoundAbs width from TrackUI Width
                // Location here is an int offset along X, added to the timeline's left edge.
                boundForTimeline.X += (_control as Timeline.Track.TrackUI).Location; // uses correct TrackUI X location
                return boundForTimeline;
            }
        }

        public override bool IsControlSutableToBePresented
        {
            // Always presented, regardless of visibility or size.
            get { return true; } // track control uses TrackStripProvider
        }
    }
}
