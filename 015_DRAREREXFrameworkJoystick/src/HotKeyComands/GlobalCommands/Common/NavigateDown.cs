/*
 * Hot-key command with a resource-based name that marks itself read-only, keeping the empty
 * description and single-press key type.
 */
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.Common
{
    public class NavigateDown: GlobalHotKeyCommand
    {
        public override string LocalizedName => StringResources.HotKeyCommand_NavigateDown;
        public override bool IsReadonly => true;
        public NavigateDown()
        {
        }
    }
}
