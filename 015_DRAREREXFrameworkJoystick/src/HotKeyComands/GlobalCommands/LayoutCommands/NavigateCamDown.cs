/*
 * Hot-key command overriding only its localized name; all other members use base defaults.
 */
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.LayoutCommands
{
    public class NavigateCamDown: GlobalHotKeyCommand
    {
        public override string LocalizedName => StringResources.HotKeyCommand_NavigateCamDown;
    }
}
