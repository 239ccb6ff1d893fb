/*
 * Declares a hot-key command type adding nothing to its base except a display name from the
 * localized string resources.
 */
using DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.Joystick.HotKeyComands.AlertCommands
{
    public class SetWarningAlertResolution : GlobalHotKeyCommand
    {
        public override string LocalizedName => StringResources.HotKeyCommand_SetWarningAlertResolution;
    }
}
