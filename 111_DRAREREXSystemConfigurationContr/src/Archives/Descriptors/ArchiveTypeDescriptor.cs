/*
 * Lets the configuration UI edit one archive unit. It wraps the unit and exposes its volumes,
 * camera bindings and replica sources as DynamicData caches, then writes edits back. The
 * constructor copies the unit's ArchiveVolume children into _volumeUnits, and that cache drives
 * the schema choice, the volume-state poller and the base class's volume update trigger.
 * Camera-binding and replica descriptors are built from the supplied change streams only once
 * CameraBindings or ReplicaSources is first read. Save persists volumes, bindings and replicas
 * concurrently before saving the unit, and SuspendVolumesUpdate is set while volumes are written.
 * Polling runs only between StartUpdateVolumeStates and StopUpdateVolumeStates, and subscriptions
 * are released through the base Cleanup collection.
 */
using Norvivio.Bl;
using Norvivio.Bl.Archive;
using Norvivio.Bl.Config;
using DynamicData;
using DynamicData.Alias;
using DynamicData.Kernel;
using Grpc.Core;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using garvito.ngp.BusinessLayer;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using ConfigUnit = Norvivio.Bl.Config.Unit;
using TimeZone = Norvivio.Bl.Tz.TimeZone;
using Unit = System.Reactive.Unit;

namespace DRAREREX.System.Configuration.Controllers.Archives.Descriptors
{
  public sealed partial class ArchiveTypeDescriptor : BaseArchiveDescriptor, IArchiveTypeDescriptor, IBaseArchiveTypeDescriptor, IBaseObjectDescriptor, ICustomTypeDescriptor, ISupportEditingStatus, INotifyPropertyChanged, IDisposable, IEditorBindable, IFriendlyNamedObject, IAttentionFormattingMessage, IReplicationSource
  {
    /// <summary>
    /// Polling period for volume states, in milliseconds; the constructor builds its
    /// Observable.Interval with the same 3000 value.
    /// </summary>
    private const int VOLUME_STATE_UPDATE_INTERVAL_MS = 3000;
    /// <summary>
    /// Keyed by the replica source's Uid, so there is at most one replica descriptor per source;
    /// filled only after ReplicaSources is first read.
    /// </summary>
    private readonly SourceCache<IArchiveReplicaTypeDescriptor, string> _archiveReplicaTypeDescriptors;
    /// <summary>
    /// Keyed by the camera's Uid, so there is at most one binding descriptor per camera; filled
    /// only after CameraBindings is first read.
    /// </summary>
    private readonly SourceCache<ICameraToArchiveBindingTypeDescriptor, string> _cameraBindingTypeDescriptors;
    /// <summary>
    /// Copy of the archive unit's ArchiveVolume children, keyed by unit Uid. Its change sets decide
    /// the schema, wake the state poller and fire VolumesUpdateTrigger.
    /// </summary>
    private readonly SourceCache<IArchiveVolumeUnitTypeDescriptor, string> _volumeUnits;
    /// <summary>
    /// Time zones of the root's TimeZoneManager; every change rebuilds the record-mode and
    /// replication-mode choice lists.
    /// </summary>
    private readonly IObservableCache<TimeZone, string> _timezones;
    /// <summary>
    /// Holds the live polling subscription. Assigning a new Disposable disposes the previous one,
    /// so two Start calls still leave a single poller.
    /// </summary>
    private readonly SerialDisposable _volumeStatesUpdated = new SerialDisposable();
    private ObservableValue<IList<Pair<string, object>>> _recordModeValues;
    private ObservableValue<IList<Pair<string, object>>> _replicationModeValues;
    /// <summary>
    /// Upstream camera changes; they are consumed only by populateCameraBindingsCacheAsync.
    /// </summary>
    private readonly IObservable<IChangeSet<IVideoSourceUnitTypeDescriptor, string>> _cameras;
    private readonly IObservable<IChangeSet<IReplicationSource, string>> _archiveReplicaSources;
    /// <summary>
    /// Backing field for RemoveVolumeFiles; Save sets it back to false after every save.
    /// </summary>
    private bool _removeVolumeFiles;
    /// <summary>
    /// Wraps populateCameraBindingsCacheAsync so the cache is populated once, no matter how often
    /// ensureBindingsLoaded awaits it.
    /// </summary>
    private readonly AsyncLazy _populateBindingsTask;
    private readonly AsyncLazy _populateReplicasTask;
    private IDisposable _unitUpdated;
    /// <summary>
    /// Cold stream: no volume state is loaded until StartUpdateVolumeStates subscribes to it.
    /// </summary>
    private readonly IObservable<Unit> _volumeStatesUpdater;

