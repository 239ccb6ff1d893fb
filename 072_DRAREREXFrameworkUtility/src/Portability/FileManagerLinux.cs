using DRAREREX.Framework.BaseUtils.Logging;

namespace DRAREREX.Framework.Utility.Portability
{
    /// <summary>
    /// Opens files, folders and urls through the desktop's own tools: xdg-open first, gio as the
    /// fallback, and the file manager's D-Bus interface to show a file selected in its folder.
    /// </summary>
    public class FileManagerLinux : IFileManager
    {
        private const int LAUNCH_TIMEOUT_MS = 3000;

        private readonly ILogger Log = BaseUtils.Logging.Log.WithContext<FileManagerLinux>();

        public void ShowInDirectory(string path)
        {
            var fullPath = Path.GetFullPath(path);
            var showItems = "--session --dest=org.freedesktop.FileManager1 --type=method_call /org/freedesktop/FileManager1 " +
                            "org.freedesktop.FileManager1.ShowItems array:string:" + LinuxShell.Quote(new Uri(fullPath).AbsoluteUri) + " string:\"\"";
            if (LinuxShell.TryExecute(LinuxShell.DBUS_SEND, showItems, LAUNCH_TIMEOUT_MS))
            {
                return;
            }
            // Without a file manager on the bus the folder itself is opened, with nothing selected.
            var folder = Directory.Exists(fullPath) ? fullPath : Path.GetDirectoryName(fullPath);
            open(folder);
        }

        public void OpenFile(string path)
        {
            open(path);
        }

        public void OpenUrl(string url)
        {
            // Only absolute http(s) urls reach the shell.
            if (!ShellUrl.TryNormalize(url, out var normalized))
            {
                Log.Error($"Refused to open a non-http(s) url: {url}");
                return;
            }
            open(normalized);
        }

        private void open(string target)
        {
            if (!LinuxShell.TryXdgOpen(target, LAUNCH_TIMEOUT_MS) && !LinuxShell.TryGioOpen(target, LAUNCH_TIMEOUT_MS))
            {
                Log.Error($"No desktop tool could open '{target}'");
            }
        }
    }
}
