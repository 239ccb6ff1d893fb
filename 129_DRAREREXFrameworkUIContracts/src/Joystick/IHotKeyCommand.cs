/*
 * A bindable hot key command with a localized name and description, a read-only flag, its press
 * type, and string parameters kept sorted by key.
 */
using System.Collections.Generic;

namespace DRAREREX.Framework.UI.Contracts.Joystick
{
    public interface IHotKeyCommand
    {
        string LocalizedName { get; }
        string LocalizedDescription { get; }
        bool IsReadonly { get; }
        KeyPressedType KeyType { get; }
        SortedList<string, string> Parameters { get; }
    }
}
