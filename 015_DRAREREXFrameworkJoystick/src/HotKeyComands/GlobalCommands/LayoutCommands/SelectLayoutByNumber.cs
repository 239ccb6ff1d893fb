/*
 * Hot-key command with a localized name that explicitly keeps the read-only flag at false.
 */
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.LayoutCommands
{
    public class SelectLayoutByNumber: GlobalHotKeyCommand
    {
        public override string LocalizedName => StringResources.HotKeyCommand_SelectLayoutByNumber;

        public override bool IsReadonly => false;
    }
}
