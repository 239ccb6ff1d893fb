/*
 * Caches tile images by resource name, with per-item reference counts and generations, and trims
 * itself from a background worker. Add inserts or replaces an entry and then starts the worker or
 * wakes it through the event. The worker checks memory every 15 seconds or on wake-up and, above
 * 350 MB of managed memory, cleanUp disposes unreferenced entries, lowest generation and then
 * smallest size first, until at least 50 MB are counted. Dispose cancels and wakes the worker, and
 * its completion handler disposes and clears every entry. Dictionary changes happen under _locker.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;

namespace DRAREREX.BusinessLayer.Contracts.Map
{
    public class TileImageCache : ITileImageCache
    {
        #region Fields

        const long MEGABYTE = 1048576L;
        /// <summary>
        /// GC.GetTotalMemory measures the managed heap only, so this limit is checked against that
        /// figure.
        /// </summary>
        const long MAX_ALLOCATED_MEMORY_SIZE = 350 * MEGABYTE;
        /// <summary>
        /// Minimum number of bytes one cleanUp pass counts before it stops; the last removal can
        /// push it past this amount.
        /// </summary>
        const long CLEAN_UP_SIZE = 50 * MEGABYTE;
        const int CLEAN_UP_TIME_INTERVAL = 15000;

        private readonly AutoResetEvent _cleanUpEvent;
        private readonly BackgroundWorker _cleanUpThread;
        private readonly IDictionary<string, TileImageCacheItem> _items = new Dictionary<string, TileImageCacheItem>();
        private readonly object _locker = new object();

        #endregion

        #region Constructors
        public TileImageCache()
        {
            _cleanUpEvent = new AutoResetEvent(false);
            _cleanUpThread = new BackgroundWorker {WorkerSupportsCancellation = true};
            _cleanUpThread.DoWork += checkAvailableMemorySize;
            _cleanUpThread.RunWorkerCompleted += cleanUpThread_RunWorkerCompleted;
        }

        #endregion

        #region ITileCache implementation

        public void Add(string resourceName, ITileImage image)
        {
            lock (_locker)
            {
                TileImageCacheItem cacheItem;
                // For an existing key the image is replaced and Touch raises both the generation
                // and the reference count.
                if (_items.TryGetValue(resourceName, out cacheItem))
                {
                    cacheItem.Image = image;
                    cacheItem.Touch();
                }
                else
                    _items.Add(resourceName, new TileImageCacheItem(image));

                // Starts the worker on the first add or after it finished; while it is running,
                // setting the event makes the loop check memory at once instead of waiting out the
                // interval.
                if (!_cleanUpThread.IsBusy && !_cleanUpThread.CancellationPending)
                    _cleanUpThread.RunWorkerAsync();
                else
                    _cleanUpEvent.Set();
            }
        }

        /// <summary>
        /// Returns true only for an entry that holds a non-null image. Each hit raises the
        /// reference count, which a later ReleaseImage lowers.
        /// </summary>
        public bool TouchImage(string resourceName, out ITileImage tileImage)
        {
            lock (_locker)
            {
                tileImage = null;
                TileImageCacheItem cacheItem;
                if (_items.TryGetValue(resourceName, out cacheItem))
                {
                    cacheItem.Touch();
                    tileImage = cacheItem.Image;
                }
                return tileImage != null;
            }
        }

        public void ReleaseImage(string resourceName)
        {
            lock (_locker)
            {
                TileImageCacheItem cacheItem;
                if (_items.TryGetValue(resourceName, out cacheItem))
                    cacheItem.Release();                
            }
        }

        /// <summary>
        /// Disposes and removes every entry whose key is not in the list, whatever its reference
        /// count.
        /// </summary>
        public void RemoveUnusedImages(IList<string> actualImages)
        {
            lock (_locker)
            {
                var unusedData = _items.Where(x => !actualImages.Contains(x.Key)).ToList();
                foreach (var removedItem in unusedData)
                {
                    removedItem.Value.Image?.Dispose();
                    _items.Remove(removedItem.Key);
                }
            }
        }

        #endregion

        #region IDisposable implementation

        public void Dispose()
        {
            _cleanUpThread.CancelAsync();
            _cleanUpEvent.Set();
        }

        #endregion

        #region Private

        private void checkAvailableMemorySize(object sender, DoWorkEventArgs e)
        {
            // Runs until Dispose requests cancellation; WaitOne returns on the event or after
            // CLEAN_UP_TIME_INTERVAL milliseconds.
            while (!_cleanUpThread.CancellationPending)
            {
                if ((_items.Count > 0) && GC.GetTotalMemory(false) > MAX_ALLOCATED_MEMORY_SIZE)
                    cleanUp();

                _cleanUpEvent.WaitOne(CLEAN_UP_TIME_INTERVAL);
            }
        }

        /// <summary>
        /// Runs once the loop has ended after cancellation, and frees every cached image.
        /// </summary>
        private void cleanUpThread_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            lock (_locker)
            {
                foreach (var item in _items.Values)
                    item.Image?.Dispose();
                _items.Clear();
            }
        }

        private void cleanUp()
        {
            lock (_locker)
            {
                // Entries with a reference count above zero are kept; only the rest may be
                // evicted.
                var referencedItems = _items.Where(pair => pair.Value.ReferenceCount > 0).Select(item => item.Key).ToList();
                var unreferencedKeys = _items.Keys.Except(referencedItems).ToList();
                
                // Ascending order, so older generations come first and ties go to the smaller
                // image. For example, A (gen 1, 200 KB), B (gen 1, 100 KB) and C (gen 3) are
                // sorted as B, A, C.
                unreferencedKeys.Sort(keyComparer);
                
                long totalReduceMemory = 0;
                foreach (var itemKey in unreferencedKeys)
                {
                    if (_items.ContainsKey(itemKey))
                    {
                        // An entry without an image adds 0 bytes but is still removed.
                        totalReduceMemory += _items[itemKey].Image?.SizeInBytes ?? 0;
                        _items[itemKey].Image?.Dispose();
                        _items.Remove(itemKey);
                    }

                    // Checked after each removal, so a pass stops on the first entry that brings
                    // the total to CLEAN_UP_SIZE.
                    if (totalReduceMemory >= CLEAN_UP_SIZE)
                        return;
                }
            }
        }

        private int keyComparer(string first, string second)
        {
            var firstItem = _items[first];
            var secondItem = _items[second];
            if (firstItem.Generation > secondItem.Generation)
                return 1;
            if (firstItem.Generation < secondItem.Generation)
                return -1;
            return (firstItem.Image?.SizeInBytes ?? 0).CompareTo(secondItem.Image?.SizeInBytes ?? 0);
        }

        #endregion
    }
}
