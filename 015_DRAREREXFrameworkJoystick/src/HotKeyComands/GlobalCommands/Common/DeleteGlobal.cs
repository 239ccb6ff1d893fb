/*
 * Hot-key command that takes its name from resources and reports itself as read-only instead of
 * the base editable default.
 */
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.Common
{
    public class DeleteGlobal: GlobalHotKeyCommand
    {
        public override string LocalizedName => StringResources.HotKeyCommand_DeleteGlobal;

        public override bool IsReadonly => true;
    }
}
