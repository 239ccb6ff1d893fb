/*
 * Keeps a sorted list of camera pairs for every camera across all roots, each pairing an adapter
 * name with its display id and name. The list is built on a BackgroundWorker and swapped in under
 * _locker when the work completes. Start subscribes to the provider's adapter-collection changes,
 * and each change triggers a rebuild. Stop unsubscribes and cancels a running build. Readers call
 * GetAlternativeCamerasExcept, which returns an empty sequence and starts a build until one has
 * completed, so callers wait for CacheInvalidated and then ask again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.Model
{
    public class AlternativeViewCameraAdaptersCache : IAlternativeViewCameraAdaptersCache
    {
        /// <summary>
        /// Written only by the completion handler, and read only under _locker.
        /// </summary>
        private readonly List<KeyValuePair<string, string>> _cache;
        private readonly IBusinessLayerProvider _businessLayerProvider;
        private readonly BackgroundWorker _backgroundWorker;
        private readonly object _locker;
        /// <summary>
        /// Becomes true only after a build completes without cancellation, and is reset to false
        /// whenever a new build is requested.
        /// </summary>
        private bool _isInvalidated;
        private bool _isStarted;
        /// <summary>
        /// Counts rebuild requests made while the worker is busy. The worker swaps it back to zero
        /// and starts over when the count is positive.
        /// </summary>
        private int _restart;

        public event EventHandler CacheInvalidated;

        public bool IsInvalidated
        {
            get
            {
                lock (_locker)
                {
                    return _isInvalidated;
                }
            }
        }

        public AlternativeViewCameraAdaptersCache( IBusinessLayerProvider businessLayerProvider )
        {			
            _locker = new object();
            _businessLayerProvider = Guard.ArgumentNotNull( businessLayerProvider, "businessLayerProvider" );
            _cache = new List<KeyValuePair<string, string>>();
            _backgroundWorker = new BackgroundWorker { WorkerSupportsCancellation = true };
            _backgroundWorker.DoWork += backgroundWorker_DoWork;
            _backgroundWorker.RunWorkerCompleted += backgroundWorker_RunWorkerCompleted;
        }

        #region Implementation of IAlternativeViewCameraAdaptersCache

        /// <summary>
        /// Start does not build the list itself. The first build comes from Invalidate, a change
        /// notification or the first read.
        /// </summary>
        public void Start()
        {
            _businessLayerProvider.AvailableCameraAdapterCollectionChanged += businessLayerProvider_AvailableCameraAdapterCollectionChanged;
            _isStarted = true;
        }

        /// <summary>
        /// After Stop, reads and invalidations start no build. A cancelled build clears the list
        /// and leaves _isInvalidated false.
        /// </summary>
        public void Stop()
        {
            _businessLayerProvider.AvailableCameraAdapterCollectionChanged -= businessLayerProvider_AvailableCameraAdapterCollectionChanged;
            _isStarted = false;
            if ( _backgroundWorker.IsBusy )
            {
                _backgroundWorker.CancelAsync();
            }
        }

        public void Invalidate()
        {
            if ( !_isStarted )
            {
                return;
            }

            startInvalidate( true );
        }

        public IEnumerable<KeyValuePair<string, string>> GetAlternativeCamerasExcept( ICameraAdapter cameraAdapter )
        {
            bool isInvalidated;

            lock ( _locker )
            {
                isInvalidated = _isInvalidated;
            }

            // When no completed list is ready, startInvalidate(false) starts the worker if it is
            // idle, and leaves a busy worker to finish. For example, the first read after Start
            // returns empty, and a read after CacheInvalidated returns the list.
            if ( !isInvalidated || !_isStarted )
            {
                startInvalidate( false );
                return Enumerable.Empty<KeyValuePair<string, string>>();
            }

            string exceptedAdapterName = string.Empty;

            // With a null adapter, only entries whose name is the empty string are dropped.
            if ( cameraAdapter != null )
            {
                exceptedAdapterName = cameraAdapter.Name;
            }

            lock ( _locker )
            {
                // The filter is applied to a copy taken under the lock, so the completion
                // handler may clear or refill the list afterwards.
                return _cache.Where(kvp => kvp.Key != exceptedAdapterName).ToList();
            }
        }

        #endregion

        /// <summary>
        /// The ready flag is cleared first, so readers get an empty result until the new build
        /// completes. If the worker is busy, a restart request bumps _restart so the partial list
        /// is thrown away and rebuilt.
        /// </summary>
        private void startInvalidate( bool restart )
        {
            if ( !_isStarted )
            {
                return;
            }

            lock ( _locker )
            {
                _isInvalidated = false;
            }

            if ( _backgroundWorker.IsBusy )
            {
                if ( restart )
                {
                    Interlocked.Increment( ref _restart );
                }

                return;
            }

            _backgroundWorker.RunWorkerAsync();
        }

        /// <summary>
        /// The camera adapters the roots hold, whose changes raise AvailableCameraAdapterCollectionChanged.
        /// </summary>
        private IEnumerable<ICameraAdapter> availableCameraAdapters()
        {
            // Roots without DomainComponentCollections are skipped.
            return _businessLayerProvider.RootCollection.Roots.Items
                .Where( root => root.DomainComponentCollections != null )
                .SelectMany( root => root.DomainComponentCollections.Cameras.Items );
        }

        private void businessLayerProvider_AvailableCameraAdapterCollectionChanged( object sender, EventArgs e )
        {
            Invalidate();
        }

        private void backgroundWorker_RunWorkerCompleted( object sender, RunWorkerCompletedEventArgs e )
        {
            // e.Result is read only when there is no error and no cancellation, because
            // RunWorkerCompletedEventArgs.Result throws in those cases. A failed build still marks
            // the cache ready, with an empty list.
            var result = ( e.Error == null && !e.Cancelled ? e.Result as IEnumerable<KeyValuePair<string, string>> : null ) ?? Enumerable.Empty<KeyValuePair<string, string>>();

            Log.Debug("[AlternativeViewCameraAdaptersCache]: backgroundWorker_RunWorkerCompleted - ResultCount<{0}>", result.Count());

            lock ( _locker )
            {
                _cache.Clear();

                if ( !e.Cancelled )
                {
                    _cache.AddRange(result);
                    _isInvalidated = true;
                }
            }

            if ( !e.Cancelled )
            {
                // The event is raised after the lock is released and only for uncancelled builds,
                // once the list has been refilled.
                CallHelper.Call( CacheInvalidated, this );
            }
        }

        private void backgroundWorker_DoWork( object sender, DoWorkEventArgs e )
        {
            // The capacity comes from one extra enumeration of the adapters.
            var cache = new List<KeyValuePair<string, string>>( availableCameraAdapters().Count() );

            int restart;
            bool earlyReturn = false;

            // Each pass takes a fresh snapshot of the adapters and takes and resets _restart. A
            // request that arrives before or during copying makes the pass repeat. For example, if
            // Invalidate runs while the fourth of ten adapters is being copied, the inner exchange
            // returns 1 and the copying breaks off. The partial list is assigned to e.Result, and
            // the next pass clears and rebuilds it.
            do
            {

                Log.Debug("[AlternativeViewCameraAdaptersCache]: backgroundWorker_DoWork - Start do work");

                cache.Clear();

                var cameraAdapters = availableCameraAdapters().ToList();
                restart = Interlocked.Exchange( ref _restart, 0 );

                if ( restart <= 0 )
                {
                    // Only the local copy is sorted, with CameraAdapterComparer.
                    cameraAdapters.Sort( new CameraAdapterComparer() );

                    foreach ( ICameraAdapter cameraAdapter in cameraAdapters )
                    {
                        if ( _backgroundWorker.CancellationPending )
                        {
                            earlyReturn = true;
                            break;
                        }

                        restart = Interlocked.Exchange( ref _restart, 0 );

                        if ( restart > 0 )
                        {
                            break;
                        }

                        cache.Add( new KeyValuePair<string, string>( cameraAdapter.Name, cameraAdapter.DisplayIdWithName ) );
                    }
                    // A cancelled pass leaves e.Result unset, so the completion handler falls back
                    // to an empty sequence.
                    if (!earlyReturn)
                        e.Result = cache;
                }
            }
            while ( restart > 0 && !_backgroundWorker.CancellationPending );

            // Setting e.Cancel from the pending flag makes the completion handler see Cancelled,
            // clear the list and skip the event.
            e.Cancel = _backgroundWorker.CancellationPending;
        }
    }
}
