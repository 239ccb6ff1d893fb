/*
 * Hot-key command whose name comes from a general bookmark-list resource rather than a
 * command-specific one.
 */
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.Common
{
    public class OpenBookmarksList: GlobalHotKeyCommand
    {
        public override string LocalizedName => StringResources.Global_BookmarkList_Text;
    }
}
