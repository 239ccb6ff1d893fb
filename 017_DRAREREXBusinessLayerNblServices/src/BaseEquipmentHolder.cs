/*
 * Holds a device's equipment lists (video channels, microphones, speakers, PTZs, embedded
 * storages, rays and relays). Each list is built lazily, on first read, from the matching abstract
 * Get method that a subclass supplies. Each list is copied to an array so the subclass enumeration
 * runs only once, and its items are added to a single CompositeDisposable. Dispose disposes the
 * items of the lists already built; lists never read are never built, so Dispose creates nothing.
 */
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;

namespace DRAREREX.BusinessLayer.NblServices
{
  abstract class BaseEquipmentHolder : IEquipmentHolder, IDisposable
  {
    private readonly Lazy<IEnumerable<IMicrophone>> _microphones;
    private readonly Lazy<IEnumerable<ISpeaker>> _speakers;
    private readonly Lazy<IEnumerable<ITelemetry>> _ptzs;
    private readonly Lazy<IEnumerable<IEmbeddedStorage>> _embeddedStorages;
    /// <summary>
    /// A protected mutable List, unlike the other lists, so subclasses can change the channel set
    /// after it is built; channels added to it directly are not registered for disposal by this
    /// class.
    /// </summary>
    protected readonly Lazy<List<IGrabberChannel>> VideoChannelList;
    private readonly Lazy<IEnumerable<IRay>> _rays;
    private readonly Lazy<IEnumerable<IRelay>> _relays;

    protected abstract IEnumerable<IGrabberChannel> GetVideoSources();
    protected abstract IEnumerable<IMicrophone> GetMicrophones();
    protected abstract IEnumerable<ISpeaker> GetSpeakers();
    protected abstract IEnumerable<ITelemetry> GetPTZs();
    protected abstract IEnumerable<IEmbeddedStorage> GetEmbeddedStorages();
    protected abstract IEnumerable<IRay> GetRays();
    protected abstract IEnumerable<IRelay> GetRelays();

    private readonly CompositeDisposable _cleanup = new CompositeDisposable();

    protected BaseEquipmentHolder()
    {
      VideoChannelList = new Lazy<List<IGrabberChannel>>(() => new List<IGrabberChannel>(discoverVideoSources()));
      _microphones = new Lazy<IEnumerable<IMicrophone>>(discoverMicrophones);
      _speakers = new Lazy<IEnumerable<ISpeaker>>(discoverSpeakers);
      _ptzs = new Lazy<IEnumerable<ITelemetry>>(discoverPTZs);
      _embeddedStorages = new Lazy<IEnumerable<IEmbeddedStorage>>(discoverEmbeddedStorages);
      _rays = new Lazy<IEnumerable<IRay>>(discoverRays);
      _relays = new Lazy<IEnumerable<IRelay>>(discoverRelays);
    }

    public IEnumerable<IGrabberChannel> VideoChannels => VideoChannelList.Value;

    public IEnumerable<IMicrophone> Microphones => _microphones.Value;

    public IEnumerable<ISpeaker> Speakers => _speakers.Value;

    public IEnumerable<ITelemetry> PTZs => _ptzs.Value;

    public IEnumerable<IEmbeddedStorage> EmbeddedStorages => _embeddedStorages.Value;

    public IEnumerable<IRay> Rays => _rays.Value;

    public IEnumerable<IRelay> Relays => _relays.Value;

    /// <summary>
    /// The server lists a device's rays and relays on the equipment itself, under no I/O channel.
    /// </summary>
    public IEnumerable<garvito.ngp.BusinessLayer.IIoDeviceChannel> IoDeviceChannels => Enumerable.Empty<garvito.ngp.BusinessLayer.IIoDeviceChannel>();

    public void Dispose()
    {
      _cleanup.Dispose();
    }

    /// <summary>
    /// Each discover method follows the same pattern: enumerate once with ToArray, then register
    /// every item for disposal before returning.
    /// </summary>
    private IEnumerable<IGrabberChannel> discoverVideoSources()
    {
      var result = GetVideoSources().ToArray();
      result.ForEach(AddDisposable);
      return result;
    }

    private IEnumerable<IMicrophone> discoverMicrophones()
    {
      var result = GetMicrophones().ToArray();
      result.ForEach(AddDisposable);
      return result;
    }

    private IEnumerable<ISpeaker> discoverSpeakers()
    {
      var result = GetSpeakers().ToArray();
      result.ForEach(AddDisposable);
      return result;
    }

    private IEnumerable<ITelemetry> discoverPTZs()
    {
      var result = GetPTZs().ToArray();
      result.ForEach(AddDisposable);
      return result;
    }

    private IEnumerable<IEmbeddedStorage> discoverEmbeddedStorages()
    {
      var result = GetEmbeddedStorages().ToArray();
      // Only embedded storages that also implement IDisposable are registered; any others are
      // returned but never disposed here.
      result.OfType<IDisposable>().ForEach(AddDisposable);
      return result;
    }

    private IEnumerable<IRay> discoverRays()
    {
      var result = GetRays().ToArray();
      result.ForEach(AddDisposable);
      return result;
    }

    private IEnumerable<IRelay> discoverRelays()
    {
      var result = GetRelays().ToArray();
      result.ForEach(AddDisposable);
      return result;
    }

    /// <summary>
    /// Subclasses call this for their own resources too. Rx's CompositeDisposable disposes anything
    /// added after it is disposed, so a list first read after Dispose comes back with its items
    /// already disposed.
    /// </summary>
    protected void AddDisposable(IDisposable component)
    {
      _cleanup.Add(component);
    }

    /// <summary>The server's equipment lists are read, not bound or unbound here: no kind has a provider.</summary>
    public garvito.ngp.BusinessLayer.ITypedServiceProvider<T> GetProvider<T>() where T : INamedComponent => null;
  }
}
