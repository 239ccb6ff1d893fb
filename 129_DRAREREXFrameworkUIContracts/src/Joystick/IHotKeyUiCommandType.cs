/*
 * The top level of the command tree: a named, possibly global, type that holds subtypes, each of
 * which holds commands.
 */
using System.Collections.Generic;

namespace DRAREREX.Framework.UI.Contracts.Joystick
{
    public interface IHotKeyUiCommandType
    {
        string LocalizedName { get; }
        List<IHotKeyUiSubType> Subtypes { get; }
        bool IsGlobal { get; }
    }
}
