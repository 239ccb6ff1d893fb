/*
 * Declares a hot-key command that only overrides its display name, taking it from the localized
 * string resources table.
 */
using DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.Joystick.HotKeyComands.TimeCompressorCommands.Common
{
    public class IncreaseTimeCompressorObjectsNumber : GlobalHotKeyCommand
    {
        public override string LocalizedName => StringResources.HotKeyCommand_IncreaseTimeCompressorObjectsNumber;
    }
}
