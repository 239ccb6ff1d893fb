/*
 * Hot-key command that provides a localized name and a localized description, keeping the base
 * editable status and single-press key type.
 */
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.Common
{
    public class ActivateCamerasPanel: GlobalHotKeyCommand
    {
        public override string LocalizedName => StringResources.HotKeyCommand_ActivateCamerasPanel;

        public override string LocalizedDescription => StringResources.HotKeyCommand_ActivateCamerasPanel_Description;
    }
}
