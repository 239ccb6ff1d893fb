/*
 * Declares a hot-key command type that only overrides its display name, taken from the localized
 * string resources.
 */
using DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.Joystick.HotKeyComands.LiveVideoCommands.Camera
{
    public class OpenArchiveSearch : GlobalHotKeyCommand
    {
        public override string LocalizedName => StringResources.HotKeyCommand_OpenArchiveSearch;
    }
}
