/*
 * Hot-key command with a localized name that reports itself as read-only, overriding the base
 * default of false, while keeping the empty description and single-press key type.
 */
using System.Windows.Forms;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.Common
{
    public class SelectGlobal: GlobalHotKeyCommand
    {
        public override string LocalizedName => StringResources.HotKeyCommand_SelectGlobal;
        public override bool IsReadonly => true;
        public SelectGlobal()
        {
        }
    }
}
