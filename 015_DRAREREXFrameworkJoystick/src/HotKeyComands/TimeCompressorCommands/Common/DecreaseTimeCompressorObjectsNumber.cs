/*
 * Declares a hot-key command type whose single override supplies its display name from the
 * localized string resources, nothing else.
 */
using DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.Joystick.HotKeyComands.TimeCompressorCommands.Common
{
    public class DecreaseTimeCompressorObjectsNumber : GlobalHotKeyCommand
    {
        public override string LocalizedName => StringResources.HotKeyCommand_DecreaseTimeCompressorObjectsNumber;
    }
}
