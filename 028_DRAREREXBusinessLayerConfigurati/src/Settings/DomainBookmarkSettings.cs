/*
 * Holds bookmark limits and retention choices with their defaults: a 2-hour maximum duration,
 * indefinite retention with a retention period value of 30, and an empty category array so
 * Categories starts non-null.
 */
namespace DRAREREX.BusinessLayer.Configuration.Settings
{
    using Norvivio.Bl.Settings;
    using DRAREREX.BusinessLayer.Contracts.Configuration.Settings;

    /// <summary>
    /// Represents a configuration of bookmarks.
    /// </summary>
    public class DomainBookmarkSettings : IDomainBookmarkSettings
    {
        /// <summary>
        /// The MAX_ALLOWED values are only exposed through read-only properties, and the setters
        /// accept any number, so staying within 60 and 1095 is up to the code that sets them.
        /// </summary>
        private const int DEFAULT_MAX_DURATION_HOURS = 2;
        private const int MAX_ALLOWED_DURATION_HOURS = 60;
        private const int DEFAULT_RETENTION_PERIOD = 30;
        private const int MAX_ALLOWED_RETENTION_PERIOD = 1095;

        /// <inheritdoc />
        public int MaxDurationHours { get; set; } = DEFAULT_MAX_DURATION_HOURS;

        /// <inheritdoc />
        public int MaxAllowedDurationHours => MAX_ALLOWED_DURATION_HOURS;

        /// <inheritdoc />
        public bool MandatoryProtection { get; set; }

        /// <inheritdoc />
        public ERetentionPeriodDisplayMode RetentionPeriodType { get; set; } = ERetentionPeriodDisplayMode.Indefinitely;

        /// <inheritdoc />
        public int RetentionPeriod { get; set; } = DEFAULT_RETENTION_PERIOD;

        /// <inheritdoc />
        public int MaxAllowedRetentionPeriod => MAX_ALLOWED_RETENTION_PERIOD;

        /// <inheritdoc />
        public BookmarkCategory[] Categories { get; set; } = { };

        /// <inheritdoc />
        public string Etag { get; set; }
    }
}
