/*
 * Hot-key command that only supplies its display name from resources and keeps every
 * GlobalHotKeyCommand default.
 */
using DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.MapCommands
{
    public class SetMapTo2D: GlobalHotKeyCommand
    {
        public override string LocalizedName => StringResources.HotKeyCommand_SetMapTo2D;
    }
}
