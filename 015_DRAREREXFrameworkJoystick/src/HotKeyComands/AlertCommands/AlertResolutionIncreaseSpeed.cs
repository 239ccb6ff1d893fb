/*
 * Declares a hot-key command whose only specific member supplies its display name from the
 * localized string resources.
 */
using DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.Joystick.HotKeyComands.AlertCommands
{
    public class AlertResolutionIncreaseSpeed : GlobalHotKeyCommand
    {
        public override string LocalizedName => StringResources.HotKeyCommand_AlertResolutionIncreaseSpeed;
    }
}
