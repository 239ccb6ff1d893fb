/*
 * Hot-key command that supplies both a localized name and a localized description, keeping the
 * base editable status and single-press key type.
 */
using DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.Joystick.HotKeyComands.ArchCommands
{
    public class OpenEventPanel: GlobalHotKeyCommand
    {
        public override string LocalizedName => StringResources.HotKeyCommand_OpenEventPanel;
        public override string LocalizedDescription => StringResources.HotKeyCommand_OpenEventPanel_Description;
    }
}
