using System;
using garvito.ngp.BusinessLayer;
using DRAREREX.BusinessLayer.Utility;

namespace DRAREREX.System.Configuration.Controllers.Archives.Descriptors
{
    /// <summary>
    /// Describes a remote folder: its access rights, volume name, and whether it can hold files.
    /// </summary>
    public class RemoteFilePermissionAttribute : Attribute
    {
        public RemoteFilePermissionAttribute(FSPermissions permissions, string volume, bool canContainFiles)
        {
            Permissions = permissions;
            Volume = volume;
            CanContainFiles = canContainFiles;
        }

        public FSPermissions Permissions { get; private set; }

        /// <summary>
        /// Gets the physical name of the volume for remote file system.
        /// </summary>
        public string Volume { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the item can contain other files / objects.
        /// </summary>
        public bool CanContainFiles { get; private set; }

        /// <summary>
        /// Determines whether it's possible to support both file types in this instance.
        /// This usually means that the attributed item is writable and should contain files.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if it's possible to support both file types in this instance; otherwise, <c>false</c>.
        /// </returns>
        public bool CanSupportBothFileTypes()
        {
            // Both file types need a folder that can hold files and is writable; either one
            // missing gives false.
            return (CanContainFiles && Permissions.IsWritable());
        }
    }
}
