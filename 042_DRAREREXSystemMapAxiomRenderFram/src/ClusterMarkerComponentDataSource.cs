/*
 * Keeps a keyed cache of display identities for the markers of a map cluster, and lets consumers
 * watch it with a text filter. Each marker list passed to SearchComponentsForMarkers cancels the
 * previous search, clears the cache and queues an async component lookup. The lookups run one
 * after another, and each result is turned into identities and added to the cache unless that
 * search was cancelled. Connect exposes the filtered cache. Disposing a Connect subscription also
 * cancels whatever search is running.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.BusinessLayer.Model.Map;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Component;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Utility;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Map.Contracts;
using DynamicData;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
  internal class ClusterMarkerComponentDataSource : IClusterMarkerComponentDataSource
  {
    private readonly ProgressTracker _progressTracker;
    /// <summary>
    /// Keyed by IComponentIdentity.Name, so markers that resolve to the same name keep only the
    /// last identity added.
    /// </summary>
    private readonly SourceCache<IComponentIdentity, string> _sourceCache;
    private readonly CompositeDisposable _cleanup;
    private readonly IMarkerComponentProvider _componentProvider;
    private readonly Subject<IReadOnlyList<IMarker>> _searchQuery = new();
    /// <summary>
    /// Holds the cancellation for the current search. Assigning a new value disposes the old one,
    /// which cancels its token.
    /// </summary>
    private readonly SerialDisposable _queryDisposable = new();

    public ClusterMarkerComponentDataSource(IMarkerComponentProvider componentProvider)
    {
      _sourceCache = new SourceCache<IComponentIdentity, string>(x => x.Name);
      _progressTracker = new ProgressTracker(CallHelper.MainScheduler);

      _componentProvider = componentProvider;
      // The populator subscription is created here, so the cache starts reacting to searches from
      // construction on. Dispose tears down the populator, the query cancellation, the cache and
      // the tracker together.
      _cleanup = new CompositeDisposable(CreateSourceCachePopulator(), _queryDisposable, _sourceCache,
        _progressTracker);
    }

    public void SearchComponentsForMarkers(IReadOnlyList<IMarker> markers)
    {
      _searchQuery.OnNext(markers);
    }

    public IObservable<IChangeSet<IComponentIdentity, string>> Connect(IObservable<string> filterChanged,
      IObservable<Unit> reapplyFilter = null)
    {
      return Observable.Create<IChangeSet<IComponentIdentity, string>>(observer =>
      {
        // An empty or null filter text passes every identity. Otherwise string.Contains does an
        // ordinal, case-sensitive match against DisplayIdWithName.
        var identityFilter =
          filterChanged.Select<string, Func<IComponentIdentity, bool>>(filterText =>
            identity => filterText.IsNullOrEmpty() || identity.DisplayIdWithName.Contains(filterText));

        // When no reapply signal is given, the predicate is evaluated again only when the filter
        // text changes.
        var refilter = reapplyFilter ?? Observable.Never<Unit>(Unit.Default);

        var subscriptionDisposable = _sourceCache.Connect().Filter(identityFilter, refilter)
          .SubscribeSafe(observer);

        // Setting the serial disposable to null cancels an in-flight search when this subscriber
        // goes away, even if other subscribers remain.
        return new CompositeDisposable(subscriptionDisposable, Disposable.Create(() => _queryDisposable.Disposable = null));
      });
    }

    public IObservable<bool> InProgress => _progressTracker;

    public void Dispose()
    {
      _cleanup.Dispose();
    }

    private IDisposable CreateSourceCachePopulator()
    {
      // Select runs as soon as markers arrive, so the previous search is cancelled and the cache
      // is cleared right away. The returned FromAsync is lazy, and Concat starts it only after the
      // previous lookup has finished, so lookups never overlap.
      return _searchQuery.Select(markers =>
        {
          //Отменить предыдущий поиск
          var cd = new CancellationDisposable();
          _queryDisposable.Disposable = cd;
          //Удалить существующие результаты из source cache
          _sourceCache.Clear();
          var token = cd.Token;

          return Observable.FromAsync(async () =>
          {
            Dictionary<string, IComponentAdapter> components;
            try
            {
              components = await _progressTracker
                .Run(() => _componentProvider.GetMarkerComponents(markers, token),
                  TimeSpan.FromMilliseconds(200))
                .ConfigureAwait(false);

              // A newer search may have cancelled this one while the lookup awaited. Returning
              // here keeps stale results out of the cache that the newer search has just cleared.
              if (token.IsCancellationRequested)
                return;

              _sourceCache.Edit(updater =>
              {
                // The token is checked again inside the edit, because cancellation can happen
                // between the first check and the edit.
                if (token.IsCancellationRequested)
                  return;
                updater.AddOrUpdate(
                  markers.Select(marker => getMarkerIdentity(marker, components)));
              });
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
              // Exceptions are caught inside the async body so that one failed lookup does not end
              // the Concat chain, which would stop all later searches.
              Log.Error(ex, "");
            }
          });
        })
        .Concat()
        .Subscribe();
    }

    /// <summary>
    /// Resolves a marker to an identity for the list. It never returns null: an unresolved marker
    /// gets a not-found display text and keeps its ComponentName as the key.
    /// </summary>
    private IComponentIdentity getMarkerIdentity(IMarker marker, Dictionary<string, IComponentAdapter> componentAdapters)
    {
      string macroOrMapName;

      switch (marker)
      {
        // This case comes before MacroMarker, so a marker matching both is treated as a map
        // transition. If the map lookup yields no name, the linked map's ToString value is shown
        // instead.
        case ITransitionToLinkedMapMarker transitionMarker:
          macroOrMapName =
            ServiceLocator.GetInstance<IBusinessLayerProvider>().MapManager.GetMapById(transitionMarker.LinkedMap)
              ?.Name ?? transitionMarker.LinkedMap.ToString();
          return new MarkerIdentity(transitionMarker.ComponentName, macroOrMapName);
        case MacroMarker macroMarker:
          var macro = MacroExtensions.GetMacro(macroMarker.ComponentName, macroMarker.Domain);
          if (macro == null)
            return new MarkerIdentity(macroMarker.ComponentName, StringResources.SystemMessage_MacroNotFound);
          return new MarkerIdentity(macroMarker.ComponentName, macro.Name);
        default:
          // Both outcomes of getMarkerComponent end here. A found component's identity is copied
          // whole; otherwise the marker's name is paired with a not-found message.
          var component = getMarkerComponent(marker, componentAdapters);
          if (component != null)
            return new MarkerIdentity(component.Identity);
          return new MarkerIdentity(marker.ComponentName, StringResources.ClusterMarkerContextMenu_NotFound);
      }
    }

    /// <summary>
    /// Cameras and device nodes are looked up by their own name. Microphones, relays, sensors and
    /// speakers are looked up by their parent's name and then matched by their own name. A missing
    /// key, an adapter of the wrong type, an unmatched child or any other marker type gives null.
    /// </summary>
    private IBaseComponent getMarkerComponent(IMarker marker, Dictionary<string, IComponentAdapter> componentAdapters)
    {
      IComponentAdapter componentAdapter;
      switch (marker)
      {
        case IVideoCameraMarker cameraMarker:
          componentAdapters.TryGetValue(cameraMarker.ComponentName, out componentAdapter);
          return (componentAdapter as ICameraAdapter)?.Camera;
        case IDeviceNodeMarker deviceNodeMarker:
          componentAdapters.TryGetValue(deviceNodeMarker.ComponentName, out componentAdapter);
          return (componentAdapter as IAcfaComponentAdapter)?.Device;
        case IMicrophoneMarker microphoneMarker:
          componentAdapters.TryGetValue(microphoneMarker.ParentComponentName, out componentAdapter);
          return componentAdapter?.Equipment.Microphones.FirstOrDefault(microphone =>
            microphone.Identity.Name == microphoneMarker.ComponentName);
        case IRelayMarker relayMarker:
          componentAdapters.TryGetValue(relayMarker.ParentComponentName, out componentAdapter);
          return componentAdapter?.Equipment.Relays.FirstOrDefault(relay =>
            relay.Identity.Name == relayMarker.ComponentName);
        case ISensorMarker sensorMarker:
          componentAdapters.TryGetValue(sensorMarker.ParentComponentName, out componentAdapter);
          // Sensor markers are matched against the equipment's Rays collection.
          return componentAdapter?.Equipment.Rays.FirstOrDefault(ray =>
            ray.Identity.Name == sensorMarker.ComponentName);
        case ISpeakerMarker speakerMarker:
          componentAdapters.TryGetValue(speakerMarker.ParentComponentName, out componentAdapter);
          return componentAdapter?.Equipment.Speakers.FirstOrDefault(speaker =>
            speaker.Identity.Name == speakerMarker.ComponentName);
      }

      return null;
    }

    private class MarkerIdentity : IComponentIdentity
    {
      public MarkerIdentity(string componentName, string displayName)
      {
        Name = componentName;
        DisplayId = (DisplayId)"";
        // Both display properties get the same text, so the text filter in Connect matches on this
        // display name.
        DisplayIdWithName = DisplayName = displayName;
      }

      public MarkerIdentity(IComponentIdentity componentIdentity)
      {
        Name = componentIdentity.Name;
        DisplayId = componentIdentity.DisplayId;
        DisplayIdWithName = componentIdentity.DisplayIdWithName;
        DisplayName = componentIdentity.DisplayName;
      }

      public bool Equals(IComponentIdentity other)
      {
        // Equality compares only Name, ignoring case. Display fields play no part.
        return other != null && string.Equals(Name, other.Name, StringComparison.OrdinalIgnoreCase);
      }

      public string Name { get; }
      public DisplayId DisplayId { get; }
      public string DisplayName { get; }
      public string DisplayIdWithName { get; }
    }
  }
}
