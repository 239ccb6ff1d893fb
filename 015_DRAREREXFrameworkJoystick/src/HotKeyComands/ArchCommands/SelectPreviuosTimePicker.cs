/*
 * Hot-key command whose single override is its resource-based name; the base defaults cover
 * description, read-only flag and key type.
 */
using DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.Joystick.HotKeyComands.ArchCommands
{
    public class SelectPreviuosTimePicker: GlobalHotKeyCommand
    {
        public override string LocalizedName => StringResources.HotKeyCommand_SelectPreviuosTimePicker;

    }
}
