/*
 * Hot-key command that only supplies its localized name, inheriting the empty description,
 * editable status and single-press key type.
 */
using DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.Joystick.HotKeyComands.ArchCommands
{
    public class SwitchToTimeCompressorMode: GlobalHotKeyCommand
    {
        public override string LocalizedName => StringResources.HotKeyCommand_SwitchToTimeCompressorMode;
    }
}
