/*
 * Hot-key command with a localized name and description that sets its read-only flag explicitly to
 * false, matching the base default, so it stays editable.
 */
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.LayoutCommands
{
    public class SelectCameraByNumber: GlobalHotKeyCommand
    {
        public override string LocalizedName => StringResources.HotKeyCommand_SelectCameraByNumber;

        public override bool IsReadonly => false;
        public override string LocalizedDescription => StringResources.HotKeyCommand_SelectCameraByNumber_Description;
    }
}
