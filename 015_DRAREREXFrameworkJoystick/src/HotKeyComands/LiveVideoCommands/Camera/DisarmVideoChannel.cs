/*
 * Declares a hot-key command whose single override returns its display name from the localized
 * string resources.
 */
using DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.Joystick.HotKeyComands.LiveVideoCommands.Camera
{
    public class DisarmVideoChannel : GlobalHotKeyCommand
    {
        public override string LocalizedName => StringResources.HotKeyCommand_DisarmVideoChannel;
    }
}
