using System.Linq;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.Utility
{
    /// <summary>
    /// The space of a host's disks (111's older host descriptor): the sums over the disks of its file system, CD-ROM
    /// drives left out as in the descriptor's volume rows; an archive's size is that of its volume files.
    /// </summary>
    public static class RemoteFolderChildrenSpaceExtensions
    {
        public static long GetTotalSpaceForChildren(this RemoteFolder folder)
        {
            return folder.GetFolders().Where(child => !child.IsCdRomDrive()).Sum(child => child.GetTotalSpace());
        }

        public static long GetFreeSpaceForChildren(this RemoteFolder folder)
        {
            return folder.GetFolders().Where(child => !child.IsCdRomDrive()).Sum(child => child.GetFreeSpace());
        }

        public static long GetSizeInBytes(this IArchive archive)
        {
            return archive.VolumeFiles.Sum(file => file.GetSize());
        }
    }
}
