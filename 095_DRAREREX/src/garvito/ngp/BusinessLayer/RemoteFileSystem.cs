using System;
using System.Collections.Generic;

namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// What this client may do with a file or folder of a host; ReadOnly and WriteOnly are other
    /// names of Read and Write.
    /// </summary>
    [Flags]
    public enum FSPermissions
    {
        None = 0,
        Read = 1,
        Write = 2,
        ReadWrite = Read | Write,
        ReadOnly = Read,
        WriteOnly = Write
    }

    /// <summary>
    /// A file or folder in the file system of a host; Path is its full path there, Parent the
    /// folder holding it (null for a root). Every member asks the host.
    /// </summary>
    public interface RemoteFileSystemObject
    {
        string Name { get; }

        string Path { get; }

        RemoteFolder Parent { get; }

        FSPermissions Permissions { get; }
    }

    /// <summary>
    /// A file of a host: its whole content, a part of it (this[offset, size]) and its size (setting
    /// it resizes the file).
    /// </summary>
    public interface RemoteFile : RemoteFileSystemObject
    {
        byte[] Content { get; set; }

        byte[] this[int offset, int size] { get; set; }

        long Size { get; set; }
    }

    /// <summary>
    /// A folder of a host with its files and subfolders; FreeSpace and TotalSpace are those of its
    /// volume in bytes, DirectAccessPermissions what the client may do on it without going through
    /// the host.
    /// </summary>
    public interface RemoteFolder : RemoteFileSystemObject
    {
        RemoteFileSystemObjectCollection<RemoteFile> Files { get; }

        RemoteFileSystemObjectCollection<RemoteFolder> Folders { get; }

        long FreeSpace { get; }

        long TotalSpace { get; }

        FSPermissions DirectAccessPermissions { get; }

        /// <summary>The raw device under the folder's drive, as a file (111's older volume rows take a whole drive).</summary>
        RemoteFile RawContent { get; }

        /// <summary>Throws ArgumentException when the folder has no file of that name.</summary>
        RemoteFile GetFile(string name);

        RemoteFolder GetFolder(string name);
    }

    /// <summary>
    /// The files or subfolders of a folder as last read from the host; Update reads them again.
    /// </summary>
    public interface RemoteFileSystemObjectCollection<T> : IEnumerable<T> where T : RemoteFileSystemObject
    {
        void Update();

        /// <summary>Creates the file or folder of that name in the folder.</summary>
        T Create(string name);

        /// <summary>Deletes the item from the folder; false when that failed.</summary>
        bool Remove(T item);

        /// <summary>A copy of the items (those filter accepts, all for null) as last read.</summary>
        IEnumerable<T> CreateBufferedIterator(Func<T, bool> filter);
    }

    /// <summary>
    /// A file or folder reached through a network share of the host.
    /// </summary>
    public interface WNetObject : RemoteFileSystemObject
    {
        /// <summary>Ends the connection to the network share (older archive volumes on a share let it go).</summary>
        void Disconnect();
    }
}
