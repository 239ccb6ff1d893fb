/*
 * Declares shell actions for showing a path in its folder, opening a file and opening a URL.
 */
namespace DRAREREX.Framework.Utility.Portability
{
    public interface IFileManager
    {
        void ShowInDirectory(string path);
        void OpenFile(string path);
        void OpenUrl(string url);
    }
}
