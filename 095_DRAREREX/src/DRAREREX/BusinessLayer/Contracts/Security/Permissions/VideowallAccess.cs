/*
 * Three-level videowall permission, where each member maps to a matching
 * Norvivio.Bl.Security.EVideowallAccess value through AccessEnum and to a resource key through
 * LocalizableDisplayName.
 */
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.BusinessLayer.Contracts.Security.Permissions;
using ProtoAccess = Norvivio.Bl.Security.EVideowallAccess;


namespace DRAREREX.BusinessLayer.Contracts.Security.Permissions
{
    /// <summary>
    /// Values step by ten (0, 10, 20), and an int cast outside these still compiles but matches no
    /// member.
    /// </summary>
    [System.Serializable]
    public enum VideowallAccess
    {
        [LocalizableDisplayName("PermissionConfigurationDialog_AccessInherited"), AccessEnum(ProtoAccess.VideowallAccessUnspecified)]
        Unspecified = 0,

        [LocalizableDisplayName("LocalizableBooleanTypeConverter_False"), AccessEnum(ProtoAccess.VideowallAccessForbid)]
        NoAccess = 10,

        [LocalizableDisplayName("LocalizableBooleanTypeConverter_True"), AccessEnum(ProtoAccess.VideowallAccessFull)]
        FullAccess = 20
    }
}
