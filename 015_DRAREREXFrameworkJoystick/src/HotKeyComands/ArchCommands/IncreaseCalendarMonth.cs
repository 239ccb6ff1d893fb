/*
 * Hot-key command that takes its name from the resource table and keeps the base empty description
 * and single-press key.
 */
using DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.Joystick.HotKeyComands.ArchCommands
{
    public class IncreaseCalendarMonth: GlobalHotKeyCommand
    {
        public override string LocalizedName => StringResources.HotKeyCommand_IncreaseCalendarMonth;
    }
}