    /// <summary>
    /// The order of steps matters: _volumeUnits and _timezones must be assigned before the
    /// pipelines and choice lists that read them are built further down.
    /// </summary>
    public ArchiveTypeDescriptor(
      IArchiveUnitTypeDescriptor archiveUnit,
      IObservable<IChangeSet<IVideoSourceUnitTypeDescriptor, string>> cameras,
      IObservable<IChangeSet<IReplicationSource, string>> archiveReplicaSources)
      : base(false, archiveUnit, archiveUnit.Parent.Value)
    {
      this.Unit = Guard.ArgumentNotNull<IArchiveUnitTypeDescriptor>(archiveUnit, nameof (archiveUnit));
      this.FileSystemType = this.Unit.FileSystemType;
      this._cameras = cameras;
      this._archiveReplicaSources = archiveReplicaSources;
      // The license flag is read once. When it is false, populateReplicasCacheAsync does nothing
      // and ReplicaSources stays empty.
      this.IsArchiveReplicationAvailable = Framework.Utility.DependencyInjector.ServiceLocator.GetInstance<ILicenseTypeService>().IsArchiveReplicationAvailable;
      this._volumeUnits = new SourceCache<IArchiveVolumeUnitTypeDescriptor, string>(v => v.Uid);
      this._archiveReplicaTypeDescriptors = new SourceCache<IArchiveReplicaTypeDescriptor, string>(a => a.Source.Uid);
      this._cameraBindingTypeDescriptors = new SourceCache<ICameraToArchiveBindingTypeDescriptor, string>(c => c.Camera.Uid);
      this._timezones = this.Root.TimeZoneManager.TimeZones;
      this._populateBindingsTask = new AsyncLazy(new Func<Task>(this.populateCameraBindingsCacheAsync));
      this._populateReplicasTask = new AsyncLazy(new Func<Task>(this.populateReplicasCacheAsync));
      // Finds the host whose key is the node unit's display id; if there is no such host,
      // FileSystem ends up null.
      Optional<IHost> node = this.Root.DomainComponentCollections.Nodes.Lookup((string) this.NodeUnit.DisplayId);
      this.FileSystem = node.ValueOrDefault()?.RemoteFileSystem;
      this._unitUpdated = this.subscribeUnitUpdated();
      // The lambda reads _unitUpdated when Cleanup is disposed, so it releases whatever
      // subscription the field holds at that moment.
      this.Cleanup.Add(Disposable.Create((Action) (() =>
      {
        IDisposable unitUpdated = this._unitUpdated;
        if (unitUpdated == null)
          return;
        unitUpdated.Dispose();
      })));
      // Passes through only child units of type ArchiveVolume, casts them to volume descriptors
      // and mirrors adds and removes into _volumeUnits for the descriptor's lifetime.
      this.Cleanup.Add(this.Unit.WhenUnitsChanged(u => u.Type == UnitType.ArchiveVolume).Transform<IArchiveVolumeUnitTypeDescriptor, IUnitTypeDescriptor, string>(unit => (IArchiveVolumeUnitTypeDescriptor)unit, (IObservable<Func<IUnitTypeDescriptor, bool>>) null).PopulateInto<IArchiveVolumeUnitTypeDescriptor, string>((ISourceCache<IArchiveVolumeUnitTypeDescriptor, string>) this._volumeUnits));
      // With no volume units in the cache yet, the schema follows the file system type: Object
      // gives File, anything else gives Local.
      if (this._volumeUnits.Items.IsNullOrEmpty<IArchiveVolumeUnitTypeDescriptor>())
        this.Schema = this.FileSystemType == EArchiveFileSystemType.Object ? ArchiveVolumeSchema.File : ArchiveVolumeSchema.Local;
      // Take(1) lets only the first Add change set decide. Connect replays existing items as adds,
      // so an archive that already has volumes takes the schema of its first volume straight away;
      // a null first item yields Undefined.
      this.Cleanup.Add(this._volumeUnits.Connect((Func<IArchiveVolumeUnitTypeDescriptor, bool>) null, true).WhereReasonsAre<IArchiveVolumeUnitTypeDescriptor, string>(ChangeReason.Add).Take<IChangeSet<IArchiveVolumeUnitTypeDescriptor, string>>(1).Subscribe<IChangeSet<IArchiveVolumeUnitTypeDescriptor, string>>(_ => this.Schema = this._volumeUnits.Items.FirstOrDefault<IArchiveVolumeUnitTypeDescriptor>()?.Schema ?? ArchiveVolumeSchema.Undefined));
      // Emits a Unit every 3000 ms as the periodic polling tick.
      IObservable<Unit> observable = Observable.Select<long, Unit>(Observable.Interval(TimeSpan.FromMilliseconds(3000.0)), _ => default(Unit));
      // Ticks are merged with every volume-cache change, and signals are dropped while
      // SuspendVolumesUpdate is set. Each remaining signal becomes one LoadVolumeStatesAsync call.
      // Concat runs these loads one after another, so a slow load delays the next rather than
      // overlapping it. The volume array is captured as each load starts, and disposing the
      // subscription cancels the token of the running load.
      this._volumeStatesUpdater = Observable.Concat<Unit>(Observable.Select<Unit, IObservable<Unit>>(Observable.Where<Unit>(Observable.Merge<Unit>(observable, Observable.Select<IChangeSet<IArchiveVolumeUnitTypeDescriptor, string>, Unit>(this._volumeUnits.Connect((Func<IArchiveVolumeUnitTypeDescriptor, bool>) null, true), (Func<IChangeSet<IArchiveVolumeUnitTypeDescriptor, string>, Unit>) (_ => default (Unit)))), (Func<Unit, bool>) (_ => !this.SuspendVolumesUpdate)), (Func<Unit, IObservable<Unit>>) (_ => Observable.FromAsync((Func<CancellationToken, Task>) (token => this.LoadVolumeStatesAsync(this.AccessPoint, ((IEnumerable<IArchiveVolumeUnitTypeDescriptor>) this._volumeUnits.Items).AsArray<IArchiveVolumeUnitTypeDescriptor>(), token))))));
      // Disposing Cleanup also disposes the current poller subscription.
      this.Cleanup.Add(this._volumeStatesUpdated);
      // Changes to the unit's editing status now feed this descriptor's own editing status.
      this.SubscribeToEditingStatusChangedOf(this.Unit);
      this.initRecordPeriodValues();
      this.initReplicationPeriodValues();
      // Boolean choices for detector storyboards, each paired with a localized "false" or "true"
      // label.
      this.DetectorStoryboardsValues = new List<Pair<string, bool>>()
      {
        new Pair<string, bool>(StringResources.LocalizableBooleanTypeConverter_False, false),
        new Pair<string, bool>(StringResources.LocalizableBooleanTypeConverter_True, true)
      };
      // Runs without being awaited, so VolumeFactory stays unset until the factory request
      // completes.
      this.setVolumeFactory();
      // Empties both child caches before disposing them when Cleanup is disposed.
      this.Cleanup.Add(Disposable.Create((Action) (() =>
      {
        this._cameraBindingTypeDescriptors.Clear();
        this._cameraBindingTypeDescriptors.Dispose();
        this._archiveReplicaTypeDescriptors.Clear();
        this._archiveReplicaTypeDescriptors.Dispose();
      })));
    }

    public bool IsArchiveReplicationAvailable { get; }

    public IArchiveUnitTypeDescriptor Unit { get; }

    /// <summary>
    /// Walks up the unit's ancestors to the first one of type Node.
    /// </summary>
    public IUnitTypeDescriptor Node => this.Unit.GetParentOfType(UnitType.Node);

