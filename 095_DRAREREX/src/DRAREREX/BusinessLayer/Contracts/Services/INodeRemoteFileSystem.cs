/*
 * File access on one named node: RootFolders publishes root listings as an observable, while
 * asynchronous calls fetch a file entry, list a directory in batches and read space info. Each
 * call takes an optional user name and password. The GetFileSafeAsync overloads add a handler that
 * turns an exception into a FileInfo result.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Config;
using FileInfo = Norvivio.Bl.Config.FileInfo;


namespace DRAREREX.BusinessLayer.Contracts.Services
{
    public interface INodeRemoteFileSystem : IDisposable
    {
        string NodeName { get; }
        IObservable<IReadOnlyList<FileInfo>> RootFolders { get; }

        Task<FileInfo> GetFileAsync(
            String path,
            String userName = null,
            String password = null,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// The handler accepts only TException, so a caller can target one exception type.
        /// </summary>
        Task<FileInfo> GetFileSafeAsync<TException>(
            String path,
            String userName = null,
            String password = null,
            CancellationToken cancellationToken = default,
            Func<TException, FileInfo> errorHandler = null) where TException : Exception;

        Task<FileInfo> GetFileSafeAsync(
            String path,
            String userName = null,
            String password = null,
            CancellationToken cancellationToken = default,
            Func<Exception, FileInfo> errorHandler = null);
        
        /// <summary>
        /// Results arrive in batches through IAsyncEnumerable, and the file type and name pattern
        /// are optional filters.
        /// </summary>
        IAsyncEnumerable<IReadOnlyList<FileInfo>> ListDirectoryAsync(
            String path,
            String userName = null,
            String password = null,
            EFileType fileType = EFileType.FileTypeUnspecified,
            String namePattern = "",
            CancellationToken cancellationToken = default);

        Task<SpaceInfo> GetSpaceInfoAsync(
            String path,
            String userName = null,
            String password = null,
            CancellationToken cancellationToken = default);
    }
}
