namespace DRAREREX.BusinessLayer.Contracts.Configuration.Settings
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Settings for the system journal
    /// </summary>
    public interface IJournalSettings : ISerializable
    {
        /// <summary>
        /// Gets or sets a value that determines how long the journal records will be stored
        /// </summary>
        int SystemJournalRetentionPeriodDays { get; set; }

        /// <summary>
        /// Gets or sets a value that determines the minute for midnight cleanup (HH * 60 + MM)
        /// </summary>
        int CleanupPeriod { get; set; }

        /// <summary>
        /// Gets or sets the maximum number of records that will be kept in the log
        /// </summary>
        int ArchiveDepth { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating whether the setting for keeping a specified number of the latest records is available
        /// </summary>
        bool IsArchiveDepthAvailable { get; set; }

        /// <summary>
        /// Gets or sets a value that determines how long the records of vmda metadata will be stored
        /// </summary>
        int VmdaMetadataRetentionPeriodDays { get; set; }

        /// <summary>
        /// Gets or sets a path to a folder for uploading of vmda metadata files.
        /// </summary>
        string VmdaMetadataPath { get; set; }

        /// <summary>
        /// Gets or sets a username for a folder for uploading of vmda metadata files.
        /// </summary>
        string VmdaMetadataPathUsername { get; set; }

        /// <summary>
        /// Gets or sets a password for a folder for uploading of vmda metadata files.
        /// </summary>
        string VmdaMetadataPathPassword { get; set; }

        /// <summary>
        /// Gets or sets the entity tag of the journal settings, which identifies the version of the
        /// stored settings these values were read from.
        /// </summary>
        string Etag { get; set; }
    }
}
