using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
    /// <summary>
    /// Converter for linked AcFA access points list with async data loading support.
    /// </summary>
    public class LinkedAcfaListConverter: global::System.ComponentModel.TypeConverter
    {
        /// <summary>
        /// Cache is keyed by access point name; the timestamp marks when the name was last loaded,
        /// so stale entries are still shown while a reload is queued.
        /// </summary>
        private readonly ConcurrentDictionary< string, (string DisplayName, DateTimeOffset CachedAt) > _displayNameCache =
            new ConcurrentDictionary< string, (string, DateTimeOffset) >();

        /// <summary>
        /// Cache expiration time in milliseconds.
        /// </summary>
        private const int CACHE_EXPIRATION_TIME = 1000;

        /// <summary>
        /// Buffer time in milliseconds. If cached item older than this, trigger async refresh.
        /// </summary>
        private const int BUFFER_TIME = 1000;

        /// <summary>
        /// Maximum number of displayed names.
        /// </summary>
        private const int MAX_DISPLAYED_NAMES_COUNT = 3;

        /// <summary>
        /// Queue of pending load requests (lock-free).
        /// </summary>
        private readonly ConcurrentQueue< LoadAcfaRequest > _pendingRequests =
            new ConcurrentQueue< LoadAcfaRequest >();

        /// <summary>
        /// Atomic guard: 0 = no processing, 1 = processing active.
        /// </summary>
        private int _isProcessing;

        /// <summary>
        /// Converts the specified value to a string representation.
        /// </summary>
        public override object ConvertTo( global::System.ComponentModel.ITypeDescriptorContext context, global::System.Globalization.CultureInfo culture,
                                          object value, Type destinationType )
        {
            // Only string output with a context is handled here; everything else, including a null
            // value, falls back to the base converter.
            if ( value == null || context == null || destinationType != typeof( string ) )
                return base.ConvertTo( context, culture, value, destinationType );

            var accessPoints = value as List< string >;

            // A value that is not a List of strings is shown the same as an empty list.
            if ( accessPoints == null || !accessPoints.Any() )
                return StringResources.HostableTypeDescriptor_AlternativeCameraView_NotSelected;

            // Output mandatory results from cache, request other names
            var apDisplayNames = GetAcfaDisplayNamesFromCache( context, accessPoints, out var needToLoadAccessPoints );

            // Enqueue (non-blocking) if we have something to request
            if ( ( needToLoadAccessPoints?.Count ?? 0 ) > 0 )
                EnqueueLoadRequest( context, needToLoadAccessPoints );

            // Display what we got
            if ( !apDisplayNames.Any() && !needToLoadAccessPoints.IsNullOrEmpty() )
            {
                // The loading placeholder appears only when nothing is cached yet; partly cached
                // lists show the known names without it.
                return $@"[{StringResources.Global_Loading}]";
            }

            // Names still loading are simply left out, so the list can look shorter until the
            // refresh arrives.
            return GetDisplayValue( apDisplayNames );
        }

        /// <summary>
        /// Gets the display value for the specified list of display names.
        /// </summary>
        private string GetDisplayValue( List< string > displayNames )
        {
            if ( displayNames.IsNullOrEmpty() )
                return StringResources.HostableTypeDescriptor_AlternativeCameraView_NotSelected;

            int count = displayNames.Count;
            if ( count <= MAX_DISPLAYED_NAMES_COUNT )
                return displayNames.JoinToString();

            // With five names this shows the first three, then the "and more" text built from 5 -
            // 3 = 2.
            return displayNames.Take( MAX_DISPLAYED_NAMES_COUNT ).JoinToString() + ", ... (" +
                   StringResources.Global_AndMoreFormat( count - MAX_DISPLAYED_NAMES_COUNT ) + ")";
        }

        /// <summary>
        /// Gets cached AcFA display names and identifies items that need async loading.
        /// </summary>
        /// <param name="context">Type descriptor context.</param>
        /// <param name="accessPoints">Access points to retrieve.</param>
        /// <param name="needToLoadAccessPoints">Output: access points that need async loading (cache miss or expired).</param>
        /// <returns>List of cached display names.</returns>
        protected List< string > GetAcfaDisplayNamesFromCache( global::System.ComponentModel.ITypeDescriptorContext context,
                                                               IEnumerable< string > accessPoints,
                                                               out List< string > needToLoadAccessPoints )
        {
            var result = new List< string >();
            needToLoadAccessPoints = new List< string >();
            // Without the settings attribute nothing is shown or loaded, and the caller falls
            // through to the not-selected text.
            if ( context.PropertyDescriptor?.Attributes.GetAttributeOfType< LinkedAcfaEditorSettingsAttribute >() is not { } settingParameters )
                return result;

            var filteredAccessPoints = accessPoints.Where( ap => !ap.IsNullOrEmpty() ).ToList();
            if ( !filteredAccessPoints.Any() )
                return result;

            foreach ( var ap in filteredAccessPoints )
            {
                if ( _displayNameCache.TryGetValue( ap, out var cached ) )
                {
                    // An expired name is still returned for display and also queued for reload, so
                    // the grid never blanks while refreshing.
                    result.Add( cached.DisplayName );
                    // Cache hit: check expiration
                    if ( ( DateTimeOffset.UtcNow - cached.CachedAt ).TotalMilliseconds > BUFFER_TIME )
                        needToLoadAccessPoints.Add( ap );
                }
                else
                {
                    // Cache miss: need async load
                    needToLoadAccessPoints.Add( ap );
                }
            }

            return result;
        }

        /// <summary>
        /// Enqueues a load request for asynchronous processing (non-blocking, event-driven).
        /// </summary>
        protected void EnqueueLoadRequest( global::System.ComponentModel.ITypeDescriptorContext context,
                                           List< string > uncachedAccessPoints )
        {
            // The domain comes from the settings attribute; with no attribute the request is
            // dropped.
            if ( context?.PropertyDescriptor?.Attributes.GetAttributeOfType< LinkedAcfaEditorSettingsAttribute >()
                is not { } settings )
                return;

            // The refresh hook is optional; with none, names still enter the cache but the grid is
            // not told to redraw.
            var refreshRequest =
                context as IServiceProvider is { } servProv
                    ? servProv.GetService( typeof( IPropertyGridRefreshRequest ) ) as IPropertyGridRefreshRequest
                    : null;

            var loadRequest = new LoadAcfaRequest( settings.Domain, uncachedAccessPoints, refreshRequest );

            // Enqueue comes before the flag check so that a loop that is just going idle will see
            // this item in its re-check.
            _pendingRequests.Enqueue( loadRequest );

            // Kick: if idle (0), transition to 1 and start async task; otherwise already running
            if ( Interlocked.CompareExchange( ref _isProcessing, 1, 0 ) == 0 )
                _ = Task.Run( processLoopAsync );
        }

        /// <summary>
        /// Main processing loop: async event-driven cycle (runs only when queue has items).
        /// </summary>
        private async Task processLoopAsync()
        {
            // Every exception ends the loop and resets the flag; requests still queued wait for
            // the next enqueue to restart it.
            try
            {
                // Each pass first waits BUFFER_TIME, so requests arriving within one second of
                // each other share one batch.
                while ( true )
                {
                    // One-second batching window
                    await Task.Delay( BUFFER_TIME ).ConfigureAwait( false );

                    // Atomic drain: dequeue all, build batch
                    var batch = drainQueue();

                    // The loop goes idle only after a whole window passes with no new requests.
                    if ( batch.Count > 0 )
                    {
                        await loadBatchAsync( batch ).ConfigureAwait( false );
                    }
                    else
                    {
                        // No items in window: exit cycle
                        // Save flag = 0 (idle)
                        Volatile.Write( ref _isProcessing, 0 );

                        // Between exit attempt: queue might have been kicked; re-check
                        if ( _pendingRequests.IsEmpty ||
                             // Atomically try to grab flag that we are still processing; if returns 0, success
                             Interlocked.CompareExchange( ref _isProcessing, 1, 0 ) != 0 )
                            break; // Exit only if done
                        // else continue loop (re-check)
                    }
                }
            }
            catch
            {
                // Defensive: ensure flag is reset on error
                Volatile.Write( ref _isProcessing, 0 );
            }
        }

        /// <summary>
        /// Atomically drains the queue into a batch list.
        /// </summary>
        private List< LoadAcfaRequest > drainQueue()
        {
            // Only items present at drain time are taken; later enqueues go into the next window.
            var batch = new List< LoadAcfaRequest >();

            while ( _pendingRequests.TryDequeue( out var request ) )
                batch.Add( request );

            return batch;
        }

        /// <summary>
        /// Loads a batch of requests asynchronously and updates cache.
        /// </summary>
        private async Task loadBatchAsync( IList< LoadAcfaRequest > batch )
        {
            // Returns at once on an empty batch.
            if ( batch.IsNullOrEmpty() )
                return;

            // Aggregate by domain
            var requestsByDomain = new Dictionary< string, (List< string > AccessPoints, HashSet< IPropertyGridRefreshRequest > RefreshRequests) >();

            // Items reloaded by an earlier batch since the request was queued are skipped.
            foreach ( var request in batch )
            {
                // Filter out items that are now cached
                var toLoad = request.AccessPoints
                                    .Where( ap => !_displayNameCache.TryGetValue( ap, out var cached ) ||
                                                  ( DateTimeOffset.UtcNow - cached.CachedAt ).TotalMilliseconds >
                                                  BUFFER_TIME )
                                    .ToList();

                // A request whose names are all fresh adds neither names nor its refresh hook.
                if ( !toLoad.Any() )
                    continue;

                if ( !requestsByDomain.TryGetValue( request.Domain, out var data ) )
                {
                    // Value tuple of reference types; the list and set are shared, so later adds
                    // through the copy still reach the dictionary entry.
                    data = ( new List< string >(), new HashSet< IPropertyGridRefreshRequest >() );
                    requestsByDomain[request.Domain] = data;
                }

                foreach ( var ap in toLoad )
                {
                    // Linear Contains keeps the first-seen order and drops duplicates from
                    // overlapping requests.
                    if ( !data.AccessPoints.Contains( ap ) )
                        data.AccessPoints.Add( ap );
                }

                if ( request.RefreshRequest != null )
                    data.RefreshRequests.Add( request.RefreshRequest );
            }

            var refreshRequests = new HashSet< IPropertyGridRefreshRequest >();
            // Hosts are refreshed only when some name is new or changed, which avoids a redraw
            // loop from reloads that change nothing.
            var shouldRefresh = false;

            var bl = ServiceLocator.GetInstance< IBusinessLayerProvider >();
            // Load data per domain
            foreach ( var kvp in requestsByDomain )
            {
                var domain = kvp.Key;
                var accessPointsList = kvp.Value.AccessPoints;
                if ( accessPointsList.Count == 0 )
                    continue;

                // Call collection service
                var components = await bl.RootCollection
                                         .GetRoot( domain )
                                         .DomainComponentCollections
                                         .GetAcfaComponentsAsync( accessPointsList, false )
                                         .ConfigureAwait( false );

                // A null result adds nothing to the cache and leaves this domain's hosts off the
                // refresh list.
                if ( components != null )
                {
                    foreach ( var comp in components )
                    {
                        var displayName = comp.DisplayIdWithName;
                        if ( !_displayNameCache.TryGetValue( comp.Identity.Name, out var oldVal ) ||
                             oldVal.DisplayName != displayName )
                            shouldRefresh = true;

                        // The timestamp is renewed even when the name has not changed, so the
                        // entry counts as fresh for another BUFFER_TIME.
                        _displayNameCache[comp.Identity.Name] = ( displayName, DateTimeOffset.UtcNow );
                    }

                    // Mark for batch refresh across involved objects (once per host)
                    foreach ( var rr in kvp.Value.RefreshRequests )
                    {
                        // The set holds each host once, even if it was requested in several
                        // domains.
                        refreshRequests.Add( rr );
                    }
                }
            }

            // Update all involved grids/refreshers once
            if ( shouldRefresh )
                foreach ( var refreshRequest in refreshRequests )
                    refreshRequest.RequestRefresh();
        }

        /// <summary>
        /// Represents pending AcFA load request.
        /// </summary>
        private struct LoadAcfaRequest
        {
            /// <summary>
            /// A struct keeps each queued item as a small value; the list it holds is the caller's
            /// list, not a copy.
            /// </summary>
            public readonly string Domain;
            public readonly List< string > AccessPoints;
            public readonly IPropertyGridRefreshRequest RefreshRequest;

            public LoadAcfaRequest( string domain, List< string > accessPoints,
                                    IPropertyGridRefreshRequest refreshRequest )
            {
                Domain = domain;
                AccessPoints = accessPoints;
                RefreshRequest = refreshRequest;
            }
        }
    }
}
