/*
 * Declares a hot-key command that only supplies its display name, read from the localized string
 * resources.
 */
using DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.Joystick.HotKeyComands.LiveVideoCommands.Camera
{
    public class ArmVideoChannel : GlobalHotKeyCommand
    {
        public override string LocalizedName => StringResources.HotKeyCommand_ArmVideoChannel;
    }
}
