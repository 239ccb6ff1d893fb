/*
 * Lists storage candidates for archive parts from the host's remote file system root. Writable
 * top-level folders that are not CD-ROM drives become partition creators. Writable top-level files
 * become file creators. Each creator carries a DiskInformation built from its folder or file.
 * Refresh updates the root's child folders and files that these queries read.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.Model
{
    public class HostDiskInformationCollector : IHostDiskInformationCollector
    {
        private readonly RemoteFolder _fileSystem;
        private readonly IHost _host;

        public HostDiskInformationCollector( IHost host )
        {
            _host = Guard.ArgumentNotNull( host, "host" );
            _fileSystem = host.FileSystem;
        }

        #region Implementation of IHostDiskInformationCollector

        public IEnumerable<IArchiveStoragePartCreator> CollectInformation()
        {
            // Union is evaluated only when enumerated, lists folder creators first, and drops
            // creators that are equal by their default equality.
            IEnumerable<IArchiveStoragePartCreator> diskInformation = getPartCreatorsOfInitializedDisk().Union( getPartCreatorsOfRawDisk() );

            return diskInformation;
        }

        public void Refresh()
        {
            // Child folders are updated first, then child files.
            _fileSystem.UpdateChildFolders();
            _fileSystem.UpdateChildFiles();
        }

        #endregion

        private IEnumerable<IArchiveStoragePartCreator> getPartCreatorsOfRawDisk()
        {
            return _fileSystem.GetFiles( false ).Where( file => file.GetPermissions().IsWritable() ).Select( file => BaseArchiveStoragePartCreator.CreateFileCreator( getDiskInformation( file ), file ) );
        }

        private IEnumerable<IArchiveStoragePartCreator> getPartCreatorsOfInitializedDisk()
        {
            return _fileSystem.GetFolders( false ).Where( folder => folder.GetPermissions().IsWritable() && !folder.IsCdRomDrive() ).Select( folder => BaseArchiveStoragePartCreator.CreatePartitionCreator( getDiskInformation( folder ), folder ) );
        }

        /// <summary>
        /// A raw disk file is described only by its name and size. The other figures are zero, and
        /// the flags are fixed.
        /// </summary>
        private static DiskInformation getDiskInformation( RemoteFile file )
        {
            return new DiskInformation( file.GetName(), false, true, file.GetSize(), 0, true, 0, false, 0 );
        }

        /// <summary>
        /// The folder's free space is passed as its size. Without an archive.afs file, the recorded
        /// figure is a quarter of the free space on a system disk and zero otherwise. For example,
        /// 400 GB free on a system disk gives 100 GB. With the file present, both recorded figures
        /// take its size and the flag is set.
        /// </summary>
        private static DiskInformation getDiskInformation( RemoteFolder folder )
        {
            bool isHddSystem = folder.IsSystemDisk();
            long size = folder.GetFreeSpace();
            long used = folder.GetUsedSpace();
            long recorded;
            long record;
            bool starged = false;

            // The trailing separator is trimmed before one is appended, so a name that ends with a
            // separator and one that does not give the same path.
            RemoteFile temp = folder.GetFileBy( folder.GetName().TrimEnd( Path.DirectorySeparatorChar ) + Path.DirectorySeparatorChar + "archive.afs" );
            if ( temp == null )
            {
                // The cast truncates toward zero.
                recorded = isHddSystem ? (long)( size * 0.25 ) : 0;
                record = 0;
            }
            else
            {
                recorded = temp.Size;
                record = recorded;
                starged = true;
            }

            return new DiskInformation( folder.GetName(), true, false, size, used, isHddSystem, recorded, starged, record );
        }
    }
}
