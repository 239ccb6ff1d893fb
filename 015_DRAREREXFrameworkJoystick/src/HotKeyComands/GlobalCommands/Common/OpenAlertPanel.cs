/*
 * Hot-key command that supplies both a localized name and a localized description, keeping the
 * base editable status and single-press key type.
 */
using System.Windows.Forms;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.Common
{
    public class OpenAlertPanel: GlobalHotKeyCommand
    {
        public override string LocalizedName => StringResources.HotKeyCommand_OpenAlertPanel;
        public override string LocalizedDescription => StringResources.HotKeyCommand_OpenAlertPanel_Description;
    }
}
