using System.IO;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.Model
{
    /// <summary>
    /// Takes the archive file of a disk partition as the archive part: the partition's archive.afs when it holds one,
    /// else a new one; either is sized to the archive size chosen for the disk.
    /// </summary>
    internal class PartitionPartCreator : BaseArchiveStoragePartCreator
    {
        private const string ARCHIVE_FILE_NAME = "archive.afs";

        private readonly RemoteFolder _diskPartition;

        public PartitionPartCreator( IDiskInformation diskInformation, RemoteFolder diskPartition ) : base( diskInformation )
        {
            _diskPartition = Guard.ArgumentNotNull( diskPartition, "diskPartition" );
        }

        #region Overrides of BaseArchiveStoragePartCreator

        public override RemoteFile Create()
        {
            // The same path HostDiskInformationCollector looks the existing archive up by.
            RemoteFile file = _diskPartition.GetFileBy( _diskPartition.GetName().TrimEnd( Path.DirectorySeparatorChar ) + Path.DirectorySeparatorChar + ARCHIVE_FILE_NAME )
                ?? _diskPartition.Files.Create( ARCHIVE_FILE_NAME );

            if ( file.Size != DiskInformation.ArchiveSizeInBytes )
                file.Size = DiskInformation.ArchiveSizeInBytes;

            return file;
        }

        #endregion
    }
}
