/*
 * Declares platform-neutral access to the current user id, file search and copying between native
 * addresses.
 */
namespace DRAREREX.Framework.Utility.Portability
{
    public interface ICommon
    {
        string CurrentUserId { get; }
        string SearchFile(string fileName);
        void Copy(nint src, nint dst, int count);
    }
}
