/*
 * Hot-key command that supplies both a localized name and a localized description, keeping the
 * base editable status and single-press key type.
 */
using DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.MapCommands
{
    public class SetMapTo3D: GlobalHotKeyCommand
    {
        public override string LocalizedName => StringResources.HotKeyCommand_SetMapTo3D;

        public override string LocalizedDescription => StringResources.HotKeyCommand_SetMapTo3D_Description;
    }
}
