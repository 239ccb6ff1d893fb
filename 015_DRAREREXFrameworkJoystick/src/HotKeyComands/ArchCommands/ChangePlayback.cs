/*
 * Hot-key command that only supplies its display name from resources and keeps every
 * GlobalHotKeyCommand default.
 */
using DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.Joystick.HotKeyComands.ArchCommands
{
    public class ChangePlayback: GlobalHotKeyCommand
    {
        public override string LocalizedName => StringResources.HotKeyCommand_ChangePlayback;
    }
}
