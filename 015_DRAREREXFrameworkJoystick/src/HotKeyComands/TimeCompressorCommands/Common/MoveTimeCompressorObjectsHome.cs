/*
 * Declares a hot-key command type adding nothing to its base except a display name read from the
 * localized string resources.
 */
using DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.Joystick.HotKeyComands.TimeCompressorCommands.Common
{
    public class MoveTimeCompressorObjectsHome : GlobalHotKeyCommand
    {
        public override string LocalizedName => StringResources.HotKeyCommand_MoveTimeCompressorObjectsHome;
    }
}
