using System;

using DRAREREX.Framework.Utility.CustomUIA;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI
{
    /// <summary>
    /// Represents segment UI element.
    /// </summary>
    public interface ISegmentUI : ISegmentBase, IUIAObjectGuidSupport, IUIAHelpTextSupport
    {
        /// <summary>
        /// Segment event guid.
        /// </summary>
        Guid EventGuid { get; }

        /// <summary>
        /// Segment tool tip title.
        /// </summary>
        string ToolTipTitle { get; }

        /// <summary>
        /// Segment tool tip text.
        /// </summary>
        string ToolTipText { get; }

        /// <summary>
        /// Updates bouds of segment.
        /// </summary>
        /// <param name="newTop">New top of segment.</param>
        /// <param name="newBottom">New bottom of segment.</param>
        void UpdateBounds(float newTop, float newBottom);
    }
}
