/*
 * Declares a hot-key command that only overrides its display name, reading it from the localized
 * string resources.
 */
using DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.Joystick.HotKeyComands.AlertCommands
{
    public class SetAlarmAlertResolution : GlobalHotKeyCommand
    {
        public override string LocalizedName => StringResources.HotKeyCommand_SetAlarmAlertResolution;
    }
}