    /// <summary>
    /// AutoRefresh re-runs the filter whenever a binding's IsBound changes, so a camera joins or
    /// leaves the stream as it is bound or unbound. Reading this property also starts binding
    /// population through CameraBindings.
    /// </summary>
    public IObservable<IChangeSet<IVideoSourceUnitTypeDescriptor, string>> BoundCameras => this.CameraBindings.Connect((Func<ICameraToArchiveBindingTypeDescriptor, bool>) null, true).AutoRefresh<ICameraToArchiveBindingTypeDescriptor, string, bool>((Expression<Func<ICameraToArchiveBindingTypeDescriptor, bool>>) (b => b.IsBound), new TimeSpan?(), new TimeSpan?(), null).Filter<ICameraToArchiveBindingTypeDescriptor, string>(b => b.IsBound, true).Select<IVideoSourceUnitTypeDescriptor, ICameraToArchiveBindingTypeDescriptor, string>(b => b.Camera, (IObservable<Func<ICameraToArchiveBindingTypeDescriptor, bool>>) null);

    public override Color ArchiveColor
    {
      get => this.Unit.Color;
      set
      {
      }
    }

    /// <summary>
    /// This descriptor is never rewrapped; changes to the unit reach it through Unit.Updated
    /// instead.
    /// </summary>
    public override void Update(object wrappedObject) => throw new NotSupportedException();

    /// <summary>
    /// Unit updates are handled on the main thread. Passing false refreshes this descriptor and its
    /// children but leaves the unit's own properties alone.
    /// </summary>
    private IDisposable subscribeUnitUpdated() => this.Unit.Updated.ObserveOnMain<Unit>().Subscribe<Unit>(_ => this.resetProperties(false));

    public IObservableCache<ICameraToArchiveBindingTypeDescriptor, string> CameraBindings
    {
      get
      {
        // The returned task is not awaited. The cache comes back at once and fills as the
        // background population adds bindings.
        this.ensureBindingsLoaded();
        return this._cameraBindingTypeDescriptors;
      }
    }

    public IObservableCache<IArchiveReplicaTypeDescriptor, string> ReplicaSources
    {
      get
      {
        this.ensureReplicasLoaded();
        return this._archiveReplicaTypeDescriptors;
      }
    }

    /// <summary>
    /// Every caller awaits the same lazy task, so the population runs only once.
    /// </summary>
    private async Task ensureBindingsLoaded() => await this._populateBindingsTask;

    private async Task ensureReplicasLoaded() => await this._populateReplicasTask;

    public IObservableValue<IList<Pair<string, object>>> RecordModeValues => this._recordModeValues;

    public IObservableValue<IList<Pair<string, object>>> ReplicationModeValues => this._replicationModeValues;

    public IList<Pair<string, double>> FpsValues
    {
      get
      {
        EnumerationConstraints constraints;
        // If the configuration service has no SpecificFps enumeration, the list holds one entry:
        // the localized "false" label with 0. Otherwise each value is rounded to 6 decimals, so
        // 12.50000001 becomes 12.5.
        return !this.Root.ConfigurationService.TryGetExternEnumerations(UnitType.ArchiveContext, PropertyName.SpecificFps, out constraints) ? new Pair<string, double>[1]{ new Pair<string, double>(StringResources.LocalizableBooleanTypeConverter_False, 0.0) } : (IList<Pair<string, double>>) ((IEnumerable<EnumerationConstraintsItem>) constraints.Items).Select<EnumerationConstraintsItem, Pair<string, double>>((Func<EnumerationConstraintsItem, Pair<string, double>>) (item => new Pair<string, double>(item.Name, Math.Round(item.ValueDouble, 6)))).ToArray<Pair<string, double>>();
      }
    }

    public IList<Pair<string, bool>> DetectorStoryboardsValues { get; }

    public bool ReplicasCollapsed { get; set; } = true;

    public bool IsFailoverMode => this.Unit.IsFailoverMode;

    public override string DisplayIdWithName => this.Unit.DisplayIdWithName;

    public override DisplayId DisplayId
    {
      get => this.Unit.DisplayId;
      set => this.Unit.DisplayId = value;
    }

    public override string DisplayName
    {
      get => this.Unit.DisplayName;
      set => this.Unit.DisplayName = value;
    }

    public string Uid => this.Unit.Uid;

    public string AccessPoint => this.Unit.AccessPoint;

    public string Domain => this.Unit.Domain;

    /// <summary>
    /// Setting the same value again does nothing. A new value is written to the unit's
    /// EraseVolumeData and to the volume units already marked for removal: block volumes get
    /// RemoveVolumeFile, object volumes get EraseVolumeData.
    /// </summary>
    public bool RemoveVolumeFiles
    {
      get => this._removeVolumeFiles;
      set
      {
        if (this._removeVolumeFiles == value)
          return;
        this._removeVolumeFiles = value;
        this.Unit.EraseVolumeData = value;
        this.Unit.GetUnitsOfType(UnitType.ArchiveVolume).Where<IUnitTypeDescriptor>(u => u.IsRemoving).OfType<IArchiveBlockVolumeUnitTypeDescriptor>().ForEach<IArchiveBlockVolumeUnitTypeDescriptor>(u => u.RemoveVolumeFile = value);
        this.Unit.GetUnitsOfType(UnitType.ArchiveVolume).Where<IUnitTypeDescriptor>(u => u.IsRemoving).OfType<IArchiveObjectVolumeUnitTypeDescriptor>().ForEach<IArchiveObjectVolumeUnitTypeDescriptor>(u => u.EraseVolumeData = value);
      }
    }

    /// <summary>
    /// The removal flag is pushed down to the unit, every binding, every replica and every volume.
    /// </summary>
    public override bool IsRemoving
    {
      get => this.Unit.IsRemoving;
      set
      {
        this.Unit.IsRemoving = value;
        this._cameraBindingTypeDescriptors.Items.ForEach<ICameraToArchiveBindingTypeDescriptor>(item => item.IsRemoving = value);
        this._archiveReplicaTypeDescriptors.Items.ForEach<IArchiveReplicaTypeDescriptor>(item => item.IsRemoving = value);
        // Every volume follows the archive's removal flag, so clearing IsRemoving also unmarks the
        // volumes.
        this.VolumeCollection.ForEach<IArchiveVolume>(volume => volume.IsRemoving = value);
        // The file-deletion flags are set only when marking for removal while RemoveVolumeFiles is
        // on. Then every ArchiveVolume unit gets them, not only those already removing.
        if (!value || !this._removeVolumeFiles)
          return;
        this.Unit.GetUnitsOfType(UnitType.ArchiveVolume).OfType<IArchiveBlockVolumeUnitTypeDescriptor>().ForEach<IArchiveBlockVolumeUnitTypeDescriptor>(u => u.RemoveVolumeFile = true);
        this.Unit.GetUnitsOfType(UnitType.ArchiveVolume).OfType<IArchiveObjectVolumeUnitTypeDescriptor>().ForEach<IArchiveObjectVolumeUnitTypeDescriptor>(u => u.EraseVolumeData = true);
      }
    }

