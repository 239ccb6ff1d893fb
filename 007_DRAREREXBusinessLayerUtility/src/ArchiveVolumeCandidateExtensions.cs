using System.Linq;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.Utility
{
    /// <summary>
    /// Whether a host's disk or folder may take a volume of a new archive (111's older archive template): it is
    /// reachable, writable and no CD-ROM, and a folder holds no volume of the host's archives yet.
    /// </summary>
    public static class ArchiveVolumeCandidateExtensions
    {
        public static bool CanVolumeBeUsedForArchive(this RemoteFile file)
        {
            return file.IsAlive() && file.GetPermissions().IsWritable() && !file.IsCdRomDrive();
        }

        public static bool CanVolumeBeUsedForArchive(this RemoteFolder folder, IHost host)
        {
            return folder.IsAlive() && folder.GetPermissions().IsWritable() && !folder.IsCdRomDrive() &&
                   !host.Archives.Any(archive => archive.VolumeFiles.Any(file => file.GetParent()?.Path == folder.Path));
        }
    }
}
