namespace DRAREREX.BusinessLayer.Contracts.Configuration.Settings
{
    using Norvivio.Bl.Settings;

    /// <summary>
    /// Defines bookmark settings of a domain; values of -1 mean not limited.
    /// </summary>
    public interface IDomainBookmarkSettings
    {
        /// <summary>
        /// Gets or sets the maximum bookmark duration in hours.
        /// </summary>
        int MaxDurationHours { get; set; }

        /// <summary>
        /// -1 if not limited. Corresponds to the edit period from the SDK. 
        /// </summary>
        int MaxAllowedDurationHours { get; }

        /// <summary>
        /// Gets or sets whether bookmark protection is mandatory.
        /// </summary>
        bool MandatoryProtection { get; set; }

        /// <summary>
        /// Not changed automatically after RetentionPeriod change. 
        /// </summary>
        ERetentionPeriodDisplayMode RetentionPeriodType { get; set; }

        /// <summary>
        /// -1 if not limited 
        /// </summary>
        int RetentionPeriod { get; set; }

        /// <summary>
        /// -1 if not limited 
        /// </summary>
        int MaxAllowedRetentionPeriod { get; }

        /// <summary>
        /// Gets or sets the bookmark categories.
        /// </summary>
        BookmarkCategory[] Categories { get; set; }

        /// <summary>
        /// Gets or sets the entity tag of these settings.
        /// </summary>
        string Etag { get; set; }
    }
}
