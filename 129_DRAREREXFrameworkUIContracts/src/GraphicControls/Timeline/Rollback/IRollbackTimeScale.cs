namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Rollback
{
    using System.Collections.Generic;
    using System;

    /// <summary>
    /// Represents rollback time scale. Extends <see cref="ITimeScale"/>  with time points labels 
    /// drawing.
    /// </summary>
    public interface IRollbackTimeScale : ITimeScale
    {
        /// <summary>
        /// Gets the current alert time in pixels.
        /// </summary>
        /// <returns>The current alert time in pixels.</returns>
        float CurrentAlertTimeOffset { get; }

        /// <summary>
        /// Gets the current alert time availability.
        /// </summary>
        /// <returns>True if current alert away, else false.</returns>
        bool IsCurrentAlertTimeAvailable { get; }

        /// <summary>
        /// Gets or sets the style of the rollback time line.
        /// </summary>
        /// <value>
        /// The style.
        /// </value>
        IRollbackTimeScaleStyle Style { get; set; }

        /// <summary>
        /// Gets the time points.
        /// </summary>
        /// <value>
        /// The time points.
        /// </value>
        IList<KeyValuePair<float, KeyValuePair<bool, string>>> TimePoints { get; }

        /// <summary>
        /// Sets the alert time.
        /// </summary>
        /// <param name="alertTime">The alert time.</param>
        void SetAlertDateTime(DateTime alertTime);
    }
}