    /// <summary>
    /// Subscribing starts the poller; calling this again replaces the running poller.
    /// </summary>
    public void StartUpdateVolumeStates() => this._volumeStatesUpdated.Disposable = this._volumeStatesUpdater.Subscribe<Unit>();

    /// <summary>
    /// Setting null disposes the poller and cancels any state load in progress.
    /// </summary>
    public void StopUpdateVolumeStates() => this._volumeStatesUpdated.Disposable = null;

    /// <summary>
    /// For an archive that is not being removed, volumes, camera bindings and replicas are saved
    /// concurrently, and the unit itself is saved afterwards.
    /// </summary>
    public async Task Save(CancellationToken token = default (CancellationToken))
    {
      if (!this.IsRemoving)
        await Task.WhenAll(((IEnumerable<Task>) new Task[2]{ this.saveVolumes(token), this.saveCameraBindings(token) }).Concat<Task>(this.saveReplicas(token))).ConfigureAwait(false);
      // When the archive is removed together with its files, each volume unit is saved first so
      // its delete flag is stored before the archive unit.
      if (this.IsRemoving && this._removeVolumeFiles)
        this.Unit.GetUnitsOfType(UnitType.ArchiveVolume).ForEach<IUnitTypeDescriptor>(u => u.Save());
      this.Unit.Save();
      // Resetting through the property also writes false back to the unit's EraseVolumeData.
      this.RemoveVolumeFiles = false;
    }

    private async Task saveVolumes(CancellationToken token)
    {
      // Blocks both the poller and UpdateVolumesAsync while volumes are being written; the finally
      // block lifts the block even when a step throws.
      this.SuspendVolumesUpdate = true;
      try
      {
        // Units are created for every unused domestic volume, and for cloud volumes that are new
        // and not marked for removal; these are created in parallel before the per-volume saves.
        await Task.WhenAll(this.VolumeCollection.Where<IArchiveVolume>(v => v is IUnusedArchiveDomesticVolume || v is IArchiveCloudVolume && v.IsCreating && !v.IsRemoving).Select<IArchiveVolume, Task>(volume => this.AddArchiveVolumeUnitAsync(volume, this.Unit, token)));
        List<IArchiveVolume> volumesToFormat = new List<IArchiveVolume>();
        List<IArchiveVolume> volumesToResize = new List<IArchiveVolume>();
        foreach (IArchiveVolume volume in this.VolumeCollection)
        {
          // Each volume has its own try, so a failing volume is logged and the remaining volumes
          // are still saved.
          try
          {
            // An existing object-storage volume is queued for resize only when its VolumeSize
            // property itself was modified.
            if (volume.FileSystemType == EArchiveFileSystemType.Object && volume.IsModified() && !volume.IsCreating)
            {
              Optional<PropertyDescriptorWrapper> sizeProperty = volume[(string) PropertyName.VolumeSize];
              PropertyDescriptorWrapper property = sizeProperty.ValueOrDefault();
              if (property != null && property.IsModified())
                volumesToResize.Add(volume);
            }
            // A used domestic volume is always saved. A cloud volume is saved only when modified
            // and not new. Either is queued for formatting if it reports ShouldBeFormatted.
            switch (volume)
            {
              case IUsedArchiveDomesticVolume domesticVolume:
                domesticVolume.Save();
                if (domesticVolume.ShouldBeFormatted)
                  volumesToFormat.Add(domesticVolume);
                break;
              case IArchiveCloudVolume cloudVolume:
                if (cloudVolume.IsModified() && !cloudVolume.IsCreating)
                {
                  cloudVolume.Save();
                  if (cloudVolume.ShouldBeFormatted)
                    volumesToFormat.Add(cloudVolume);
                }
                break;
            }
          }
          catch (Exception ex)
          {
            this.Log.Error(ex, "Save volume " + volume.Name);
          }
        }
        // Resizing runs before formatting. A failed resize throws, so the formatting step is
        // skipped.
        if (volumesToResize.Any<IArchiveVolume>())
          await this.resizeVolumesAsync(volumesToResize, token);
        if (volumesToFormat.Any<IArchiveVolume>())
          await this.formatVolumesAsync(volumesToFormat, token);
      }
      finally
      {
        this.SuspendVolumesUpdate = false;
      }
    }

    /// <summary>
    /// Sends one FormatVolumes gRPC request covering all given volumes, identified by VolumeId, to
    /// this archive's access point.
    /// </summary>
    private Task formatVolumesAsync(IEnumerable<IArchiveVolume> volumes, CancellationToken token) => this.Root.Grpc.ExecuteAsync<ArchiveService.ArchiveServiceClient, FormatVolumesResponse>((Func<ArchiveService.ArchiveServiceClient, AsyncUnaryCall<FormatVolumesResponse>>) (client =>
    {
      ArchiveService.ArchiveServiceClient serviceClient = client;
      FormatVolumesRequest request = new FormatVolumesRequest();
      request.AccessPoint = this.AccessPoint;
      request.Volumes.Add(volumes.Select<IArchiveVolume, FormatVolumesRequest.Types.Volume>((Func<IArchiveVolume, FormatVolumesRequest.Types.Volume>) (v => new FormatVolumesRequest.Types.Volume()
      {
        Id = v.VolumeId
      })));
      CancellationToken cancellationToken = token;
      return serviceClient.FormatVolumesAsync(request, null, new DateTime?(), cancellationToken);
    }));

