/*
 * Archive volume storage kinds, block or object, each shown in property grids under its
 * localizable display name key.
 */
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    public enum EArchiveFileSystemType
    {
        [LocalizableDisplayName("ArchiveVolume_FileSytemType_Block")]
        Block,
        [LocalizableDisplayName("ArchiveVolume_FileSytemType_Object")]
        Object
    }
}
