/*
 * The second level of the command tree: a named group of commands.
 */
namespace DRAREREX.Framework.UI.Contracts.Joystick
{
    using System.Collections.Generic;

    public interface IHotKeyUiSubType
    {
        string LocalizedName { get; }
        List<IHotKeyCommand> Commands { get; }
    }
}
