/*
 * User-rights setup access marked Flags, with the values 0, 1 and 8; NoAccess and All use boolean
 * text keys.
 */
using System;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using Norvivio.Bl.Security;

namespace DRAREREX.BusinessLayer.Contracts.Security.Permissions
{
  [Serializable]
  [Flags]
  public enum UserRightsSetupAccess
  {
    [LocalizableDisplayName("LocalizableBooleanTypeConverter_False")]
    [AccessEnum(EUserRightsSetupAccess.UserRightsSetupAccessNo)]
    NoAccess = 0,
    [LocalizableDisplayName("UserRightsSetupAccess_DevicesAccessOnly")]
    [AccessEnum(EUserRightsSetupAccess.UserRightsSetupAccessDevicesRightsOnly)]
    DevicesAccessRightsOnly = 1,
    /// <summary>
    /// 8 is a single bit, so All &amp; DevicesAccessRightsOnly is 0 and
    /// All.HasFlag(DevicesAccessRightsOnly) is false.
    /// </summary>
    [LocalizableDisplayName("LocalizableBooleanTypeConverter_True")]
    [AccessEnum(EUserRightsSetupAccess.UserRightsSetupAccessAll)]
    All = 8
  }
}
