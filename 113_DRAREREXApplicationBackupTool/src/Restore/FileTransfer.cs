using System.IO;

namespace DRAREREX.Application.BackupTool.Restore
{
    /// <summary>
    /// Copies a named file between the backup folder and the folders the tool's files live in.
    /// </summary>
    internal static class FileTransfer
    {
        /// <summary>
        /// Copies sourceDir\fileName to targetDir\fileName, overwriting a file already there.
        /// </summary>
        public static void CopyFile(string fileName, string sourceDir, string targetDir)
        {
            File.Copy(Path.Combine(sourceDir, fileName), Path.Combine(targetDir, fileName), true);
        }
    }
}
