// Stand-in for the platform's file browser of a host (garvito.ru.InfraServer.Folder, File): the folders and files
// under one folder of this machine, which every caller may read and write. Raw partitions are not served.
using System;
using System.IO;
using System.Linq;
using System.Runtime.Remoting;
using garvito.ru.InfraServer;
using omg.org.CORBA;
using IOFile = System.IO.File;
using File = garvito.ru.InfraServer.File;

namespace InfraServer {

    public abstract class FileSystemObjectImpl : MarshalByRefObject, FileSystemObject {
        protected readonly string _root;
        protected string _path;

        protected FileSystemObjectImpl(string root, string path) {
            _root = Path.GetFullPath(root);
            _path = Path.GetFullPath(path);
        }

        public string getName() {
            return _path == _root ? "" : Path.GetFileName(_path);
        }

        /// <summary>The path under the root, "/" for the root itself.</summary>
        public string getPath() {
            return "/" + _path.Substring(_root.Length).Replace(Path.DirectorySeparatorChar, '/').TrimStart('/');
        }

        public Folder getParent() {
            return _path == _root ? null : new FolderImpl(_root, Path.GetDirectoryName(_path));
        }

        public FSPermissions getPermissions() {
            return FSPermissions.FSP_Both;
        }

        public bool isSameLocation(string path) {
            return getPath() == path;
        }

        /// <summary>The full path of name inside this folder; BadName for a name that leaves it or is empty.</summary>
        protected string Inside(string folder, string name) {
            string path = Path.GetFullPath(Path.Combine(folder, name ?? ""));
            if (name == null || name.Trim('/').Length == 0 || !path.StartsWith(_root + Path.DirectorySeparatorChar, StringComparison.Ordinal)) {
                throw new BadName();
            }
            return path;
        }

        public FileSystemObject setName(string name) {
            string target = Inside(Path.GetDirectoryName(_path), name);
            if (Directory.Exists(target) || IOFile.Exists(target)) {
                throw new AlreadyExists();
            }
            Move(target);
            _path = target;
            return this;
        }

        protected abstract void Move(string target);

        public abstract void Remove();
    }

    public class FolderImpl : FileSystemObjectImpl, Folder {
        public FolderImpl(string root, string path) : base(root, path) {
        }

        public Folder[] getSubfolders() {
            return Directory.GetDirectories(_path).OrderBy(p => p, StringComparer.Ordinal).Select(p => (Folder)new FolderImpl(_root, p)).ToArray();
        }

        public File[] getFiles() {
            return Directory.GetFiles(_path).OrderBy(p => p, StringComparer.Ordinal).Select(p => (File)new FileImpl(_root, p)).ToArray();
        }

        public Folder createFolder(string name) {
            string path = Inside(_path, name);
            if (Directory.Exists(path) || IOFile.Exists(path)) {
                throw new AlreadyExists();
            }
            Directory.CreateDirectory(path);
            return new FolderImpl(_root, path);
        }

        public File createFile(string name) {
            string path = Inside(_path, name);
            if (Directory.Exists(path) || IOFile.Exists(path)) {
                throw new AlreadyExists();
            }
            IOFile.WriteAllBytes(path, new byte[0]);
            return new FileImpl(_root, path);
        }

        public Folder getFolder(string relativePath) {
            string path = Inside(_path, relativePath);
            if (!Directory.Exists(path)) {
                throw new BadName();
            }
            return new FolderImpl(_root, path);
        }

        public File getFile(string relativePath) {
            string path = Inside(_path, relativePath);
            if (!IOFile.Exists(path)) {
                throw new BadName();
            }
            return new FileImpl(_root, path);
        }

        public long getFreeSpace() {
            return new DriveInfo(_path).AvailableFreeSpace;
        }

        public long getTotalSpace() {
            return new DriveInfo(_path).TotalSize;
        }

        public bool isMountPoint() {
            return _path == _root;
        }

        public bool hasRawContent() {
            return false;
        }

        public File getRawContent() {
            throw new BAD_OPERATION(0, CompletionStatus.Completed_No);
        }

        protected override void Move(string target) {
            Directory.Move(_path, target);
        }

        public override void Remove() {
            if (_path == _root) {
                throw new PermissionError();
            }
            Directory.Delete(_path, true);
        }
    }

    public class FileImpl : FileSystemObjectImpl, File {
        public FileImpl(string root, string path) : base(root, path) {
        }

        public BlobIterator readData() {
            return new FileContent(IOFile.ReadAllBytes(_path));
        }

        /// <summary>Replaces the file's content with the iterator's; the iterator is left to its owner.</summary>
        public void putData(BlobIterator data) {
            long length;
            string contentType, charset;
            data.GetInfo(out length, out contentType, out charset);
            IOFile.WriteAllBytes(_path, data.GetContent(0, length));
        }

        public long getSize() {
            return new FileInfo(_path).Length;
        }

        public void Resize(long size) {
            using (FileStream stream = new FileStream(_path, FileMode.Open, FileAccess.Write)) {
                stream.SetLength(size);
            }
        }

        public bool isRawPartition() {
            return false;
        }

        public void EraseHeadFirstBlock() {
            throw new BAD_OPERATION(0, CompletionStatus.Completed_No);
        }

        protected override void Move(string target) {
            IOFile.Move(_path, target);
        }

        public override void Remove() {
            IOFile.Delete(_path);
        }
    }

    /// <summary>The content of a file as read, served until Destroy.</summary>
    internal class FileContent : MarshalByRefObject, BlobIterator {
        private readonly byte[] _data;

        public FileContent(byte[] data) {
            _data = data;
        }

        public void Destroy() {
            RemotingServices.Disconnect(this);
        }

        public void GetInfo(out long length, out string contentType, out string contentCharset) {
            length = _data.Length;
            contentType = "application/octet-stream";
            contentCharset = "";
        }

        public byte[] GetContent(long nOffset, long nLength) {
            if (nOffset < 0 || nLength < 0 || nOffset > _data.Length - nLength) {
                throw new garvito.ru.InfraServer.BlobIterator_package.InvalidParameter();
            }
            byte[] result = new byte[nLength];
            Array.Copy(_data, nOffset, result, 0, nLength);
            return result;
        }
    }
}
