/*
 * Fills in missing photo images by fetching them from face services on background threads and
 * storing them in a cache. Photos found in the cache without an image are recorded with their
 * server name in a shared in-progress list, guarded by one lock. At most one worker per service
 * instance is queued on the thread pool; it fetches every pending uid for its server in one batch
 * and requeues itself while that server still has entries. GetPhoto blocks by polling until its
 * uid leaves the list.
 */
namespace DRAREREX.Reporting.FacePlugin.Dispatching
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;

    using Contract;
    using DRAREREX.Logging;
    using DRAREREX.Utility;
    using Caching;
    using Models.Api;

    public class PhotoDispatcher : IPhotoDispatcher, IPhotoProvider
    {
        #region fields

        private readonly IFaceServiceProxyProvider _faceServicesProvider;

        private readonly ICacheProvider _cache;

        private readonly object _locker = new object();
        /// <summary>
        /// Photos awaiting a fetch, unique by Uid. An entry leaves only after its image is cached
        /// or its server failed to return it, and waitForCaching polls on that.
        /// </summary>
        private readonly List<FacePhoto> _inCachingProgress = new List<FacePhoto>();
        /// <summary>
        /// Services with a worker queued or running; only that worker removes its entry, once its
        /// server has nothing pending.
        /// </summary>
        private readonly List<IFaceServiceProxy> _serviceInWork = new List<IFaceServiceProxy>();


        #endregion


        public PhotoDispatcher(IFaceServiceProxyProvider faceServices, ICacheProvider cache)
        {
            _faceServicesProvider = Guard.ArgumentNotNull(faceServices, "faceServices");
            _cache = Guard.ArgumentNotNull(cache, "cache");
        }


        #region Private Methods

        private bool isInProgress(Guid uid)
        {
            lock (_locker)
            {
                return _inCachingProgress.Any(p => p.Uid == uid);
            }
        }


        private void addInProgress(FacePhoto photo)
        {
            lock (_locker)
            {
                if (!_inCachingProgress.Any(p => p.Uid == photo.Uid))
                    _inCachingProgress.Add(photo);
            }
        }


        private void deleteInProgress(Guid uid)
        {
            lock (_locker)
            {
                _inCachingProgress.RemoveAll(p => p.Uid == uid);
            }
        }


        private List<Guid> photosForServer(string server)
        {
            lock (_locker)
            {
                return _inCachingProgress
                            .Where(p => p.Server == server)
                            .Select(p => p.Uid)
                            .ToList();
            }
        }


        /// <summary>
        /// A worker starts only when the service has pending photos and none is active, so repeated
        /// calls never run parallel fetches for one service.
        /// </summary>
        private void runPhotoCachingFor(IFaceServiceProxy service)
        {
            Guard.ArgumentNotNull(service, "service");

            lock (_locker)
            {
                if (_inCachingProgress.Any(p => p.Server == service.Name) && !_serviceInWork.Contains(service))
                {
                    _serviceInWork.Add(service);
                    ThreadPool.QueueUserWorkItem(
                        state => cachePhotosFromServer((IFaceServiceProxy)state), service);
                }
            }
        }


        private void cachePhotosFromServer(IFaceServiceProxy service)
        {
            Guard.ArgumentNotNull(service, "server");

            List<Guid> uids = photosForServer(service.Name);
            FacePhoto[] photos;
            try
            {
                // The uids are a snapshot, and photos added during the fetch are caught by the
                // requeue below. A throw or null result counts as no photos, so every snapshot uid
                // is cleared and waiters get whatever the cache holds.
                photos = service.GetPhotos(uids.ToArray()) ?? new FacePhoto[0];
            }
            catch (Exception ex)
            {
                Log.Error("Failed to get photos from server '{0}': {1}", service.Name, ex.Message);
                photos = new FacePhoto[0];
            }
            foreach (FacePhoto photo in photos)
            {
                // The photo is cached before its uid leaves the list, so a waiter finds the image
                // once it stops polling.
                uids.Remove(photo.Uid);
                _cache.AddPhoto(photo);
                deleteInProgress(photo.Uid);
            }
            foreach (Guid uid in uids)
            {
                Log.Error("Server does not return photo for uid '{0}'", uid);
                deleteInProgress(uid);
            }

            // Checking and removing under the lock stops runPhotoCachingFor from seeing the
            // service as busy after this worker has decided to stop.
            lock (_locker)
            {
                if (_inCachingProgress.Any(p => p.Server == service.Name))
                    ThreadPool.QueueUserWorkItem(state => cachePhotosFromServer((IFaceServiceProxy)state), service);
                else
                    _serviceInWork.Remove(service);
            }
        }
        #endregion


        #region Implementing of IPhotoDispatcher

        public void  TryCachePhotos(Face[] faces)
        {
            foreach (Face face in faces)
            {
                FacePhoto photo = _cache.GetPhoto(face.PhotoId);
                // Only imageless photos whose server is among the known services are queued.
                if (photo != null && photo.Image == null && _faceServicesProvider.Services.Any(s => s.Name == photo.Server))
                    addInProgress(photo);
            }

            foreach (IFaceServiceProxy service in _faceServicesProvider.Services)
            {
                runPhotoCachingFor(service);
            }
        }


        /// <summary>
        /// Polls every 100 ms with no timeout. If the fetch failed, the returned photo still has no
        /// image.
        /// </summary>
        private FacePhoto waitForCaching(Guid uid)
        {
            while (isInProgress(uid))
            {
                Thread.Sleep(100);
            }

            return _cache.GetPhoto(uid);
        }


        public FacePhoto GetPhoto(Guid photoUid)
        {
            lock (_locker)
            {
                // The lock is reentrant, so the nested locks work, and holding it from the check
                // to addInProgress keeps two callers from both registering this uid.
                if (!isInProgress(photoUid))
                {
                    FacePhoto photo = _cache.GetPhoto(photoUid);
                    if (photo == null || photo.Image != null)
                        return photo;

                    IFaceServiceProxy service = _faceServicesProvider.Services.SingleOrDefault(s => s.Name == photo.Server);
                    // Throws when no service has the photo's server name; SingleOrDefault throws
                    // when several share it.
                    Guard.ArgumentNotNull(service, "service");
                    addInProgress(photo);
                    runPhotoCachingFor(service);
                }
            }
            // Waiting happens outside the lock so the worker can take it and clear the entry.
            return waitForCaching(photoUid);
        }


        public void AddPhoto(FacePhoto photo)
        {
            _cache.AddPhoto(photo);
        }


        public void AddPhotos(FacePhoto[] photos)
        {
            _cache.AddPhotos(photos);
        }
        #endregion
    }
}
