/*
 * Declares a hot-key command type whose sole override returns its display name from the localized
 * string resources.
 */
using DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.Joystick.HotKeyComands.AlertCommands
{
    public class AlertResolutionMovePrevFrame : GlobalHotKeyCommand
    {
        public override string LocalizedName => StringResources.HotKeyCommand_AlertResolutionMovePrevFrame;
    }
}
