/*
 * Declares a hot-key command with no behaviour of its own beyond taking its display name from the
 * localized string resources.
 */
using DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.Joystick.HotKeyComands.AlertCommands
{
    public class AlertResolutionDecreaseSpeed : GlobalHotKeyCommand
    {
        public override string LocalizedName => StringResources.HotKeyCommand_AlertResolutionDecreaseSpeed;
    }
}
