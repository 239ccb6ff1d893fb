/*
 * The three keyboard event kinds: key down, key pressed and key up.
 */
namespace DRAREREX.Framework.UI.Contracts
{
    public enum KeyboardEventType
    {
        KeyDown,
        KeyPressed,
        KeyUp,
    };
}
