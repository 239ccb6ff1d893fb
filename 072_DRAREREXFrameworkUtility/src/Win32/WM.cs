namespace DRAREREX.Framework.Utility.Win32
{
    /// <summary>
    /// Windows message numbers that the controls' WndProc overrides test.
    /// </summary>
    public enum WM
    {
        GETOBJECT = 0x003D
    }
}
