/*
 * Hot-key command that only supplies its localized name and keeps all base defaults.
 */
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.Common
{
    public class OpenLayoutMenu: GlobalHotKeyCommand
    {
        public override string LocalizedName => StringResources.HotKeyCommand_OpenLayoutMenu;
    }
}
