/*
 * Hot-key command with a localized name that reports itself as read-only, overriding the base
 * default of false.
 */
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.Common
{
    public class CancelGlobal: GlobalHotKeyCommand
    {
        public override string LocalizedName => StringResources.HotKeyCommand_CancelGlobal;

        public override bool IsReadonly => true;

        public CancelGlobal()
        {
        }
    }
}
