/*
 * Opens files, URLs and Explorer selections on Windows by starting processes through the shell.
 */
using DRAREREX.Framework.BaseUtils.Logging;
using System.Diagnostics;

namespace DRAREREX.Framework.Utility.Portability
{
    public class FileManagerWindows : IFileManager
    {
        private readonly ILogger Log = BaseUtils.Logging.Log.WithContext<FileManagerWindows>();

        public void ShowInDirectory(string path)
        {
            // Quotes are stripped so the path can't end the quoted /select argument early; a null
            // path yields empty quotes.
            string argument = "/select, \"" + path?.Replace("\"", string.Empty) + "\"";
            Process.Start("explorer", argument);
        }

        public void OpenFile(string path)
        {
            Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
        }

        public void OpenUrl(string url)
        {
            // Only absolute http or https URLs pass, and the normalized form is started instead of
            // the raw input.
            if (!ShellUrl.TryNormalize(url, out var normalized))
            {
                Log.Error($"Refused to open a non-http(s) url: {url}");
                return;
            }
            Process.Start(new ProcessStartInfo(normalized) { UseShellExecute = true });
        }
    }
}
