/*
 * Hot-key command that overrides its name and description from resources, remaining editable and
 * single-press as GlobalHotKeyCommand defines by default.
 */
using DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.Joystick.HotKeyComands.ArchCommands
{
    public class ShowPreviousFrame: GlobalHotKeyCommand
    {
        public override string LocalizedName => StringResources.HotKeyCommand_ShowPreviousFrame;
        public override string LocalizedDescription => StringResources.HotKeyCommand_ShowPreviousFrame_Description;
    }
}