    /// <summary>
    /// Starts all resizes together; the returned task faults if any single resize throws.
    /// </summary>
    private async Task resizeVolumesAsync(IEnumerable<IArchiveVolume> volumes, CancellationToken token) => await Task.WhenAll(volumes.Select<IArchiveVolume, Task>(v => this.resizeObjectStorageAsync(v, token)));

    /// <summary>
    /// Returns quietly if cancellation is requested before or after the service call. On any status
    /// other than Done it logs, sets a localized error on the VolumeSize property (keeping the
    /// entered value) and throws. On Done it copies CapacityBytes onto the volume's unit.
    /// </summary>
    private async Task resizeObjectStorageAsync(IArchiveVolume volume, CancellationToken token)
    {
      if (token.IsCancellationRequested)
        return;
      ResizeResponse.Types.EStatusCode statusCode = await this.Root.ArchiveService.ResizeObjectStorageAsync(this.Unit.AccessPoint, volume.VolumeId, volume.CapacityBytes, token).ConfigureAwait(false);
      if (token.IsCancellationRequested)
        return;
      if (statusCode != ResizeResponse.Types.EStatusCode.Done)
      {
        this.Log.Error(string.Format("Volume resize operation failed with status code {0} (volume_id: {1})", statusCode, volume.VolumeId));
        string error;
        switch (statusCode)
        {
          case ResizeResponse.Types.EStatusCode.OperationInProgress:
            error = StringResources.ArchiveVolume_ResizeStatus_OperationInProgress;
            break;
          case ResizeResponse.Types.EStatusCode.NoSpace:
            error = StringResources.ArchiveVolume_ResizeStatus_NoSpace;
            break;
          case ResizeResponse.Types.EStatusCode.NotSupported:
            error = StringResources.ArchiveVolume_ResizeStatus_NotSupported;
            break;
          case ResizeResponse.Types.EStatusCode.TryLater:
            error = StringResources.ArchiveVolume_ResizeStatus_TryLater;
            break;
          default:
            // Status codes not listed here give an empty error text.
            error = string.Empty;
            break;
        }
        Optional<PropertyDescriptorWrapper> sizeProperty = volume[(string) PropertyName.VolumeSize];
        sizeProperty.IfHasValue<PropertyDescriptorWrapper>(property => property.SetError(error, property.Value));
        throw new Exception(error);
      }
      // Only used domestic and cloud volumes expose a unit; for any other volume kind the new
      // capacity is not copied.
      IArchiveVolumeUnitTypeDescriptor volumeUnit = volume is IUsedArchiveDomesticVolume domesticVolume ? domesticVolume.Unit : (volume is IArchiveCloudVolume cloudVolume ? cloudVolume.Unit : (IArchiveVolumeUnitTypeDescriptor) null);
      if (volumeUnit != null)
        volumeUnit.CapacityBytes = volume.CapacityBytes;
    }

    /// <summary>
    /// Each modified binding is saved in turn, and its request streams are subscribed before
    /// SaveAsync so that requests raised during the save are collected. The subscriptions are
    /// disposed after the loop. Unit additions are then sent as one batch, and the write-archive
    /// time-zone rules as one combined call.
    /// </summary>
    private async Task saveCameraBindings(CancellationToken token)
    {
      ConcurrentDictionary<IUnitTypeDescriptor, IList<ConfigUnit>> units = new ConcurrentDictionary<IUnitTypeDescriptor, IList<ConfigUnit>>();
      List<SetWriteArchiveAutomaticRuleEventArgs> writeArchiveRules = new List<SetWriteArchiveAutomaticRuleEventArgs>();
      using (CompositeDisposable cleanup = new CompositeDisposable())
      {
        IEnumerable<ICameraToArchiveBindingTypeDescriptor> bindings = this.CameraBindings.Items.Where<ICameraToArchiveBindingTypeDescriptor>(binding => binding.IsModified());
        foreach (ICameraToArchiveBindingTypeDescriptor binding in bindings)
        {
          // Assigning through the indexer means a later request for the same streaming unit
          // replaces the earlier one; each streaming unit ends up with one config unit.
          cleanup.Add(binding.BindCameraToArchiveRequired.Subscribe<(ConfigUnit, IVideoStreamingUnitTypeDescriptor)>(tuple => units[tuple.Item2] = new ConfigUnit[1]
          {
            tuple.Item1
          }));
          cleanup.Add(binding.SetWriteArchiveAutomaticRuleRequired.Subscribe<SetWriteArchiveAutomaticRuleEventArgs>(args => writeArchiveRules.Add(args)));
          await binding.SaveAsync().ConfigureAwait(false);
        }
      }
      if (units.Any<KeyValuePair<IUnitTypeDescriptor, IList<ConfigUnit>>>())
        await this.Root.ConfigurationService.AddUnitsAsync(units, token).ConfigureAwait(false);
      if (writeArchiveRules.Any<SetWriteArchiveAutomaticRuleEventArgs>())
      {
        // Selected and removed entries from all collected rule requests are flattened into a
        // single request.
        IEnumerable<(IVideoSourceUnitTypeDescriptor, string)> enabled = writeArchiveRules.SelectMany<SetWriteArchiveAutomaticRuleEventArgs, (IVideoSourceUnitTypeDescriptor, string)>(args => args.Selected);
        IEnumerable<string> removed = writeArchiveRules.SelectMany<SetWriteArchiveAutomaticRuleEventArgs, string>(args => args.Removed);
        await this.Root.DomainService.SetWriteArchiveTimeZoneAutomaticRuleAsync(enabled, removed, this.Unit.AccessPoint).ConfigureAwait(false);
      }
    }

