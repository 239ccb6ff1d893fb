/*
 * Reset choices with no AccessEnum mapping. Unselected at -1 stays apart from
 * default(ResetAccess), which is 0, Unspecified.
 */
using System;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.BusinessLayer.Contracts.Security.Permissions
{
  [Serializable]
  public enum ResetAccess
  {
  [LocalizableDisplayName("")]
    Unselected = -1,
    [LocalizableDisplayName("PermissionConfigurationDialog_AccessInherited")]
    Unspecified = 0,
    // older contract's name, for its callers (026 MacroModePropertyDescriptor, MacroGroupTypeDescriptor)
    [LocalizableDisplayName("Permission_NoAccess")]
    NoAccess = 1,
  }
}
