/*
 * Declares a hot-key command with no behaviour of its own beyond a display name read from the
 * localized string resources.
 */
using DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.Joystick.HotKeyComands.TimeCompressorCommands.Common
{
    public class ChangeTimeCompressorPlayback : GlobalHotKeyCommand
    {
        public override string LocalizedName => StringResources.HotKeyCommand_ChangeTimeCompressorPlayback;
    }
}
