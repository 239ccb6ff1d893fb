using System.Linq;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.Utility
{
    /// <summary>
    /// What may be done on a host's disk when an archive is made on it (111's older volume rows offer the whole disk
    /// only when writing is allowed): a disk that holds a volume of one of the host's archives can't be formatted whole,
    /// so writing is left out of its permissions; any other disk keeps its own.
    /// </summary>
    public static class RemoteFolderFormattingExtensions
    {
        public static FSPermissions GetFormattingFolderPermissions(this RemoteFolder folder, IHost host)
        {
            var permissions = folder.GetPermissions();
            var diskName = folder.GetName();
            var holdsArchiveVolume = host.Archives.Any(archive => archive.VolumeFiles.Any(file => file.Path.StartsWith(diskName)));
            return holdsArchiveVolume ? permissions & ~FSPermissions.Write : permissions;
        }
    }
}
