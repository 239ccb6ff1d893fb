/*
 * Hot-key command that supplies a localized name and description, staying editable and
 * single-press as in the base class.
 */
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.Common
{
    public class LockApp: GlobalHotKeyCommand
    {
        public override string LocalizedName => StringResources.HotKeyCommand_LockApp;

        public override string LocalizedDescription => StringResources.HotKeyCommand_LockApp_Description;
    }
}
