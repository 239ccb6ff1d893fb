using System.Collections.Generic;
using DRAREREX.Framework.UI.Contracts.Joystick;

namespace DRAREREX.Framework.Joystick.HotKeyComands
{
    /// <summary>
    /// A subgroup of a hot key command group, holding the commands listed under it.
    /// </summary>
    public class HotKeyUiSubType : IHotKeyUiSubType
    {
        public HotKeyUiSubType(string localizedName)
        {
            LocalizedName = localizedName;
        }

        public string LocalizedName { get; }

        public List<IHotKeyCommand> Commands { get; } = new List<IHotKeyCommand>();

        public void AddCommand(IHotKeyCommand command)
        {
            Commands.Add(command);
        }
    }
}
