/*
 * Hot-key command whose name and description both come from string resources; the read-only flag
 * and key type keep the base defaults.
 */
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.Common
{
    public class ActivateConfigurationPanel: GlobalHotKeyCommand
    {
        public override string LocalizedName => StringResources.HotKeyCommand_ActivateConfigurationPanel;

        public override string LocalizedDescription => StringResources.HotKeyCommand_ActivateConfigurationPanel_Description;
    }
}
