/*
 * Hot-key command with a localized name and description that sets its read-only flag explicitly to
 * false, matching the base default.
 */
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.LayoutCommands
{
    public class SelectPrevCamera: GlobalHotKeyCommand
    {
        public override string LocalizedName => StringResources.HotKeyCommand_SelectPrevCamera;
        public override bool IsReadonly => false;

        public override string LocalizedDescription => StringResources.HotKeyCommand_SelectPrevCamera_Description;
    }
}
