using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.Utility
{
    /// <summary>
    /// The drive letter of a host's file or folder (111's older volume row): the letter before the colon that starts its
    /// path ("D" for "D:\archive.dat"), empty for a path without one (a network share).
    /// </summary>
    public static class RemoteFileDriveLetterExtensions
    {
        public static string GetDriveLetter(this RemoteFileSystemObject fileSystemObject)
        {
            var path = fileSystemObject.Path;
            return !string.IsNullOrEmpty(path) && path.Length > 1 && path[1] == ':' ? path.Substring(0, 1) : string.Empty;
        }
    }
}
