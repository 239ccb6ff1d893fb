namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

    /// <summary>
    /// Component for applying privacy masks in snapshots and video.
    /// </summary>
    public enum MaskingPrivacy
    {
        /// <summary>
        /// Use this option to export the footage without privacy masks.
        /// </summary>
        [LocalizableDisplayName("ArchiveExportNotes_ExportNotesDialog_NotApplyMask")]
        NotApply,

        /// <summary>
        /// Use this option to export the footage with privacy masks.
        /// </summary>
        [LocalizableDisplayName("ArchiveExportNotes_ExportNotesDialog_ApplyMask")]
        Apply,

        /// <summary>
        /// Use this option to export the footage with the regions marked as masked blocked and
        /// remove privacy masks from other regions.
        /// </summary>
        [LocalizableDisplayName("ArchiveExportNotes_ExportNotesDialog_ApplyAndInvertMask")]
        ApplyAndInvert
    }
}
