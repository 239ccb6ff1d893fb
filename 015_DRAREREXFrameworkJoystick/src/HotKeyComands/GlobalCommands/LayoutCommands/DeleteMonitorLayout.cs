/*
 * Hot-key command defined only by its localized name; its description, read-only flag and key type
 * stay at the base defaults.
 */
using DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.LayoutCommands
{
    public class DeleteMonitorLayout: GlobalHotKeyCommand
    {
        public override string LocalizedName => StringResources.HotKeyCommand_DeleteMonitorLayout;
    }
}
