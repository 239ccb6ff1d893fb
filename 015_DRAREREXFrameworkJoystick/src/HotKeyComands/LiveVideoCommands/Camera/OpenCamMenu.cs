/*
 * Declares a hot-key command that overrides two texts, its display name and a longer description,
 * both read from the localized string resources.
 */
using DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.Joystick.HotKeyComands.LiveVideoCommands.Camera
{
    public class OpenCamMenu : GlobalHotKeyCommand
    {
        public override string LocalizedName => StringResources.HotKeyCommand_OpenCamMenu;

        public override string LocalizedDescription => StringResources.HotKeyCommand_OpenCamMenu_Description;
    }
}
