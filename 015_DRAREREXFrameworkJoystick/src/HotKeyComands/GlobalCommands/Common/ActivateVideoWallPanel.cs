/*
 * Hot-key command with a localized name and description that otherwise inherits the
 * GlobalHotKeyCommand defaults unchanged.
 */
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.Common
{
    public class ActivateVideoWallPanel: GlobalHotKeyCommand
    {
        public override string LocalizedName => StringResources.HotKeyCommand_ActivateVideoWallPanel;

        public override string LocalizedDescription => StringResources.HotKeyCommand_ActivateVideoWallPanel_Description;
    }
}
