/*
 * Hot-key command that overrides both its name and its description from string resources, while
 * staying editable and triggered by a single press.
 */
using DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.Joystick.HotKeyComands.ArchCommands
{
    public class ShowNextFragment: GlobalHotKeyCommand
    {
        public override string LocalizedName => StringResources.HotKeyCommand_ShowNextFragment;
        public override string LocalizedDescription => StringResources.HotKeyCommand_ShowNextFragment_Description;
    }
}
