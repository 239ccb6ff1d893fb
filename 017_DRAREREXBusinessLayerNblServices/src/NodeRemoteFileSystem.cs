/*
 * Exposes a remote node's file system through gRPC calls to a file-system browser service, with
 * each request addressed by the node name given at construction. Single-file and space queries
 * send one request each and turn an FSError in the response into a .NET exception through
 * valueOrThrow, while directory listings are paged by an iterator. Root folders are polled every
 * three seconds by listing the empty path, and the last good list is cached in _rootFolders so
 * that failed polls repeat it. Dispose cancels the shared CancellationDisposable, after which
 * polls return the cached list without a request.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts;
using Norvivio.Bl.Config;
using String = System.String;
using FileInfo = Norvivio.Bl.Config.FileInfo;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using DRAREREX.BusinessLayer.NblServices.Iterators;
using DRAREREX.Framework.Utility.Iterator;


namespace DRAREREX.BusinessLayer.NblServices
{
    public class NodeRemoteFileSystem : INodeRemoteFileSystem
    {
        private const int ROOTS_UPDATE_INTERVAL_MS = 3000;

        private readonly IRootContainer _root;
        private readonly CancellationDisposable _cancellation;

        /// <summary>
        /// Last root list fetched successfully. It starts empty, so subscribers see an empty list
        /// until a poll succeeds, and it keeps its value when a poll fails.
        /// </summary>
        private List<Norvivio.Bl.Config.FileInfo> _rootFolders = new List<FileInfo>();

        public NodeRemoteFileSystem(IRootContainer root, String nodeName) 
        {
            NodeName = nodeName;
            _root = root;

            _cancellation = new CancellationDisposable();

            // Polling starts only once RootFolders is subscribed. Timer fires at once and then
            // every 3000 ms, and Concat starts each poll only after the previous one finishes, so
            // requests never overlap. DistinctUntilChanged drops lists equal item by item to the
            // last one, Replay(1) hands the latest list to new subscribers, and RefCount keeps the
            // shared poll running for one second after the last subscriber leaves.
            RootFolders = Observable.Timer(TimeSpan.Zero, TimeSpan.FromMilliseconds(ROOTS_UPDATE_INTERVAL_MS))
                     .Select(_ => Observable.FromAsync(getRootFoldersAsync))
                     .Concat()
                     .DistinctUntilChanged(new ExpressionEqualityComparer<IReadOnlyList<FileInfo>>((x, y) => x.CollectionEquals(y)))
                     .Replay(1)
                     .RefCount(TimeSpan.FromSeconds(1));        
        }

        public String NodeName { get; }

        public IObservable<IReadOnlyList<Norvivio.Bl.Config.FileInfo>> RootFolders { get; }

        public async Task<Norvivio.Bl.Config.FileInfo> GetFileAsync(String path, String userName = null, String password = null, CancellationToken cancellationToken = default)
        {
            // A null path yields null without a request, rather than an exception.
            if (path == null)
                return null;

            // Credentials are null unless both user name and password are given.
            var credentials = getCredentials(userName, password);

            GetFileInfoResponse response = await _root.Grpc.ExecuteAsync<FileSystemBrowser.FileSystemBrowserClient, GetFileInfoResponse>(
                client => client.GetFileInfoAsync(new GetFileInfoRequest
                {
                    NodeName = NodeName,
                    Path = path,
                    Credentials = credentials,
                }, null, null, cancellationToken)).ConfigureAwait(false);
            


            // Statuses mapped by valueOrThrow throw here. The caller's user name and password are
            // copied onto the result only when credentials were actually sent.
            var result = valueOrThrow(response.FileInfo, response.Error);
            if (credentials != null)
            {
                result.UserName = userName;
                result.Password = password;
            }
            return result;
        }

        public async Task<FileInfo> GetFileSafeAsync<TException>(
            String path,
            String userName = null, String password = null, CancellationToken cancellationToken = default,
            Func<TException, FileInfo> errorHandler = null)
            where TException : Exception
        {
            // Only exceptions of type TException are caught, and others propagate. With no
            // errorHandler, a caught exception yields null.
            try
            {
                return await GetFileAsync(path, userName, password, cancellationToken).ConfigureAwait(false);
            }
            catch (TException ex)
            {
                return errorHandler?.Invoke(ex);
            }
        }

        public Task<FileInfo> GetFileSafeAsync(string path, string userName = null, string password = null, CancellationToken cancellationToken = default, Func<Exception, FileInfo> errorHandler = null)
        {
            // Catches every Exception, cancellation included, so a cancelled call also goes to
            // errorHandler or returns null.
            return GetFileSafeAsync<Exception>(path, userName, password, cancellationToken, errorHandler);
        }

        public IAsyncEnumerable<IReadOnlyList<FileInfo>> ListDirectoryAsync(String path, String userName = null, String password = null, EFileType fileType = EFileType.None, string namePattern = "", CancellationToken cancellationToken = default)
        {
            var credentials = getCredentials(userName, password);

            // Entries are requested 1000 per page, and the iterator receives the credentials
            // separately as well as inside the request.
            var request = new ListDirectoryRequest
            {
                Type = fileType,
                NodeName = NodeName,
                Path = path,
                PageSize = 1000,
                NamePattern = namePattern,
                Credentials = credentials,

            };

            return new ListDirectoryIterator(_root, request, credentials, cancellationToken);
        }

        public async Task<Norvivio.Bl.Config.SpaceInfo> GetSpaceInfoAsync(String path, String userName = null, String password = null, CancellationToken cancellationToken = default)
        {
            GetSpaceResponse response = await _root.Grpc.ExecuteAsync<FileSystemBrowser.FileSystemBrowserClient, GetSpaceResponse>(
                 client => client.GetSpaceAsync(new GetSpaceRequest
                 {
                     NodeName = NodeName,
                     Path = path,
                     Credentials = getCredentials(userName, password),
                 }, null, null, cancellationToken)).ConfigureAwait(false);

            // The path is passed so that a NotDirectory status yields a NotDirectoryException
            // carrying it.
            return valueOrThrow(response.SpaceInfo, response.Error, path);
        }

        /// <summary>
        /// With no error, value is returned. NotFound, AccessDenied and NotDirectory throw
        /// FileNotFoundException, UnauthorizedAccessException and NotDirectoryException, and any
        /// other status returns value as if there were no error.
        /// </summary>
        private T valueOrThrow<T>(T value, FSError error, string path = null)
        {
            if (error == null)
                return value;
            // The message falls back to the status name when the server sent none; for example, a
            // NotFound with an empty message throws with the message "NotFound".
            var message = !error.Message.IsNullOrEmpty() ? error.Message : error.Status.ToString();
            switch (error.Status)
            {
                case FSError.Types.ECode.NotFound:
                    throw new global::System.IO.FileNotFoundException(message);
                case FSError.Types.ECode.AccessDenied:
                    throw new UnauthorizedAccessException(message);
                case FSError.Types.ECode.NotDirectory:
                    throw new NotDirectoryException(null, path);
                default:
                    return value;
            }
        }

        public void Dispose()
        {
            _cancellation.Dispose();
        }

        private Norvivio.Bl.Config.Credentials getCredentials(String userName, String password)
        {
            // If either value is null, even with the other set, no credentials object is sent.
            return userName == null || password == null
                ? null
                : new Norvivio.Bl.Config.Credentials
                {
                    Username = userName,
                    Password = password
                };
        }

        private async Task<IReadOnlyList<FileInfo>> getRootFoldersAsync(CancellationToken token)
        {
            // After Dispose or cancellation the cached list is returned without a request, and
            // DistinctUntilChanged then suppresses it as unchanged.
            if (_cancellation.IsDisposed || token.IsCancellationRequested) 
                return _rootFolders;
            try 
            {
                // Linking the Rx-supplied token with the instance token lets either an unsubscribe
                // or Dispose cancel the listing.
                using (var linkedCts = CancellationTokenSource.CreateLinkedTokenSource(token, _cancellation.Token)) 
                {
                    // All pages are collected into one list before the cache is replaced, so a
                    // failure part-way leaves the previous list in place.
                    _rootFolders = await ListDirectoryAsync("", cancellationToken: linkedCts.Token)
                        .Traverse()
                        .ToListAsync(linkedCts.Token)
                        .ConfigureAwait(false);
                }
            }
            catch (Grpc.Core.RpcException e)
            {
                // Cancelled RPCs follow an unsubscribe or Dispose and are not logged. Because
                // every error is caught here, a failing poll never ends the stream, and the next
                // tick simply tries again.
                if (e.StatusCode != Grpc.Core.StatusCode.Cancelled)
                {
                    Log.Error(e);
                }
            }
            catch (Exception e)
            {
                Log.Error(e);
            }

            return _rootFolders;
        }
    }
}
