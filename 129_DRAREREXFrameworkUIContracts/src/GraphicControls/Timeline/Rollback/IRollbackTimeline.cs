namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Rollback
{
    using Framework.UI.Contracts.GraphicControls.Timeline.TrackUI;
    using DRAREREX.Framework.Utility;
    using System;

    /// <summary>
    /// Represents a rollback timeline.
    /// </summary>
    public interface IRollbackTimeline : ITimeline<IRollbackTimeScale>
    {
        /// <summary>
        /// Gets the style.
        /// </summary>
        /// <value>
        /// The style.
        /// </value>
        IRollbackTimelineStyle Style { get; }

        /// <summary>
        /// Gets a timeline track.
        /// </summary>
        /// <value>
        /// The track.
        /// </value>
        ITrackUI Track { get; }

        /// <summary>
        /// Sets the cursor position.
        /// </summary>
        /// <param name="cursorTime">The cursor time.</param>
        /// <param name="range">The range.</param>
        /// <param name="suppressEvents">if set to <c>true</c> [suppress events].</param>
        void SetCursorPositionParameters(DateTime cursorTime, TimeRange range, bool suppressEvents);

        /// <summary>
        /// Sets the alert position.
        /// </summary>
        /// <param name="alertTime">The alert time.</param>
        void SetTimelineAlertPosition(DateTime alertTime);

       /// <summary>
       /// Sets a timeline track.
       /// </summary>
       /// <param name="track">The timeline track.</param>
        void SetTrack(ITrackUI track);

       /// <summary>
       /// Updates a timeline track.
       /// </summary>
       /// <param name="track">The timeline track to update with.</param>
        void UpdateTrack(ITrackUI track);
    }
}
