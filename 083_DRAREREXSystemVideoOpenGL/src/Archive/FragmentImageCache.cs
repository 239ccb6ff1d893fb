/*
 * Caches single video frames exported from camera archives as temporary image files and hands them
 * out as bitmaps through ImagesReceived. A request first looks in _cache. On a miss, it asks the
 * export processor to write the frame to a new temp path and records that path in _requests. When
 * the export finishes with the matching frame, the path moves into _cache and the request is run
 * again; this time the path is found, and a LoadImagesCommand reads the file. Cancel, release and
 * Clear tell the exporter to stop, drop entries from both dictionaries and delete cached files.
 */
namespace DRAREREX.System.Video.OpenGL.Archive
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Drawing;
    using global::System.IO;
    using global::System.Linq;
    using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
    using DRAREREX.Framework.Utility;
    using DRAREREX.Framework.Utility.Logging;
    using DRAREREX.System.Video.Contracts.Controls.Monitor.Board.EventFilters;
    using DRAREREX.System.Video.Contracts.Export;
    using DRAREREX.System.Video.Contracts.Model.AsyncProcessor;
    using DRAREREX.System.Video.Contracts.Model.Export;
    using DRAREREX.System.Video.OpenGL.Export;
    using garvito.ngp.BusinessLayer;

    public class FragmentImageCache : IDisposable
    {
        private readonly IExportToFileProcessor _exportToFileProcessor;
        /// <summary>
        /// Request key to temp file holding its exported frame; an entry is added only after an
        /// export completes with an existing file and the requested frame.
        /// </summary>
        private readonly Dictionary<FragmentImageCacheKey, string> _cache;
        /// <summary>
        /// Pending exports, keyed by the target file path given to the exporter, so the completion
        /// handler can tell which key a finished export belongs to.
        /// </summary>
        private readonly Dictionary<string, FragmentImageCacheKey> _requests;
        private readonly AsyncCommandProcessor _loadImageProcessor;
        /// <summary>
        /// Sent with every export and cancel request.
        /// </summary>
        private short _viewportId;

        public event DataEventHandler<IDictionary<FragmentImageCacheKey, Bitmap>> ImagesReceived;

        public FragmentImageCache(short viewPortId)
        {
            _cache = new Dictionary<FragmentImageCacheKey, string>();
            _exportToFileProcessor = DependencyInjector.ServiceLocator.GetInstance<IExportToFileProcessor>();
            _requests = new Dictionary<string, FragmentImageCacheKey>();
            // ChangeTrack runs Clear, which reads both dictionaries and sends a cancel batch to
            // the export processor, so all three must be assigned before this call.
            ChangeTrack(viewPortId);
            _exportToFileProcessor.ExportToBitmapCompleted += this.exportToFileProcessor_ExportToBitmapCompleted;
            _loadImageProcessor = new AsyncCommandProcessor();
        }

        /// <summary>
        /// Each time either starts loading an already cached file or starts an export; results
        /// arrive later through ImagesReceived.
        /// </summary>
        public void GetImagesAsync(IEnumerable<DateTime> requestTimes, ICameraAdapter camAdapter, IArchive archive)
        {
            foreach (DateTime time in requestTimes)
            {
                tryGetImageAsync(time, camAdapter, archive);
            }
        }

        public void GetImagesAsync(IEnumerable<FragmentImageCacheKey> requestKeys)
        {
            foreach (FragmentImageCacheKey key in requestKeys)
            {
                tryGetImageAsync(key.RequestedPosition, key.CameraAdapter, key.Archive);
            }
        }

        public void CancelGetImageAsync(IEnumerable<DateTime> requestTimes, ICameraAdapter camAdapter, IArchive archive)
        {
            var cancelCollection = requestTimes.Select(requestedTime => new FragmentImageCacheKey(camAdapter, archive, requestedTime)).ToList();
            this.CancelGetImageAsync(cancelCollection);
        }

        public void CancelGetImageAsync(IEnumerable<FragmentImageCacheKey> cancelCollection)
        {
            // The exporter is told to cancel every given key, even ones with no pending entry
            // here; then the matching entries are dropped from _requests.
            cancelRequests(cancelCollection);
            foreach (FragmentImageCacheKey key in cancelCollection)
            {
                // The query runs over _requests itself, so removing entries while it is still
                // being enumerated would fail.
                foreach (var request in getRequestsByKey(key).CreateBufferedIterator())
                {
                    if (!string.IsNullOrEmpty(request.Key))
                    {
                        _requests.Remove(request.Key);
                    }
                }
            }
        }

        public void Clear()
        {
            // Pending exports are cancelled before they are forgotten, then every cached file is
            // deleted.
            cancelRequests(_requests.Values);
            _requests.Clear();

            // Keys are taken through a buffered iterator because deleteCacheByKey removes from
            // _cache during the loop.
            IEnumerable<FragmentImageCacheKey> keys = _cache.Keys.CreateBufferedIterator();
            foreach (FragmentImageCacheKey key in keys)
            {
                deleteCacheByKey(key);
            }
        }

        #region Dispose
        public void Dispose()
        {
            Clear();
            _exportToFileProcessor.ExportToBitmapCompleted -= this.exportToFileProcessor_ExportToBitmapCompleted;

            // Completed handlers are detached from queued load commands so none of them calls back
            // into this object after disposal.
            if (_loadImageProcessor != null)
            {
                LoadImagesCommand loadImageCommand;

                foreach (DRAREREX.Framework.Utility.Contracts.ICommand command in _loadImageProcessor.QueueCommands)
                {
                    loadImageCommand = command as LoadImagesCommand;
                    if (loadImageCommand != null)
                    {
                        loadImageCommand.Completed -= this.loadImageCommand_Completed;
                    }
                }
                _loadImageProcessor.Dispose();
            }
        }
        #endregion
        public void ChangeTrack(short track)
        {
            // Clearing before the id changes makes the cancellations go out with the viewport id
            // the requests were made with.
            Clear();
            _viewportId = track;
        }

        public void ReleaseImage(IEvent eventItem)
        {
            FragmentImageCacheKey key = new FragmentImageCacheKey(eventItem.Camera, eventItem.Camera.Camera.DefaultArchive, eventItem.EventPlaceInArchive);
            ReleaseImage(key);
        }

        /// <summary>
        /// Cancels any pending export for the key and deletes its cached file, if there is one.
        /// </summary>
        public void ReleaseImage(FragmentImageCacheKey releaseKey)
        {
            deleteRequestByKey(releaseKey);
            deleteCacheByKey(releaseKey);
        }

        private void deleteRequestByKey(FragmentImageCacheKey keyToRemove)
        {
            IEnumerable<KeyValuePair<string, FragmentImageCacheKey>> matchedRequests = this.getRequestsByKey(keyToRemove).CreateBufferedIterator();

            cancelRequests(matchedRequests.Select(item => item.Value));

            foreach (string key in matchedRequests.Select(item => item.Key))
            {
                _requests.Remove(key);
            }
        }

        private void deleteCacheByKey(FragmentImageCacheKey keyToRemove)
        {
            // A key that was never cached, or is already released, is a no-op.
            if (!_cache.ContainsKey(keyToRemove))
            {
                return;
            }
            string imagePath = _cache[keyToRemove];
            deleteFile(imagePath);
            _cache.Remove(keyToRemove);
        }

        private IEnumerable<KeyValuePair<string, FragmentImageCacheKey>> getRequestsByKey(FragmentImageCacheKey keyToFind)
        {
            return (from request in _requests where request.Value == keyToFind select request);
        }

        private void tryGetImageAsync(DateTime requestTime, ICameraAdapter camAdapter, IArchive archive)
        {
            string imagePath = getImagePath(requestTime, camAdapter, archive);
            // An empty path means the frame wasn't cached and an export was just started instead.
            if (!string.IsNullOrEmpty(imagePath))
            {
                // Keeps the same file from being queued for loading twice.
                if (alreadyLoading(imagePath))
                {
                    return;
                }

                var loadImage = new LoadImagesCommand(requestTime, imagePath);
                loadImage.Completed += this.loadImageCommand_Completed;

                if (_loadImageProcessor != null)
                {
                    _loadImageProcessor.Enqueue(loadImage);
                }
                else
                {
                    loadImage.Execute();
                }
            }
        }

        private bool alreadyLoading(string imagePath)
        {
            return _loadImageProcessor.QueueCommands.OfType<LoadImagesCommand>().Any(command => command.RequestPath == imagePath);
        }

        private void loadImageCommand_Completed(object sender, KeyValueDataEventArgs<DateTime, Bitmap> e)
        {
            LoadImagesCommand command = sender as LoadImagesCommand;
            if (command != null)
            {
                command.Completed -= this.loadImageCommand_Completed;

                // No key maps to the loaded file if it was released or cleared while loading.
                FragmentImageCacheKey key = _cache.FirstOrDefault(item => item.Value == command.RequestPath).Key;

                if (key == null)
                {
                    // Nobody will receive this bitmap, so it is disposed and its file deleted
                    // here.
                    if (e.Value != null)
                    {
                        e.Value.Dispose();
                    }
                    deleteFile(command.RequestPath);
                    return;
                }

                var data = new Dictionary<FragmentImageCacheKey, Bitmap> { { key, e.Value } };
                onCacheUpdated(data);
            }
        }

        private void cancelRequests(IEnumerable<FragmentImageCacheKey> requestsToCancel)
        {
            IList<ICanceledRequest> data = new List<ICanceledRequest>();
            foreach (FragmentImageCacheKey key in requestsToCancel)
            {
                // Each key becomes one canceled request tagged with the current viewport; all are
                // sent in one batch, even when the batch is empty.
                var canceledRequest = new CanceledRequest(key.CameraAdapter, key.Archive, _viewportId, key.RequestedPosition) as ICanceledRequest;
                data.Add(canceledRequest);
            }
            _exportToFileProcessor.CancelRequested(data);
        }

        /// <summary>
        /// Returns the cached path, or an empty string after starting an export to a fresh temp
        /// name, at medium quality with the time converted to UTC.
        /// </summary>
        private string getImagePath(DateTime requestTime, ICameraAdapter camAdapter, IArchive archive)
        {
            string result = string.Empty;
            FragmentImageCacheKey key = new FragmentImageCacheKey(camAdapter, archive, requestTime);
            if (_cache.ContainsKey(key))
            {
                result = _cache[key];
            }
            else
            {
                string videoName = generateName();
                _exportToFileProcessor.ExportToBitmapAsync(null, camAdapter, archive, _viewportId, requestTime.ToUniversalTime(), videoName,
                                                            VideoQuality.Medium, false);

                _requests[videoName] = key;
            }
            return result;
        }

        private static string generateName()
        {
            string videoName = null;

            try
            {
                // For example, a random name "abc.xyz" gives "FIC_abc.xyz" inside the temp folder;
                // if this fails, the error is logged and null is returned.
                string path = "FIC_" + Path.GetRandomFileName();
                videoName = Path.Combine(Path.GetTempPath(), path);
            }
            catch (Exception e)
            {
                Log.Error(e, "[FragmentImageCache] generateName : an error occurred in attempt to generate name for temp image file.");
            }
            return videoName;
        }

        private void onCacheUpdated(IDictionary<FragmentImageCacheKey, Bitmap> data)
        {
            var handler = ImagesReceived;
            if (handler != null)
            {
                handler(this, new DataEventArgs<IDictionary<FragmentImageCacheKey, Bitmap>>(data));
            }
        }

        private void exportToFileProcessor_ExportToBitmapCompleted(object sender, DataEventArgs<IExportToBitmapCompletedData> e)
        {
            string exportFilePath = e.Data.Adapter.ExportFilePath;
            // Paths not in _requests are ignored; these are exports that were cancelled, released
            // or started elsewhere.
            if (_requests.ContainsKey(exportFilePath))
            {
                FragmentImageCacheKey key = _requests[exportFilePath];
                _requests.Remove(exportFilePath);

                // The file is kept and cached only if it exists and holds the requested frame;
                // otherwise listeners get the key with a null bitmap.
                if (File.Exists(exportFilePath) && e.Data.Adapter.IsMatchRequestedFrame)
                {
                    e.Data.IsKeepFile = true;
                    _cache[key] = exportFilePath;
                    // Running the request again now finds the cached path and queues the file
                    // load.
                    GetImagesAsync(new[] { key.RequestedPosition }, key.CameraAdapter, key.Archive);
                }
                else
                {
                    var data = new Dictionary<FragmentImageCacheKey, Bitmap> { { key, null } };
                    onCacheUpdated(data);
                }
            }
        }

        private void deleteFile(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return;
            }
            try
            {
                File.Delete(path);
            }
            catch (Exception ex)
            {
                // A failed delete is only logged, so cleanup of other entries continues.
                Log.Info(ex, "[FragmentImageCache].[deleteFile] While deleting file the exception occurred. File name = '{0}'", path);
            }
        }
    }
}
