namespace DRAREREX.BusinessLayer.Contracts.Configuration.Settings
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents methods for saving and restore of AlertTimeout settings.
    /// </summary>
    public interface IAlertTimeoutSettings : ISerializable
    {
        /// <summary>
        /// Gets or sets max time (seconds) for alert processing in pending state.
        /// </summary>
        int AlertPendingMaxTimeInSeconds { get; set; }

        /// <summary>
        /// Gets or sets max time (seconds) for alert processing in processing state.
        /// </summary>
        int AlertProcessingMaxIdleTimeInSeconds { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether a comment is required for an alarm alert.
        /// </summary>
        bool IsCommentRequiredForAlarmAlert { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether a comment is required for a false alert.
        /// </summary>
        bool IsCommentRequiredForFalseAlert { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether a comment is required for a warning alert.
        /// </summary>
        bool IsCommentRequiredForWarningAlert { get; set; }
    }
}
