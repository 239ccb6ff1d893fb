/*
 * Read-only hot-key command with a localized name; its description stays empty and its key type
 * stays single-press.
 */
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.Common
{
    public class Digit1 : GlobalHotKeyCommand
    {
        public override string LocalizedName => StringResources.HotKeyCommand_Digit1;
        public override bool IsReadonly => true;
    }
}
