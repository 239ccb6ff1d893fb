/*
 * Implements both window operations as empty methods, so calls have no effect.
 */
namespace DRAREREX.Framework.Utility.Portability
{
    internal class OSMessagesWindowsWrapper : IOSMessagesWrapper
    {
        public void EnableFullscreen(IntPtr formHandle)
        {
        }

        public void SetWindowClassHint(IntPtr formHandle, string className)
        {
        }
    }
}
