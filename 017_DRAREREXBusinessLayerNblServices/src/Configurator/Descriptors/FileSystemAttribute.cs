/*
 * Carries a remote file system wrapped in Lazy. The file system is created only on the first read
 * of FileSystem, not when the attribute is constructed.
 */
using DRAREREX.BusinessLayer.Contracts.Services;
using System;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
    public class FileSystemAttribute : Attribute
    {
        private readonly Lazy<INodeRemoteFileSystem> _fileSystem;

        public FileSystemAttribute(Lazy<INodeRemoteFileSystem> fileSystem)
        {
            _fileSystem = fileSystem;
        }

        public INodeRemoteFileSystem FileSystem => _fileSystem.Value;
    }
}