    /// <summary>
    /// Works like saveCameraBindings, except that all replica units are appended and then added in
    /// one call under this archive unit.
    /// </summary>
    private async Task saveReplicas(CancellationToken token)
    {
      List<ConfigUnit> units = new List<ConfigUnit>();
      List<SetWriteArchiveAutomaticRuleEventArgs> writeArchiveRules = new List<SetWriteArchiveAutomaticRuleEventArgs>();
      using (CompositeDisposable cleanup = new CompositeDisposable())
      {
        IEnumerable<IArchiveReplicaTypeDescriptor> bindings = this.ReplicaSources.Items.Where<IArchiveReplicaTypeDescriptor>(binding => binding.IsModified());
        foreach (IArchiveReplicaTypeDescriptor binding in bindings)
        {
          cleanup.Add(binding.BindReplicasToArchiveRequired.Subscribe<IList<ConfigUnit>>(replicas => units.AddRange(replicas)));
          cleanup.Add(binding.SetWriteArchiveAutomaticRuleRequired.Subscribe<SetWriteArchiveAutomaticRuleEventArgs>(args => writeArchiveRules.Add(args)));
          await binding.SaveAsync().ConfigureAwait(false);
        }
      }
      if (units.Any<ConfigUnit>())
        await this.Root.ConfigurationService.AddUnitsAsync(units, this.Unit, true, false, token).ConfigureAwait(false);
      if (!writeArchiveRules.Any<SetWriteArchiveAutomaticRuleEventArgs>())
        return;
      IEnumerable<(IVideoSourceUnitTypeDescriptor, string)> enabled = writeArchiveRules.SelectMany<SetWriteArchiveAutomaticRuleEventArgs, (IVideoSourceUnitTypeDescriptor, string)>(args => args.Selected);
      IEnumerable<string> removed = writeArchiveRules.SelectMany<SetWriteArchiveAutomaticRuleEventArgs, string>(args => args.Removed);
      await this.Root.DomainService.SetWriteArchiveTimeZoneAutomaticRuleAsync(enabled, removed, this.Unit.AccessPoint).ConfigureAwait(false);
    }

    public override IBaseObjectEditor GetEditor(
      IWinFormsControlsFactory winFormsControlsFactory)
    {
      return winFormsControlsFactory.CreateArchiveEditor();
    }

    public override void ResetProperties() => this.resetProperties(true);

    /// <summary>
    /// Returns at once while an update section is open. Inside its own section it drops volumes
    /// that are still being created, resets the bindings, replicas and remaining volumes,
    /// optionally resets the unit, and finally resets the base.
    /// </summary>
    private void resetProperties(bool resetUnit)
    {
      if (this.IsUpdating)
        return;
      using (this.CreateUpdateSection())
      {
        this.VolumesList.RemoveMany<IArchiveVolume>(this.VolumeCollection.Where<IArchiveVolume>(v => v.IsCreating));
        this._cameraBindingTypeDescriptors.Items.ForEach<ICameraToArchiveBindingTypeDescriptor>(b => b.ResetProperties());
        this._archiveReplicaTypeDescriptors.Items.ForEach<IArchiveReplicaTypeDescriptor>(b => b.ResetProperties());
        this.VolumeCollection.ForEach<IArchiveVolume>(v => v.ResetProperties());
        if (resetUnit)
          this.Unit.ResetProperties();
        base.ResetProperties();
      }
    }

    private void initRecordPeriodValues()
    {
      // The two fixed modes always come first. Each time-zone change rebuilds the list as these
      // two entries followed by one (name, id) entry per zone, so two zones give four entries.
      Pair<string, object>[] recordModes = new Pair<string, object>[2]
      {
        new Pair<string, object>(StringResources.ArchiveConfigurationDialog_ContinuousRecordEnum_No, CameraRecordMode.None),
        new Pair<string, object>(StringResources.ArchiveConfigurationDialog_ContinuousRecordEnum_Permanently, CameraRecordMode.Permanently)
      };
      Pair<string, object>[] initialItems = recordModes;
      // Until the time-zone cache emits, the list holds only the two fixed modes.
      this._recordModeValues = new ObservableValue<IList<Pair<string, object>>>(initialItems);
      this._timezones.Connect((Func<TimeZone, bool>) null, true).QueryWhenChanged<TimeZone, string, List<Pair<string, object>>>((Func<IQuery<TimeZone, string>, List<Pair<string, object>>>) (query => ((IEnumerable<Pair<string, object>>) recordModes).Concat<Pair<string, object>>(query.Items.Select<TimeZone, Pair<string, object>>((Func<TimeZone, Pair<string, object>>) (zone => new Pair<string, object>(zone.Name, zone.Id)))).ToList<Pair<string, object>>())).Subscribe(this._recordModeValues);
    }

    private void initReplicationPeriodValues()
    {
      // Same construction as the record modes: two fixed replication modes come first, followed by
      // one (name, id) entry per time zone.
      Pair<string, object>[] replicationModes = new Pair<string, object>[2]
      {
        new Pair<string, object>(StringResources.ArchiveConfigurationDialog_ReplicationModeEnum_Always, ArchiveReplicationMode.Always),
        new Pair<string, object>(StringResources.ArchiveConfigurationDialog_ReplicationModeEnum_OnDemand, ArchiveReplicationMode.OnDemand)
      };
      Pair<string, object>[] initialItems = replicationModes;
      this._replicationModeValues = new ObservableValue<IList<Pair<string, object>>>(initialItems);
      this._timezones.Connect((Func<TimeZone, bool>) null, true).QueryWhenChanged<TimeZone, string, List<Pair<string, object>>>((Func<IQuery<TimeZone, string>, List<Pair<string, object>>>) (query => ((IEnumerable<Pair<string, object>>) replicationModes).Concat<Pair<string, object>>(query.Items.Select<TimeZone, Pair<string, object>>((Func<TimeZone, Pair<string, object>>) (zone => new Pair<string, object>(zone.Name, zone.Id)))).ToList<Pair<string, object>>())).Subscribe(this._replicationModeValues);
    }

