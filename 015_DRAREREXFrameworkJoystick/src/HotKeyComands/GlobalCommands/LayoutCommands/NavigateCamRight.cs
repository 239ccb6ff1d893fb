/*
 * Hot-key command overriding only its localized name; all other members use the base defaults.
 */
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.LayoutCommands
{
    public class NavigateCamRight: GlobalHotKeyCommand
    {
        public override string LocalizedName => StringResources.HotKeyCommand_NavigateCamRight;
    }
}
