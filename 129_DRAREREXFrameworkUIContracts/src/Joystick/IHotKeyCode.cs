/*
 * A hot key code with its press type, a copy method and a digit form.
 */
namespace DRAREREX.Framework.UI.Contracts.Joystick
{
    public interface IHotKeyCode
    {
        KeyPressedType KeyType { get; }

        IHotKeyCode Clone();
        string ToDigit();
        bool IsNumPad();
    }
}
