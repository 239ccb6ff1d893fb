namespace DRAREREX.Framework.UI.Contracts.Joystick
{
    /// <summary>
    /// Whether a hot key fires on key down or not at all.
    /// </summary>
    public enum KeyPressedType
    {
        Down,
        None,
    }
}
