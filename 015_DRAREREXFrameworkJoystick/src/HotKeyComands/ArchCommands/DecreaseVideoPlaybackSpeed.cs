/*
 * Hot-key command whose only override is its localized name, so it stays editable, single-press
 * and without a description.
 */
using DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.Joystick.HotKeyComands.ArchCommands
{
    public class DecreaseVideoPlaybackSpeed: GlobalHotKeyCommand
    {
        public override string LocalizedName => StringResources.HotKeyCommand_DecreaseVideoPlaybackSpeed;
    }
}