    /// <summary>
    /// Runs on the thread pool. Only Add and Remove changes pass, so a camera update keeps its
    /// existing binding descriptor. Each new descriptor forwards its property changes and editing
    /// status to this object. DisposeMany disposes descriptors as their cameras are removed, and
    /// the pipeline lives in Cleanup.
    /// </summary>
    private Task populateCameraBindingsCacheAsync() => Task.Run((Action) (() => this.Cleanup.Add(this._cameras.WhereReasonsAre<IVideoSourceUnitTypeDescriptor, string>(ChangeReason.Add, ChangeReason.Remove).Transform<ICameraToArchiveBindingTypeDescriptor, IVideoSourceUnitTypeDescriptor, string>((Func<IVideoSourceUnitTypeDescriptor, ICameraToArchiveBindingTypeDescriptor>) (camera => new CameraToArchiveBindingTypeDescriptor(camera, this)), (IObservable<Func<IVideoSourceUnitTypeDescriptor, bool>>) null).SubscribeMany<ICameraToArchiveBindingTypeDescriptor, string>((Func<ICameraToArchiveBindingTypeDescriptor, IDisposable>) (binding =>
    {
      IDisposable propertyChanged = Observable.FromEventPattern<ObjectPropertyChangedEventArgs>(h => binding.ObjectPropertyChanged += h, h => binding.ObjectPropertyChanged -= h).Subscribe(e => this.OnChildObjectPropertyChanged(binding, e.EventArgs));
      this.SubscribeToEditingStatusChangedOf(binding);
      return new CompositeDisposable(new IDisposable[2]
      {
        propertyChanged,
        Disposable.Create(() => this.UnsubscribeFromEditingStatusChangedOf(binding))
      });
    })).DisposeMany<ICameraToArchiveBindingTypeDescriptor, string>().PopulateInto<ICameraToArchiveBindingTypeDescriptor, string>((ISourceCache<ICameraToArchiveBindingTypeDescriptor, string>) this._cameraBindingTypeDescriptors))));

    /// <summary>
    /// With replication unlicensed this returns a completed task and the replica cache stays empty.
    /// Otherwise each replication source gets an ArchiveReplicaTypeDescriptor wired the same way as
    /// the camera bindings.
    /// </summary>
    private Task populateReplicasCacheAsync()
    {
      return this.IsArchiveReplicationAvailable ? Task.Run((Action) (() => this.Cleanup.Add(this._archiveReplicaSources.Transform<IArchiveReplicaTypeDescriptor, IReplicationSource, string>((Func<IReplicationSource, IArchiveReplicaTypeDescriptor>) (storage => new ArchiveReplicaTypeDescriptor(this, storage)), (IObservable<Func<IReplicationSource, bool>>) null).SubscribeMany<IArchiveReplicaTypeDescriptor, string>((Func<IArchiveReplicaTypeDescriptor, IDisposable>) (replica =>
      {
        IDisposable propertyChanged = Observable.FromEventPattern<ObjectPropertyChangedEventArgs>(h => replica.ObjectPropertyChanged += h, h => replica.ObjectPropertyChanged -= h).Subscribe(e => this.OnChildObjectPropertyChanged(replica, e.EventArgs));
        this.SubscribeToEditingStatusChangedOf(replica);
        return new CompositeDisposable(new IDisposable[2]
        {
          propertyChanged,
          Disposable.Create(() => this.UnsubscribeFromEditingStatusChangedOf(replica))
        });
      })).DisposeMany<IArchiveReplicaTypeDescriptor, string>().PopulateInto<IArchiveReplicaTypeDescriptor, string>((ISourceCache<IArchiveReplicaTypeDescriptor, string>) this._archiveReplicaTypeDescriptors)))) : Task.CompletedTask;
    }

    public override void AcquireProperties()
    {
      base.AcquireProperties();
      this.Unit.AcquireProperties();
    }

    /// <summary>
    /// Copies the unit's properties into the cache in one edit. StorageType is replaced by a
    /// storage-type property that is told whether the unit already has volumes. The schema property
    /// is added, and initialization is announced only after the edit is applied.
    /// </summary>
    protected override void CreateProperties(
      SourceCache<PropertyDescriptorWrapper, PropertyName> cache)
    {
      cache.Edit((Action<ISourceUpdater<PropertyDescriptorWrapper, PropertyName>>) (updater =>
      {
        this.Unit.Properties.ForEach<PropertyDescriptorWrapper>((Action<PropertyDescriptorWrapper>) (p =>
        {
          if ((PropertyName) p.Name == PropertyName.StorageType)
            this.AddStorageTypeProperty(updater, p.Name, p.DisplayName, this.Unit.HasUnitsOfType(UnitType.ArchiveVolume));
          else
            updater.AddOrUpdate(p);
        }));
        this.AddSchemaProperty(updater);
      }));
      this.RaisePropertiesInitialized();
    }

    /// <summary>
    /// Every change to the volume-unit cache also fires VolumesUpdateTrigger, in addition to the
    /// triggers the base sets up.
    /// </summary>
    protected override void SetupVolumesUpdateTrigger(CompositeDisposable cleanup)
    {
      base.SetupVolumesUpdateTrigger(cleanup);
      cleanup.Add(this._volumeUnits.Connect((Func<IArchiveVolumeUnitTypeDescriptor, bool>) null, true).Select<IChangeSet<IArchiveVolumeUnitTypeDescriptor, string>, Unit>((Func<IChangeSet<IArchiveVolumeUnitTypeDescriptor, string>, Unit>) (_ => default (Unit))).Subscribe(this.VolumesUpdateTrigger));
    }

    /// <summary>
    /// An archive marked for removal always reports Changed. Otherwise the base status, then each
    /// replica's status, then each binding's status are OR-ed together, returning as soon as the
    /// result equals Invalid.
    /// </summary>
    protected override EditingStatus HasChanges()
    {
      if (this.IsRemoving)
        return EditingStatus.Changed;
      EditingStatus editingStatus = base.HasChanges();
      // A changed archive left with no volume that is not being removed is Invalid; for example,
      // an archive whose only volume is marked for removal.
      if (editingStatus == EditingStatus.Invalid || editingStatus == EditingStatus.Changed && !this.VolumeCollection.Any<IArchiveVolume>(v => !v.IsRemoving))
        return EditingStatus.Invalid;
      // Reading ReplicaSources and CameraBindings here also starts their lazy population.
      foreach (IArchiveReplicaTypeDescriptor replicaSource in (IEnumerable<IArchiveReplicaTypeDescriptor>) this.ReplicaSources.Items)
      {
        editingStatus |= replicaSource.EditingStatus;
        if (editingStatus == EditingStatus.Invalid)
          return editingStatus;
      }
      foreach (ICameraToArchiveBindingTypeDescriptor binding in (IEnumerable<ICameraToArchiveBindingTypeDescriptor>) this.CameraBindings.Items)
      {
        editingStatus |= binding.EditingStatus;
        if (editingStatus == EditingStatus.Invalid)
          return editingStatus;
      }
      return editingStatus;
    }

