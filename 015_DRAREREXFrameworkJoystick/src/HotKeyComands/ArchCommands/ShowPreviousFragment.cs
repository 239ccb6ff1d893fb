/*
 * Supplies a resource-based name and description for this hot-key command; everything else,
 * including the single-press key type, is inherited unchanged.
 */
using DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.Joystick.HotKeyComands.ArchCommands
{
    public class ShowPreviousFragment: GlobalHotKeyCommand
    {
        public override string LocalizedName => StringResources.HotKeyCommand_ShowPreviousFragment;
        public override string LocalizedDescription => StringResources.HotKeyCommand_ShowPreviousFragment_Description;
    }
}
