/*
 * Hot-key command that only supplies its localized name and keeps every base default.
 */
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.LayoutCommands
{
    public class MoveNextLayoutCommand: GlobalHotKeyCommand
    {
        public override string LocalizedName => StringResources.HotKeyCommand_MoveNextLayoutCommand;
    }
}
