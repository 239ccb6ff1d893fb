/*
 * Archive writing modes for a camera, stored in one byte, each tagged with a localization key for
 * its display name.
 */
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls
{
    /// <summary>
    /// None is 0 and the other values are the distinct bits 0x02, 0x04 and 0x08; 0x01 is not used.
    /// </summary>
    public enum CameraToArchiveWritingMode : byte
    {
        [LocalizableDisplayName("ArchiveConfigurationDialog_ArchiveBeingWrittenModeEnum_NoneValue")]
        None = 0x00,
        [LocalizableDisplayName("ArchiveConfigurationDialog_ArchiveBeingWrittenModeEnum_FullValue")]
        Full = 0x02,
        [LocalizableDisplayName("ArchiveConfigurationDialog_ArchiveBeingWrittenModeEnum_InsideOfTimeZone")]
        InsideOfTimeZone = 0x04,
        [LocalizableDisplayName("ArchiveConfigurationDialog_ArchiveBeingWrittenModeEnum_OnDemand")]
        OnDemand = 0x08
    }
}
