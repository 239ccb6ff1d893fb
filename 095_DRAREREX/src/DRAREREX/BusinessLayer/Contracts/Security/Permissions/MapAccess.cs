/*
 * Map rights as cumulative flags: each level adds one bit to the one before, giving 0, 1, 3 (1|2)
 * and 7 (3|4).
 */
using System;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.BusinessLayer.Contracts.Security.Permissions
{
  [Serializable]
  [Flags]
  public enum MapAccess
  {
    [LocalizableDisplayName("MapAccess_NoAccess")]
    [AccessEnum(Norvivio.Bl.Security.EMapAccess.MapAccessForbid)]
    NoAccess = 0,
    [LocalizableDisplayName("MapAccess_ViewNoScale")]
    [AccessEnum(Norvivio.Bl.Security.EMapAccess.MapAccessViewOnly)]
    ViewOnly = 1,
    [LocalizableDisplayName("MapAccess_ViewAndScale")]
    [AccessEnum(Norvivio.Bl.Security.EMapAccess.MapAccessViewScale)]
    ViewScale = 3,
    /// <summary>
    /// Full 7 &amp; ViewScale 3 gives 3, so Full includes both lower levels. NoAccess is 0, so
    /// HasFlag(NoAccess) is true for every value.
    /// </summary>
    [LocalizableDisplayName("MapAccess_Full")]
    [AccessEnum(Norvivio.Bl.Security.EMapAccess.MapAccessFull)]
    Full = 7
  }
}
