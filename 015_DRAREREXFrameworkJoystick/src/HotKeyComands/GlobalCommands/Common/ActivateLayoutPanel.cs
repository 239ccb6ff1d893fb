/*
 * Supplies a resource-based name and description for this hot-key command, leaving it editable and
 * triggered by a single press.
 */
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.Common
{
    public class ActivateLayoutPanel: GlobalHotKeyCommand
    {
        public override string LocalizedName => StringResources.HotKeyCommand_ActivateLayoutPanel;

        public override string LocalizedDescription => StringResources.HotKeyCommand_ActivateLayoutPanel_Description;
    }
}
