/*
 * Hot-key command with a localized name and description from string resources; its read-only flag
 * and key type are left at the GlobalHotKeyCommand defaults.
 */
using System.Windows.Forms;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.Common
{
    public class OpenBrowserPanel: GlobalHotKeyCommand
    {
        public override string LocalizedName => StringResources.HotKeyCommand_OpenBrowserPanel;
        public override string LocalizedDescription => StringResources.HotKeyCommand_OpenBrowserPanel_Description;
    }
}
