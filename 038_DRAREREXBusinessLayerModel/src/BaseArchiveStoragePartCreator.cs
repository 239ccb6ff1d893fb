/*
 * Provides the factory and base for objects that yield the RemoteFile an archive storage part sits
 * on, each paired with the DiskInformation describing it. The two static methods pick the concrete
 * creator: a raw disk file gets a FilePartCreator, and a disk folder gets a PartitionPartCreator.
 * FilePartCreator hands back the file it was given.
 */
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.BaseUtils;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.Model
{
    public abstract class BaseArchiveStoragePartCreator : IArchiveStoragePartCreator
    {
        /// <summary>
        /// Both arguments are checked here, and the constructors check them again.
        /// </summary>
        public static IArchiveStoragePartCreator CreateFileCreator( IDiskInformation diskInformation, RemoteFile partitionFile )
        {
            Guard.ArgumentNotNull( diskInformation, "diskInformation" );
            Guard.ArgumentNotNull( partitionFile, "partitionFile" );

            return new FilePartCreator( diskInformation, partitionFile );
        }

        public static IArchiveStoragePartCreator CreatePartitionCreator( IDiskInformation diskInformation, RemoteFolder diskPartition )
        {
            Guard.ArgumentNotNull( diskInformation, "diskInformation" );
            Guard.ArgumentNotNull( diskPartition, "diskPartition" );

            return new PartitionPartCreator( diskInformation, diskPartition );
        }
        
        protected BaseArchiveStoragePartCreator( IDiskInformation diskInformation )
        {
            DiskInformation = Guard.ArgumentNotNull( diskInformation, "diskInformation" );
        }

        #region Implementation of IArchiveStoragePartCreator

        /// <summary>
        /// Each subclass decides how the part file is obtained.
        /// </summary>
        public abstract RemoteFile Create();

        /// <summary>
        /// DiskInformation is set once in the constructor and is never null.
        /// </summary>
        public IDiskInformation DiskInformation { get; private set; }

        #endregion
    }

    internal class FilePartCreator : BaseArchiveStoragePartCreator
    {

        private readonly RemoteFile _partitionFile;

        public FilePartCreator( IDiskInformation diskInformation, RemoteFile partitionFile ) : base( diskInformation )
        {
            _partitionFile = Guard.ArgumentNotNull( partitionFile, "partitionFile" );
        }

        #region Overrides of BaseArchiveStoragePartCreator

        /// <summary>
        /// The same file comes back on every call; nothing is created on disk.
        /// </summary>
        public override RemoteFile Create()
        {
            return _partitionFile;
        }

        #endregion        
    }
}
