/*
 * Keeps the editable state of one archive: a reactive list of its volumes, the host root folders
 * that no volume occupies yet, and the storage type and schema that decide which folders qualify.
 * Subscribers to Volumes and FreeRootFolders first await a one-time initialization that wires
 * per-volume event handlers and builds the volume updater pipeline. While Volumes is subscribed, a
 * timer triggers UpdateVolumesAsync, which refreshes space info of domestic volumes. Each finished
 * update and each change to domestic volumes leads to a throttled recomputation of free root
 * folders, whose space info is then fetched in buffered batches. gRPC calls load volume states and
 * resize object volumes when a volume is added to the server configuration.
 */
namespace DRAREREX.System.Configuration.Controllers.Archives.Descriptors
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.ComponentModel;
    using global::System.Drawing;
    using global::System.Linq;
    using global::System.Reactive;
    using Unit = global::System.Reactive.Unit;
    using global::System.Reactive.Disposables;
    using global::System.Reactive.Linq;
    using global::System.Reactive.Subjects;
    using global::System.Threading;
    using global::System.Threading.Tasks;

    using Norvivio.Bl.Archive;
    using Norvivio.Bl.Config;

    using DynamicData;
    using DynamicData.Binding;
    using DynamicData.Kernel;

    using Grpc.Core;

    using DRAREREX.BusinessLayer.Contracts;
    using DRAREREX.BusinessLayer.Contracts.Configuration;
    using DRAREREX.BusinessLayer.Contracts.Connection;
    using DRAREREX.BusinessLayer.Contracts.DeadlineService;
    using DRAREREX.BusinessLayer.Contracts.Services;
    using DRAREREX.Framework.BaseUtils.Extensions;
    using DRAREREX.Framework.BaseUtils.Logging;
    using DRAREREX.Framework.UI.Contracts.Factories;
    using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
    using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;
    using DRAREREX.Framework.UI.LocalizableResources;
    using DRAREREX.Framework.UI.Utility;
    using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
    using DRAREREX.Framework.Utility;
    using DRAREREX.Framework.Utility.DependencyInjector;
    using DRAREREX.System.Configuration.Controllers.Archives.ConfigurableObjects;

    public abstract partial class BaseArchiveDescriptor
        : BaseObjectDescriptor, IBaseArchiveTypeDescriptor
    {
        /// <summary>
        /// Period of the timer in SetupVolumesUpdateTrigger, used both as the first delay and as
        /// the interval between ticks on VolumesUpdateTrigger.
        /// </summary>
        private const int VOLUME_SPACE_INFO_UPDATE_INTERVAL_MS = 1000;
        /// <summary>
        /// Upper bound on ResizeAsync calls in resizeVolumeAsync; the loop runs at most 10 times
        /// and ends earlier on any status other than OperationInProgress or on cancellation.
        /// </summary>
        private const int MAX_VOLUME_RESIZE_ATTEMPTS = 10;
        /// <summary>
        /// Wait after each OperationInProgress reply; with 10 attempts that reply can cost up to 10
        /// × 2000 ms = 20 s of waiting in total.
        /// </summary>
        private const int VOLUME_RESIZE_TIMEOUT_MS = 2000;
        /// <summary>
        /// Free root folders keyed by folder path, so two entries with the same path collapse into
        /// one; written only by updateFreeRootFolders and read by FreeRootFolders subscribers.
        /// </summary>
        private readonly SourceCache<IRootFolder, string> _freeRootFoldersCache;
        /// <summary>
        /// Created through the overridable CreateVolumesList on first access to VolumesList, after
        /// construction has finished rather than inside the base constructor.
        /// </summary>
        private readonly Lazy<SourceList<IArchiveVolume>> _volumesCache;
        protected readonly IRootContainer Root;
        /// <summary>
        /// Assigned in initVolumesAsync and null before that, which is why Volumes awaits
        /// _initVolumesTask before subscribing to it.
        /// </summary>
        private IObservable<IChangeSet<IArchiveVolume>> _volumesChanged;
        /// <summary>
        /// While true, UpdateVolumesAsync returns immediately, so timer ticks and root-folder
        /// changes refresh nothing.
        /// </summary>
        protected bool SuspendVolumesUpdate;
        /// <summary>
        /// Runs initVolumesAsync once; every subscriber to Volumes or FreeRootFolders awaits the
        /// same task.
        /// </summary>
        private readonly AsyncLazy _initVolumesTask;
        /// <summary>
        /// Built by createVolumesUpdater during initialization and subscribed once per Volumes
        /// subscription.
        /// </summary>
        private IObservable<Unit> _volumesUpdater;
        /// <summary>
        /// Built on the first read of FreeRootFolders and returned on every later read.
        /// </summary>
        private FreeRootFoldersDataSource _freeRootFolders;
        /// <summary>
        /// Passed to new volume descriptors and used by AddArchiveVolumeUnitAsync to build units;
        /// this class only reads it.
        /// </summary>
        protected IArchiveVolumeUnitFactory VolumeFactory;

        protected BaseArchiveDescriptor(bool isCreating, object wrappedObject, IUnitTypeDescriptor nodeUnit)
            : base(isCreating, wrappedObject)
        {
            // Set before the lookups below, which read its Domain and DisplayId.
            this.NodeUnit = nodeUnit;

            var provider = ServiceLocator.GetInstance<IBusinessLayerProvider>();
            this.Root = provider.RootCollection.GetRoot(nodeUnit.Domain);
            // The host node is looked up by the unit's display id; when no node is found
            // FileSystem stays null, and createVolumesUpdater then skips the root-folder stream.
            var host = this.Root.DomainComponentCollections.Nodes.Lookup(this.NodeUnit.DisplayId);
            this.FileSystem = host.ValueOrDefault()?.RemoteFileSystem;
            // Only wraps the method here; the work starts on the first await.
            this._initVolumesTask = new AsyncLazy(this.initVolumesAsync);
            this._volumesCache = new Lazy<SourceList<IArchiveVolume>>(this.CreateVolumesList);
            this._freeRootFoldersCache = new SourceCache<IRootFolder, string>(folder => folder.Folder.Path);
        }

        protected ILogger Log => DRAREREX.Framework.BaseUtils.Logging.Log.WithContext(this);

        protected SourceList<IArchiveVolume> VolumesList => this._volumesCache.Value;

        public string Domain => this.NodeUnit.Domain;

        /// <summary>
        /// Replaced with each emission of FileSystem.RootFolders in createVolumesUpdater; while it
        /// is the initial empty list, updateFreeRootFolders finds no free folders.
        /// </summary>
        protected IReadOnlyList<FileInfo> RootFolders = new List<FileInfo>();
        /// <summary>
        /// Each value, after a 100 ms throttle in createVolumesUpdater, runs UpdateVolumesAsync;
        /// SetupVolumesUpdateTrigger feeds it from a timer.
        /// </summary>
        protected readonly Subject<Unit> VolumesUpdateTrigger =
            new Subject<Unit>();
        /// <summary>
        /// Emitted after UpdateVolumesAsync succeeds; FreeRootFolders merges it with volume changes
        /// to recompute free folders.
        /// </summary>
        private readonly Subject<Unit> _volumesUpdated = new Subject<Unit>();
        /// <summary>
        /// Folders queued for a space-info refresh; FreeRootFolders drains them in 250 ms batches.
        /// </summary>
        private readonly Subject<IRootFolder> _spaceInfoUpdate = new Subject<IRootFolder>();

        public abstract IBaseObjectEditor GetEditor(IWinFormsControlsFactory winFormsControlsFactory);

        protected IUnitTypeDescriptor NodeUnit { get; }

        public virtual string DisplayIdWithName => this.DisplayName;

        /// <summary>
        /// The base descriptor reports an empty id and ignores assignments.
        /// </summary>
        public virtual DisplayId DisplayId
        {
            get => "";
            set { }
        }

        public virtual string DisplayName
        {
            get => base.GetPropertyValue<string>(PropertyName.DisplayName);
            set => base.SetPropertyValue(PropertyName.DisplayName, value);
        }

        /// <summary>
        /// Starts as Local until a storage type change or a derived class sets another value.
        /// </summary>
        private ArchiveVolumeSchema _schema = ArchiveVolumeSchema.Local;
        public ArchiveVolumeSchema Schema
        {
            get => this._schema;
            // SetAndRaise sends a change notification, which createVolumesUpdater listens for
            // through WhenValueChanged when the schema starts undefined.
            protected set => SetAndRaise(ref _schema, value, nameof(this.Schema));
        }

        public virtual Color ArchiveColor { get; set; }

        public string ArchiveName
        {
            // Trimming an empty string yields an empty string, so the result is just the color's
            // name.
            get => string.Empty.Trim(' ') + this.ArchiveColor.Name;
        }

        public virtual EArchiveFileSystemType FileSystemType { get; protected set; }

        public string StorageType
        {
            // Block storage gives "block"; every other FileSystemType gives "object".
            get => this.getStorageType();
        }

        public event KeyValueDataEventHandler<IBaseObjectDescriptor, ObjectPropertyChangedEventArgs> ChildObjectPropertyChanged;

        public INodeRemoteFileSystem FileSystem { get; protected set; }

        /// <summary>
        /// Returns the list's current items, not a live view of later changes.
        /// </summary>
        public IEnumerable<IArchiveVolume> VolumeCollection => this.VolumesList.Items;

        public IObservable<IChangeSet<IArchiveVolume>> Volumes => Observable.Create<IChangeSet<IArchiveVolume>>(
            async observer =>
                {
                    // Each subscriber awaits the shared initialization, then gets its own change
                    // subscription, its own updater subscription and its own timer; two
                    // subscribers therefore drive two update pipelines.
                    await this._initVolumesTask;

                    var changingSubscription = this._volumesChanged.Subscribe(observer);
                    var volumesUpdater = this._volumesUpdater.Subscribe();

                    // Disposing the subscription disposes all three, stopping both the updater and
                    // the timer added below.
                    var cleanup = new CompositeDisposable(changingSubscription, volumesUpdater);

                    this.SetupVolumesUpdateTrigger(cleanup);

                    return cleanup;
                });

        public IFreeRootFoldersDataSource FreeRootFolders
        {
            get
            {
                // The data source is created once and reused. Each subscription has its own cancellation
                // token, cancelled when that subscription's CompositeDisposable is disposed, which also
                // stops its pending space-info requests.
                if (this._freeRootFolders == null)
                {
                    // The observable is cold: each subscriber builds its own updaters and
                    // cancellation token around the shared cache.
                    var dataObservable = Observable.Create<IChangeSet<IRootFolder, string>>(
                            async observer =>
                                {
                                    // Its token is passed to every space-info batch of this
                                    // subscription; disposing the CompositeDisposable cancels it.
                                    var cancellation = new CancellationDisposable();
                                    await this._initVolumesTask;
                                    // Only domestic volumes count; any change to them emits one
                                    // Unit.
                                    var volumesChanges = this.VolumesList.Connect(v => v is IArchiveDomesticVolume)
                                        .Select(_ => Unit.Default);
                                    // A burst of volume changes and update completions within 500
                                    // ms leads to a single recomputation, run on the main thread.
                                    var orderedFoldersUpdater =
                                        Observable.Merge(volumesChanges, this._volumesUpdated)
                                            .Throttle(TimeSpan.FromMilliseconds(500))
                                            .ObserveOnMain().Subscribe(_ => this.updateFreeRootFolders());
                                    // Requests arriving within 250 ms form one batch, empty
                                    // windows are skipped, and Concat runs batches one after
                                    // another in order.
                                    var spaceInfoUpdater =
                                        this._spaceInfoUpdate.Buffer(TimeSpan.FromMilliseconds(250))
                                            .Where(items => items.Count > 0)
                                            .Select(updates => Observable.FromAsync(
                                                () => this.updateSpaceInfoAsync(
                                                    updates,
                                                    cancellation.Token)))
                                            .Concat().Subscribe();

                                    // The observer gets the cache's current contents first and
                                    // then its changes.
                                    var serverProjection = this._freeRootFoldersCache.Connect().Subscribe(observer);

                                    return new CompositeDisposable(orderedFoldersUpdater, serverProjection, spaceInfoUpdater, cancellation);
                                });
                    this._freeRootFolders = new FreeRootFoldersDataSource(dataObservable);
                }

                return this._freeRootFolders;
            }
        }

        protected virtual void SetupVolumesUpdateTrigger(CompositeDisposable cleanup)
        {
            var interval = TimeSpan.FromMilliseconds(VOLUME_SPACE_INFO_UPDATE_INTERVAL_MS);
            // The first tick comes after one second and then every second until the subscription
            // in cleanup is disposed.
            var subscription = Observable.Timer(interval, interval).Select(_ => Unit.Default)
                .Subscribe(this.VolumesUpdateTrigger);

            cleanup.Add(subscription);
        }

        protected virtual SourceList<IArchiveVolume> CreateVolumesList() =>
            new SourceList<IArchiveVolume>();

        protected async Task LoadVolumeStatesAsync(
            string archive,
            IReadOnlyCollection<IArchiveVolumeUnitTypeDescriptor> volumes,
            CancellationToken token)
        {
            try
            {
                // Volume ids that are null are left out of the request; such volumes also get no
                // state in setVolumeState.
                var statesResponse = await this.Root.Grpc.ExecuteAsync(
                        (ArchiveService.ArchiveServiceClient client) =>
                            client.GetVolumesStateAsync(
                                new GetVolumesStateRequest
                                    {
                                        AccessPoint = archive,
                                        VolumeIds =
                                            {
                                                volumes.Select(volume => volume.VolumeId)
                                                    .Where(id => id != null)
                                            }
                                    },
                                cancellationToken: token))
                    .ConfigureAwait(false);

                var response = statesResponse;
                // Applies each returned state, then calls OnVolumeStatesLoaded with the same
                // response and volumes.
                await CallHelper.AsyncInvoke(
                    () =>
                        {
                            volumes.ForEach(v => this.setVolumeState(v, response.VolumesState));

                            this.OnVolumeStatesLoaded(response, volumes);
                        }).ConfigureAwait(false);
            }
            catch (RpcException e)
            {
                // InvalidArgument is logged as a warning, Cancelled is dropped silently and other
                // errors are logged; no exception leaves this method, so callers such as
                // AddArchiveVolumeUnitAsync continue after a failed load.
                if (e.StatusCode == StatusCode.InvalidArgument)
                {
                    this.Log.Warn($"Can't get volume states for archive {archive}");
                    return;
                }

                if (e.StatusCode != StatusCode.Cancelled)
                {
                    this.Log.Error(e, nameof(this.LoadVolumeStatesAsync));
                }
            }
            catch (Exception e)
            {
                this.Log.Error(e, nameof(this.LoadVolumeStatesAsync));
            }
        }

        /// <summary>
        /// Hook for derived classes; empty in the base.
        /// </summary>
        protected virtual void OnVolumeStatesLoaded(
            GetVolumesStateResponse response,
            IReadOnlyCollection<IArchiveVolumeUnitTypeDescriptor> volumes)
        {
        }

        private void setVolumeState(
            IArchiveVolumeUnitTypeDescriptor volume,
            IDictionary<string, VolumeState> states)
        {
            // A volume without an id, or whose id is missing from the response, keeps its previous
            // state.
            if (!volume.VolumeId.IsNullOrEmpty() && states.TryGetValue(volume.VolumeId, out var state))
            {
                volume.State = state;
            }
        }

        protected virtual async Task UpdateVolumesAsync(CancellationToken token)
        {
            if (this.SuspendVolumesUpdate)
            {
                return;
            }

            try
            {
                // ToList takes a snapshot of the domestic volumes before starting the refreshes,
                // which run in parallel.
                await Task.WhenAll(this.VolumeCollection.OfType<IArchiveDomesticVolume>().ToList()
                        .Select(volume => volume.UpdateVolumeSpaceInfoAsync(token)))
                    .ConfigureAwait(false);

                // Reached only when every refresh succeeded; if any fails, the error is logged
                // without its details and no update notification is sent.
                this.onVolumesUpdated();
            }
            catch (Exception)
            {
                this.Log.Error("Update volumes failure.");
            }
        }

        private async Task updateSpaceInfoAsync(
            IEnumerable<IRootFolder> folders,
            CancellationToken token)
        {
            // A batch already cancelled when it reaches the front of the queue does no work.
            if (token.IsCancellationRequested)
            {
                return;
            }

            // Folders in a batch are queried in parallel and each failure is isolated: missing
            // files and cancelled calls are ignored, others logged, and the folder keeps its
            // previous SpaceInfo.
            await Task.WhenAll(
                    folders.Select(
                        async folder =>
                            {
                                try
                                {
                                    folder.SpaceInfo = await this.GetRootFolderSpaceInfoAsync(
                                            folder.Folder,
                                            token)
                                        .ConfigureAwait(false);
                                }
                                catch (global::System.IO.FileNotFoundException)
                                {
                                }
                                catch (RpcException rex) when (rex.StatusCode == StatusCode.Cancelled)
                                {
                                }
                                catch (Exception ex)
                                {
                                    this.Log.Error(ex,
                                        $"Error SpaceInfo for folder={folder.Folder.Path}");
                                }
                            }));
        }

        private void updateFreeRootFolders()
        {
            // A domestic volume occupies its RootFolder, or its File when RootFolder is null.
            var volumeFiles = this.VolumeCollection.OfType<IArchiveDomesticVolume>()
                .Select(volume => volume.RootFolder ?? volume.File).ToList();
            // A root folder is free when it is usable and no occupied path lies under it; for
            // example a volume at /data/arc/v1 excludes root /data. ToDictionary needs distinct
            // paths.
            var freeRootFolder = this.RootFolders
                .Where(
                    folder => this.canBeUsedForArchive(folder)
                        && !volumeFiles.Any(
                            volumeFile => volumeFile.Path
                                .IsSubPathOf(folder.Path)))
                .ToDictionary(r => r.Path);
            // Cached entries whose path is no longer free are removed first; then free folders not
            // yet among the cached entries' folders are added as new RootFolder items, so existing
            // entries keep their SpaceInfo.
            this._freeRootFoldersCache.Edit(
                updater =>
                    {
                        var add = updater.Items
                            .Where(item => !freeRootFolder.ContainsKey(item.Folder.Path)).ToList();
                        updater.Remove(add);

                        var rem = freeRootFolder.Values.Except(updater.Items.Select(item => item.Folder))
                            .Select(f => new RootFolder(f)).ToList();
                        updater.AddOrUpdate(rem);
                    });

            // Every cached folder, not only the newly added ones, is queued for a space-info
            // refresh after each recomputation.
            this._freeRootFoldersCache.Items.ForEach(folder => this._spaceInfoUpdate.OnNext(folder));
        }

        /// <summary>
        /// Evaluates as A || (B &amp;&amp; C &amp;&amp; D): any folder that is not a block device
        /// is usable, and a block device only when it is writable, has a non-zero size and the
        /// archive uses Block storage.
        /// </summary>
        private bool canBeUsedForArchive(FileInfo rootFolder) =>
            (rootFolder.Type != EFileType.BlockDevice
                || rootFolder.IsWritable && rootFolder.SizeBytes > 0
                && this.FileSystemType == EArchiveFileSystemType.Block);

        public async Task<SpaceInfo> GetRootFolderSpaceInfoAsync(
            FileInfo rootFolder,
            CancellationToken token)
        {
            // A block device reports its whole size as both free space and capacity, without a
            // remote call.
            if (rootFolder.Type == EFileType.BlockDevice)
            {
                return new SpaceInfo { FreeBytes = rootFolder.SizeBytes, CapacityBytes = rootFolder.SizeBytes };
            }

            // Other folders are queried remotely with the folder's own credentials.
            return await this.FileSystem.GetSpaceInfoAsync(
                    rootFolder.Path,
                    rootFolder.UserName,
                    rootFolder.Password,
                    token);
        }

        /// <summary>
        /// An Invalid base status is returned at once; otherwise the volumes' statuses are
        /// OR-combined, stopping as soon as the combined value equals Invalid.
        /// </summary>
        protected override EditingStatus HasChanges()
        {
            var status = base.HasChanges();
            if (status == EditingStatus.Invalid)
            {
                return EditingStatus.Invalid;
            }

            foreach (var volume in this.VolumeCollection)
            {
                status |= volume.EditingStatus;
                if (status == EditingStatus.Invalid)
                {
                    break;
                }
            }

            return status;
        }

        protected override void OnObjectPropertyChanged(ObjectPropertyChangedEventArgs args)
        {
            // Remaps the schema to match the new storage type: Block turns Samba into Remote and
            // File into Local; Object turns Undefined or Local into File and Remote into Samba.
            // Any other schema is left unchanged.
            if (args.PropertyName == PropertyName.StorageType)
            {
                this.FileSystemType = (EArchiveFileSystemType)args.Value;
                if (this.FileSystemType == EArchiveFileSystemType.Block)
                {
                    if (this.Schema == ArchiveVolumeSchema.Samba)
                    {
                        this.Schema = ArchiveVolumeSchema.Remote;
                    }
                    if (this.Schema == ArchiveVolumeSchema.File)
                    {
                        this.Schema = ArchiveVolumeSchema.Local;
                    }
                }
                else if (this.FileSystemType == EArchiveFileSystemType.Object)
                {
                    if (this.Schema == ArchiveVolumeSchema.Undefined)
                    {
                        this.Schema = ArchiveVolumeSchema.File;
                    }
                    if (this.Schema == ArchiveVolumeSchema.Remote)
                    {
                        this.Schema = ArchiveVolumeSchema.Samba;
                    }
                    if (this.Schema == ArchiveVolumeSchema.Local)
                    {
                        this.Schema = ArchiveVolumeSchema.File;
                    }
                }
                // Free folders are recomputed because canBeUsedForArchive depends on
                // FileSystemType.
                this.onStorageTypeUpdated();
            }

            // Runs after the local handling, so FileSystemType and Schema already hold their new
            // values when the base processes the change.
            base.OnObjectPropertyChanged(args);
        }

        public string AttentionFormattingMessage()
        {
            // Only unused domestic volumes flagged for a formatting warning are included in the
            // message.
            var volumes = this.VolumeCollection.OfType<IUnusedArchiveDomesticVolume>()
                .Where(volume => volume.WarnUserAboutVolumeFormatting).ToList();
            return AttentionMessageBuilder.AttentionFormattingMessage(volumes, this.DisplayName);
        }

        public void CreateNewDomesticVolume(FileInfo rootFolder)
        {
            // The new volume starts with the space info already cached on the chosen folder.
            var volumeDescriptor = new UnusedArchiveDomesticVolumeDescriptor(
                this,
                this.VolumeFactory,
                rootFolder,
                rootFolder.SpaceInfo);

            this.VolumesList.Add(volumeDescriptor);
            // Recomputes the editing status so that HasChanges takes the added volume into
            // account.
            base.UpdateEditingStatus();
        }

        public virtual void CreateNewCloudVolume()
        {
            var newVolumeDescriptor = new ArchiveCloudVolumeDescriptor(
                this.getNewVolumeName(),
                this,
                this.VolumeFactory,
                null);
            this.VolumesList.Add(newVolumeDescriptor);
            base.UpdateEditingStatus();
        }

        /// <summary>
        /// Picks the first unused name: if the base text and the base text followed by " 2" are
        /// both taken, the result is the base text followed by " 3"; numbering starts at 2.
        /// </summary>
        private string getNewVolumeName()
        {
            var name = StringResources.ArchiveEditor_NewVolume;
            var i = 2;
            while (this.VolumesList.Items.Any(item => item.Name == name))
            {
                name = $"{StringResources.ArchiveEditor_NewVolume} {i++}";
            }

            return name;
        }

        protected async Task AddArchiveVolumeUnitAsync(
            IArchiveVolume volume,
            IArchiveUnitTypeDescriptor archiveUnit,
            CancellationToken token)
        {
            // Cloud volumes that need it have their connection tested before any unit is built; an
            // exception from the test ends the method with the volume still in the list.
            if (volume is IArchiveCloudVolume cloudVolume && cloudVolume.TestConnectionRequired)
            {
                await CallHelper.AsyncInvoke(cloudVolume.TestConnectionAsync, token)
                    .ConfigureAwait(false);
            }

            var unit = this.VolumeFactory.Create(volume.FileSystemType, volume.Properties.ToList());
            // No unit means nothing is sent to the server, and the local volume stays in the list.
            if (unit == null)
            {
                throw new InvalidOperationException();
            }

            var volumeDescriptor = await this.Root.ConfigurationService
                .AddUnitAsync(unit, archiveUnit, true, token)
                .ConfigureAwait(false);

            // For object volumes the requested capacity is read from the local volume before
            // loading states, then compared with what the server descriptor reports.
            if (volumeDescriptor is IArchiveObjectVolumeUnitTypeDescriptor objectVolume)
            {
                var capacityBytes = volume.CapacityBytes;
                await this.LoadVolumeStatesAsync(
                        archiveUnit.AccessPoint,
                        new[] { objectVolume },
                        token)
                    .ConfigureAwait(false);
                // Only a differing capacity triggers a resize, with the descriptor updated to the
                // requested value first.
                if (objectVolume.CapacityBytes != capacityBytes)
                {
                    objectVolume.CapacityBytes = capacityBytes;
                    await this.resizeVolumeAsync(
                            archiveUnit.AccessPoint,
                            objectVolume.VolumeId,
                            objectVolume.CapacityBytes,
                            token)
                        .ConfigureAwait(false);
                }
            }
            // The local placeholder is removed only after every earlier step succeeded; any
            // exception leaves it in the list.
            this.VolumesList.Remove(volume);
        }

        private async Task resizeVolumeAsync(
            string archiveAP,
            string volumeId,
            ulong newSize,
            CancellationToken token)
        {
            this.Log.Debug(
                $"Resizing archive volume. Archive: {archiveAP}, volume: {volumeId}, new size:{newSize}");
            var statusCode = ResizeResponse.Types.EStatusCode.OperationInProgress;
            var attempt = 0;
            // The initial OperationInProgress value makes the first call happen; attempt counts up
            // from 1 to 10.
            while (attempt++ < MAX_VOLUME_RESIZE_ATTEMPTS && !token.IsCancellationRequested
                && statusCode == ResizeResponse.Types.EStatusCode.OperationInProgress)
            {
                var resizeResponse = await this.Root.Grpc.ExecuteAsync(
                        (ArchiveService.ArchiveServiceClient client) =>
                            client.ResizeAsync(
                                new ResizeRequest
                                    {
                                        AccessPoint = archiveAP,
                                        VolumeId = volumeId,
                                        NewSize = newSize
                                    },
                                deadline: this.Root.DeadlineService.Deadline(
                                    client,
                                    EServiceOpertions.Edit),
                                cancellationToken: token))
                    .ConfigureAwait(false);
                statusCode = resizeResponse.StatusCode;
                if (statusCode == ResizeResponse.Types.EStatusCode.OperationInProgress)
                {
                    // The attempt number is added to the message only from the second attempt on.
                    this.Log.Debug(
                        $"ResizeAsync return status: {resizeResponse.StatusCode}. Try to resize volume after timeout {VOLUME_RESIZE_TIMEOUT_MS}(ms).{(attempt < 2 ? "" : $" Attempt: {attempt}")}");
                    // A cancelled token makes Task.Delay throw, so cancellation during a wait ends
                    // the method with an exception rather than at the loop check.
                    await Task.Delay(VOLUME_RESIZE_TIMEOUT_MS, token).ConfigureAwait(false);
                }
            }

            // The logged status can still be OperationInProgress when all attempts were used up.
            this.Log.Debug($"Archive volume resize finished with state: {statusCode}");
        }

        protected virtual void OnChildObjectPropertyChanged(
            IBaseObjectDescriptor child,
            ObjectPropertyChangedEventArgs e)
        {
            // Reached from volumePropertyChanged, so subscribers see property changes of each
            // volume together with the volume that sent them.
            CallHelper.Call(this.ChildObjectPropertyChanged, this, child, e);
        }

        protected void
            AddSchemaProperty(ISourceUpdater<PropertyDescriptorWrapper, PropertyName> updater)
        {
            // The storage provider row is shown only when the schema is neither Undefined nor
            // Remote, and it is read-only.
            if (!this.Schema.In(ArchiveVolumeSchema.Undefined, ArchiveVolumeSchema.Remote))
            {
                base.AddObjectProperty(
                    updater,
                    ValuePropertyDescriptor.Create(
                        "Storage provider",
                        this.Schema,
                        new Attribute[]
                            {
                                new DisplayNameAttribute("ArchiveConfiguration_StorageProvider")
                            },
                        true));
            }
        }

        private void onVolumesUpdated()
        {
            this._volumesUpdated.OnNext(Unit.Default);
        }

        private void onStorageTypeUpdated()
        {
            this.updateFreeRootFolders();
        }

        private async Task initVolumesAsync()
        {
            // The setup runs on a pool thread; change notifications are moved to the main thread
            // by ObserveOnMain.
            await Task.Run(
                    () =>
                        {
                            // Each subscription to this observable receives the current volumes
                            // first, then later changes.
                            this._volumesChanged = this.VolumesList.Connect().ObserveOnMain();
                            // SubscribeMany creates the per-volume subscriptions for each added
                            // volume, and DisposeMany disposes them when that volume leaves the
                            // list; the whole pipeline lives as long as Cleanup.
                            this.Cleanup.Add(
                                this._volumesChanged
                                .SubscribeMany(
                                    volume =>
                                        {
                                            var propertiesChanging = Observable.FromEventPattern<ObjectPropertyChangedEventArgs>(h => volume.ObjectPropertyChanged += h, h => volume.ObjectPropertyChanged -= h).Subscribe(e => this.volumePropertyChanged(volume, e.EventArgs));
                                            this.SubscribeToEditingStatusChangedOf(volume);
                                            // Only a true value counts as a removal request.
                                            var removingSubscription = volume.Removing.Where(v => v)
                                                .Subscribe(removing => this.OnVolumeRemoving(volume));
                                            // Undoes the editing-status subscription made above
                                            // when the volume's subscriptions are disposed.
                                            var cleanup = Disposable.Create(
                                                () => this.UnsubscribeFromEditingStatusChangedOf(
                                                    volume));
                                            return new CompositeDisposable(propertiesChanging, removingSubscription, cleanup);
                                        })
                                .DisposeMany().Subscribe());

                            this._volumesUpdater = this.createVolumesUpdater();
                        }).ConfigureAwait(continueOnCapturedContext: false);
        }

        private IObservable<Unit> createVolumesUpdater() => Observable.Create<Unit>(observer =>
            {
                // With an undefined schema the updater waits for the first later value that is
                // defined; otherwise it starts at once with the current schema.
                var volumesSchema = this.Schema.IsUndefined ? this.WhenValueChanged(@this => @this.Schema, notifyOnInitialValue: false)
                    .FirstOrDefaultAsync(schema => !schema.IsUndefined) : Observable.Return(this.Schema);

                // Holds the inner pipeline's subscription so the disposable returned below can
                // stop it.
                IDisposable cleanup = null;
                var subscriber = volumesSchema.Select(
                    schema =>
                        {
                            var updateRootFolders = Observable.Never<Unit>();
                            var sample = default(IObservable<Unit>);
                            // Only a local schema with a known file system follows root-folder
                            // changes; otherwise updateRootFolders never emits and only the
                            // trigger drives updates.
                            if (schema.IsLocal && this.FileSystem != null)
                            {
                                updateRootFolders = this.FileSystem.RootFolders.Select(
                                        rootFolders =>
                                            {
                                                this.RootFolders = rootFolders;
                                                return Unit.Default;
                                            });
                                // The first root-folder emission is passed straight on ahead of
                                // the throttled pipeline, and the updater is subscribed only after
                                // it.
                                sample = updateRootFolders.FirstAsync();
                            }

                            // Root-folder changes and trigger ticks are throttled by 100 ms; each
                            // quiet point runs one UpdateVolumesAsync on the main scheduler,
                            // Concat keeps runs from overlapping, and an error re-subscribes after
                            // a fixed 1000 ms delay whatever the failure count.
                            var updater = updateRootFolders.Merge(this.VolumesUpdateTrigger).Throttle(TimeSpan.FromMilliseconds(100)).ObserveOnMain()
                                .Select(_ => Observable.FromAsync(this.UpdateVolumesAsync, CallHelper.MainScheduler)).Concat()
                                .RetryWithBackOff<Unit, Exception>((onError, failureCount) => TimeSpan.FromMilliseconds(1000));

                            var updates = sample != null ? sample.Concat(updater) : updater;

                            return updates.Subscribe(observer);
                        }).Subscribe(d => cleanup = d);

                // Disposing stops both the wait for a defined schema and the pipeline it started.
                return Disposable.Create(
                    () =>
                        {
                            subscriber.Dispose();
                            cleanup?.Dispose();
                        });
            });

        private void volumePropertyChanged(
            IArchiveVolume volume,
            ObjectPropertyChangedEventArgs e)
        {
            this.OnChildObjectPropertyChanged(volume, e);
        }

        protected virtual void OnVolumeRemoving(IArchiveVolume volume)
        {
            // Only volumes still being created are removed here; a removal request for any other
            // volume leaves it in the list in the base class.
            if (volume.IsCreating)
            {
                this.VolumesList.Remove(volume);
                base.UpdateEditingStatus();
            }
        }

        protected void AddStorageTypeProperty(
            ISourceUpdater<PropertyDescriptorWrapper, PropertyName> updater,
            string name,
            string displayName,
            bool isReadOnly)
        {
            // The converter renders the FileSystemType value through LocalizableEnumTypeConverter.
            var desc = new Attribute[]
                           {
                               new DisplayNameAttribute(displayName),
                               new TypeConverterAttribute(typeof(LocalizableEnumTypeConverter))
                           };
            var prop = ValuePropertyDescriptor.Create(name, this.FileSystemType, desc, isReadOnly);
            base.AddObjectProperty(updater, prop);
        }

        private string getStorageType() =>
            this.FileSystemType != EArchiveFileSystemType.Block ? "object" : "block";
    }
}
