namespace DRAREREX.BusinessLayer.Contracts.Configuration.Settings
{
    using System.Runtime.Serialization;

    /// <summary>
    /// This interface is used for save and restore of the export settings.
    /// </summary>
    [System.Obsolete("Export settings have become local and personal to each user. IExportUserSettings is used instead of this class")]
    public interface IExportSettings : ISerializable
    {
        /// <summary>
        /// Gets or sets export directory path for video.
        /// </summary>        
        string PathToDirectoryOfExportingVideo { get; set; }

        /// <summary>
        /// Gets or sets export directory path for snapshots.
        /// </summary>        
        string PathToDirectoryOfExportingSnapshot { get; set; }

        /// <summary>
        /// Is true, need to export snapshot after freeze.
        /// </summary>
        bool IsExportSnapshotOnFreeze { get; set; }

        /// <summary>
        /// Include text captions
        /// </summary>
        bool IsExportTitles { get; set; }
    }
}
