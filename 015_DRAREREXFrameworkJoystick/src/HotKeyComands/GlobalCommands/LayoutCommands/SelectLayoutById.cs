/*
 * Hot-key command with a localized name that restates the base read-only value of false
 * explicitly, so it stays editable.
 */
using DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.LayoutCommands
{
    public class SelectLayoutById: GlobalHotKeyCommand
    {
        public override string LocalizedName => StringResources.HotKeyCommand_SelectLayoutById;

        public override bool IsReadonly => false;
    }
}
