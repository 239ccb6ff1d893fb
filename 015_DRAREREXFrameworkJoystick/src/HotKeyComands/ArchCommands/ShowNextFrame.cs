/*
 * Hot-key command with a localized name and a localized description; its read-only flag and key
 * type keep the base defaults.
 */
using DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.Joystick.HotKeyComands.ArchCommands
{
    public class ShowNextFrame : GlobalHotKeyCommand
    {
        public override string LocalizedName => StringResources.HotKeyCommand_ShowNextFrame;
        public override string LocalizedDescription => StringResources.HotKeyCommand_ShowNextFrame_Description;
    }
}
