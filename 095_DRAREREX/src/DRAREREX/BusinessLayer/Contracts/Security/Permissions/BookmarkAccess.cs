/*
 * Bookmark access levels marked Flags, where each level holds every bit of the level below it: 1,
 * 3 (1|2), 7 (3|4), 15 (7|8).
 */
using System;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.BusinessLayer.Contracts.Security.Permissions
{
  [Serializable]
  [Flags]
  public enum BookmarkAccess
  {
    /// <summary>
    /// NoAccess is bit 1, not zero, so every other member also has the NoAccess bit set.
    /// </summary>
    [LocalizableDisplayName("Permission_NoAccess")]
    [AccessEnum(Norvivio.Bl.Security.EBookmarkAccess.BookmarkAccessNo)]
    NoAccess = 1,
    [LocalizableDisplayName("CommentAccess_Create")]
    [AccessEnum(Norvivio.Bl.Security.EBookmarkAccess.BookmarkAccessCreate)]
    Create = 3,
    /// <summary>
    /// Worked example: CreateProtect 7 &amp; Create 3 gives 3, so HasFlag(Create) is true for
    /// CreateProtect and for every higher level.
    /// </summary>
    [LocalizableDisplayName("CommentAccess_CreateProtect")]
    [AccessEnum(Norvivio.Bl.Security.EBookmarkAccess.BookmarkAccessCreateProtect)]
    CreateProtect = 7,
    [LocalizableDisplayName("CommentAccess_CreateProtectEditDelete")]
    [AccessEnum(Norvivio.Bl.Security.EBookmarkAccess.BookmarkAccessCreateProtectEditDelete)]
    CreateProtectEditDelete = 15,
  }
}
