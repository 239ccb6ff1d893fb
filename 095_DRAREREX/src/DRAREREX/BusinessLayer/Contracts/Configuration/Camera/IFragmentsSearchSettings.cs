namespace DRAREREX.BusinessLayer.Contracts.Configuration.Camera
{
    /// <summary>
    /// Settings for fragments search. It includes client-based settings for alerts grouping.
    /// </summary>
    public interface IFragmentsSearchSettings
    {
        /// <summary>
        /// Gets or sets the alerts grouping modifier type.
        /// </summary>
        ModifierType ModifierType { get; set; }

        /// <summary>
        /// Gets or sets
        /// <c>true</c> if zooming on alert object should be performed in archive mode; otherwise, <c>false</c>.
        /// </summary>
        bool UseZoomOnAlertObject { get; set; }
    }
}
