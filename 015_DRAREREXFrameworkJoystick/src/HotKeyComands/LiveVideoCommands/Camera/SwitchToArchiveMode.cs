/*
 * Declares a hot-key command type adding nothing to its base except a display name from the
 * localized resources.
 */
using DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.Joystick.HotKeyComands.LiveVideoCommands.Camera
{
    public class SwitchToArchiveMode : GlobalHotKeyCommand
    {
        public override string LocalizedName => StringResources.HotKeyCommand_SwitchToArchiveMode;
    }
}
