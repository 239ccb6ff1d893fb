namespace DRAREREX.Framework.Utility.Portability
{
    /// <summary>
    /// Window manager requests that differ between the platforms.
    /// </summary>
    public interface IOSMessagesWrapper
    {
        void EnableFullscreen(IntPtr formHandle);

        void SetWindowClassHint(IntPtr formHandle, string className);
    }
}