    /// <summary>
    /// Does nothing while volumes are being saved. A cancelled RPC returns without calling the base
    /// update. Any other failure is logged, and the base update still runs.
    /// </summary>
    protected override async Task UpdateVolumesAsync(CancellationToken token)
    {
      if (!this.SuspendVolumesUpdate)
      {
        try
        {
          await this.updateVolumeListAsync(token);
          this.UpdateEditingStatus();
        }
        catch (Exception ex)
        {
          if (ex is RpcException rpcException && rpcException.StatusCode == StatusCode.Cancelled)
            return;
          this.Log.Error(ex, "Update volumes failure.");
        }
        await base.UpdateVolumesAsync(token).ConfigureAwait(false);
      }
    }

    /// <summary>
    /// Rebuilds the volume list from the volume units, matching them on VolumeId without regard to
    /// case.
    /// </summary>
    private async Task updateVolumeListAsync(CancellationToken token)
    {
      StringComparer volumeIdComparer = StringComparer.OrdinalIgnoreCase;
      ConcurrentDictionary<string, IArchiveVolumeUnitTypeDescriptor> volumeUnits = new ConcurrentDictionary<string, IArchiveVolumeUnitTypeDescriptor>(this._volumeUnits.Items.ToDictionary<IArchiveVolumeUnitTypeDescriptor, string>(item => item.VolumeId), volumeIdComparer);
      // All units refresh their properties first, then their volume files, each step running in
      // parallel.
      await Task.WhenAll(volumeUnits.Values.Select<IArchiveVolumeUnitTypeDescriptor, Task>(unit => unit.AcquirePropertiesAsync()));
      await Task.WhenAll(volumeUnits.Values.Select<IArchiveVolumeUnitTypeDescriptor, Task>(unit => unit.UpdateVolumeFileAsync()));
      // Volumes that are not being created and have no matching unit any more are removed from the
      // list.
      IArchiveVolume[] array = this.VolumeCollection.Where<IArchiveVolume>(volume => !volume.IsCreating && !volumeUnits.ContainsKey(volume.VolumeId)).ToArray<IArchiveVolume>();
      if (array.Length != 0)
        this.VolumesList.RemoveMany<IArchiveVolume>((IEnumerable<IArchiveVolume>) array);
      Dictionary<string, IArchiveVolume> currentUsedVolumes = this.VolumeCollection.Where<IArchiveVolume>(volume => !volume.IsCreating).ToDictionary<IArchiveVolume, string>(v => v.VolumeId, volumeIdComparer);
      List<IArchiveVolume> added = new List<IArchiveVolume>();
      foreach (KeyValuePair<string, IArchiveVolumeUnitTypeDescriptor> keyValuePair in volumeUnits)
      {
        string id = keyValuePair.Key;
        IArchiveVolumeUnitTypeDescriptor unit = keyValuePair.Value;
        FileInfo file = unit.File;
        if (file != null)
        {
          if (currentUsedVolumes.TryGetValue(id, out IArchiveVolume existingVolume))
          {
            if (existingVolume is IUsedArchiveDomesticVolume domesticVolume)
              domesticVolume.File = file;
          }
          else
          {
            // Candidate roots are sorted by path, descending, and the first one containing the
            // file is taken. For a file under C:\a\b\x, with roots C:\a and C:\a\b, the nested
            // C:\a\b sorts first and wins.
            FileInfo rootFolderInfo = this.RootFolders.OrderByDescending<FileInfo, string>(root => root.Path).FirstOrDefault<FileInfo>(root => file.Path.IsSubPathOf(root.Path));
            // For an SMB share with no matching root, the share's parent folder is fetched from
            // the remote file system using the file's credentials.
            if (rootFolderInfo == null && file.IsSmbShare && !file.ParentPath.IsNullOrEmpty())
              rootFolderInfo = await this.FileSystem.GetFileSafeAsync(file.ParentPath, file.UserName, file.Password, token);
            added.Add(new UsedArchiveDomesticVolumeDescriptor(this, unit, rootFolderInfo, this.Unit.IsFailoverMode, file));
          }
        }
        else if (unit is IArchiveObjectVolumeUnitTypeDescriptor objectVolumeUnit && !currentUsedVolumes.ContainsKey(id))
          added.Add(new ArchiveCloudVolumeDescriptor(objectVolumeUnit.Label, this, null, objectVolumeUnit));
      }
      // New volumes are added in a single AddRange, and only when there is at least one.
      if (added.Count <= 0)
        return;
      this.VolumesList.AddRange((IEnumerable<IArchiveVolume>) added);
    }

    protected override void OnVolumeStatesLoaded(
      GetVolumesStateResponse response,
      IReadOnlyCollection<IArchiveVolumeUnitTypeDescriptor> volumes)
    {
      // The unit counts as ready when in failover mode or when at least one volume is ready.
      // Capacity and usage are sums over the volumes, so volumes of 100 and 250 bytes give 350; an
      // empty set gives 0.
      this.Unit.IsFailoverMode = response.IsFailoverMode;
      this.Unit.IsReady = this.IsFailoverMode || volumes.Any<IArchiveVolumeUnitTypeDescriptor>(volume => volume.IsReady);
      this.Unit.CapacityBytes = volumes.Aggregate<IArchiveVolumeUnitTypeDescriptor, ulong>(0UL, (s, v) => s + v.CapacityBytes);
      this.Unit.UsedBytesProtected = volumes.Aggregate<IArchiveVolumeUnitTypeDescriptor, ulong>(0UL, (s, v) => s + v.UsedBytesProtected);
      this.Unit.UsedBytes = volumes.Aggregate<IArchiveVolumeUnitTypeDescriptor, ulong>(0UL, (s, v) => s + v.UsedBytes);
    }

    /// <summary>
    /// Any failure while fetching the factory is logged and VolumeFactory stays unset. Because of
    /// ConfigureAwait(false), the assignment may run on a pool thread.
    /// </summary>
    private async void setVolumeFactory()
    {
      try
      {
        IArchiveVolumeUnitFactory unitFactory = await this.Root.ConfigurationService.GetUnitFactoryAsync<IArchiveVolumeUnitFactory>(UnitType.ArchiveVolume, this.Unit).ConfigureAwait(false);
        this.VolumeFactory = unitFactory;
      }
      catch (Exception ex)
      {
        this.Log.Error(ex, string.Empty);
      }
    }
  }
}
