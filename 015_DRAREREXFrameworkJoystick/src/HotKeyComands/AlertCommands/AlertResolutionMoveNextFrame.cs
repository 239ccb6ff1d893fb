/*
 * Declares a hot-key command type that adds nothing to its base except a display name read from
 * the localized resources.
 */
using DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.Joystick.HotKeyComands.AlertCommands
{
    public class AlertResolutionMoveNextFrame : GlobalHotKeyCommand
    {
        public override string LocalizedName => StringResources.HotKeyCommand_AlertResolutionMoveNextFrame;
    }
}
