using System.Collections.Generic;
using DRAREREX.Framework.UI.Contracts.Joystick;

namespace DRAREREX.Framework.Joystick.HotKeyComands
{
    /// <summary>
    /// A group of the hot key settings' command list (global, live video, archive, ...), named for the list.
    /// </summary>
    public class HotKeyUiCommandType : IHotKeyUiCommandType
    {
        public HotKeyUiCommandType(string localizedName)
        {
            LocalizedName = localizedName;
        }

        public string LocalizedName { get; }

        public List<IHotKeyUiSubType> Subtypes { get; } = new List<IHotKeyUiSubType>();

        public bool IsGlobal { get; set; }
    }
}
