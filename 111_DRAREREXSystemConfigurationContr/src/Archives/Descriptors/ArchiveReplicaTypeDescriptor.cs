/*
 * Binds one replication source to an archive and edits that binding. When properties are built, it
 * loads the archive's replication units for this source. From them it derives the bound flag, the
 * replication mode, the selected cameras and the fps. SourceCameras offers the source's cameras
 * minus those picked by other replicas of the same archive, and minus directly bound cameras
 * unless storage is "object". SaveAsync removes, updates or creates replication units and reports
 * them through two subjects, so subscribers do the actual binding and automatic write rule work.
 */
using DynamicData;
using DynamicData.Binding;
using DynamicData.Kernel;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Unit = Norvivio.Bl.Config.Unit;

#pragma warning disable 693

namespace DRAREREX.System.Configuration.Controllers.Archives.Descriptors
{
    public sealed class ArchiveReplicaTypeDescriptor : BaseObjectDescriptor, IArchiveReplicaTypeDescriptor, IEquatable<ArchiveReplicaTypeDescriptor>
    {
        private const string STORAGE_TYPE_OBJECT = "object";

        /// <summary>
        /// Stays null until CreateProperties runs; SaveAsync uses null to pick the add path, while
        /// an empty array (loaded, but no units for this source) takes the change path.
        /// </summary>
        private IArchiveReplicaUnitTypeDescriptor[] _archiveReplicas;
        private readonly IRootContainer _root;
        /// <summary>
        /// Snapshot source for resolving the camera access points stored on replication units into
        /// camera descriptors in CreateProperties.
        /// </summary>
        private readonly IObservableCache<IVideoSourceUnitTypeDescriptor, string> _boundCameras;
        private bool _isPropertyCollectionInitialized;
        /// <summary>
        /// Carries replication units built by linkReplicaToArchive; this class only publishes them,
        /// and subscribers perform the binding.
        /// </summary>
        private readonly Subject<IList<Unit>> _bindReplicasToArchiveRequired = new Subject<IList<Unit>>();
        private readonly Subject<SetWriteArchiveAutomaticRuleEventArgs> _setWriteArchiveAutomaticRuleRequired = new Subject<SetWriteArchiveAutomaticRuleEventArgs>();
        /// <summary>
        /// Keyed by Uid, so adding a camera that is already present replaces it rather than
        /// duplicating it.
        /// </summary>
        private readonly SourceCache<IVideoSourceUnitTypeDescriptor, string> _selectedCameras = new SourceCache<IVideoSourceUnitTypeDescriptor, string>(v => v.Uid);

        public ArchiveReplicaTypeDescriptor(IArchiveTypeDescriptor archive, IReplicationSource source) : base(false, new object())
        {
            Archive = archive;
            Source = source;
            // The root comes from the archive unit's domain; its DomainService and
            // ConfigurationService are used for time zone lookups and unit factories.
            _root = ServiceLocator.GetInstance<IBusinessLayerProvider>().RootCollection.GetRoot(archive.Unit.Domain);
            // Must follow the Source assignment, because setDisplayName switches on Source.
            setDisplayName();
            _boundCameras = Source.BoundCameras.AsObservableCache();
        }

        // @formatter:off
        public bool IsBound                    { get => GetPropertyValue<bool>(nameof(IsBound));              set { SetPropertyValue(nameof(IsBound), value); if (value) ReplicationMode = ArchiveReplicationMode.Always; } }
        public IReplicationSource Source       { get; }
        /// <summary>
        /// Holds either an ArchiveReplicationMode value or a time zone string, and SaveAsync tells
        /// the two apart by type.
        /// </summary>
        public object ReplicationMode          { get => GetPropertyValue<object>(nameof(ReplicationMode));    set => SetPropertyValue(nameof(ReplicationMode), value); }
        public IArchiveTypeDescriptor Archive  { get; }
        // @formatter:on

        public IObservable<IChangeSet<IVideoSourceUnitTypeDescriptor, string>> SourceCameras => Observable.Create<IChangeSet<IVideoSourceUnitTypeDescriptor, string>>(
            observer =>
            {
                // These caches are built per subscription and disposed with it, so each subscriber
                // gets its own tracking.
                var otherReplicasSelectedCameras = new SourceCache<IVideoSourceUnitTypeDescriptor, string>(v => v.Uid);
                var boundCameras = new SourceCache<IVideoSourceUnitTypeDescriptor, string>(v => v.Uid);

                // Mirrors the camera selections of every other replica of the same archive by
                // replaying their change sets into one cache.
                var selectionDisposables = Archive.ReplicaSources
                    .Connect(r => !ReferenceEquals(r, this))
                    .SubscribeMany(otherReplica => otherReplica.SelectedCamerasChanged.Subscribe(changes => otherReplicasSelectedCameras.Edit(updater => updater.Clone(changes))))
                    .Subscribe();

                // Keeps the set of cameras whose archive binding currently has IsBound true.
                var binds = Archive.CameraBindings.Connect()
                    .SubscribeMany(binding => binding.WhenPropertyChanged(b => b.IsBound).Subscribe(b => boundCameras.Edit(updater =>
                    {
                        if (b.Value)
                            updater.AddOrUpdate(binding.Camera);
                        else
                            updater.Remove(binding.Camera);
                    })))
                    .Subscribe();

                // The leading empty change set makes a first predicate appear at once, before any
                // cache changes. Every later change rebuilds the used-key list from scratch.
                var allCamerasFilter = Observable.Return(ChangeSet<IVideoSourceUnitTypeDescriptor, string>.Empty)
                    .Concat(Observable.Merge(otherReplicasSelectedCameras.Connect(), boundCameras.Connect()))
                    .Select(_ =>
                    {
                        var usedCameraKeys = otherReplicasSelectedCameras.Keys.ToList();
                        // Example: camera A is selected by another replica and camera B is
                        // directly bound. For non-object storage both are hidden; for "object"
                        // storage only A is hidden.
                        if (Archive.StorageType != STORAGE_TYPE_OBJECT) usedCameraKeys.AddRange(boundCameras.Keys);
                        return new Func<IVideoSourceUnitTypeDescriptor, bool>(camera => !usedCameraKeys.Contains(camera.Uid));
                    });
                // Each new predicate re-filters the whole bound-camera list, and the result goes
                // straight to the subscriber.
                var availableCamerasDisposable = Source.BoundCameras.Filter(allCamerasFilter).Subscribe(observer);

                return new CompositeDisposable(selectionDisposables, binds, availableCamerasDisposable, otherReplicasSelectedCameras, boundCameras);
            });

        public string[] SelectedCameras
        {
            get => GetPropertyValue<string[]>(nameof(SelectedCameras));
            private set
            {
                // An order-insensitive compare means reselecting the same cameras in another order
                // raises no property change.
                if (!CollectionHelper.CollectionEqualsWithoutOrder(value, SelectedCameras)) SetPropertyValue(nameof(SelectedCameras), value);
            }
        }

        public double SpecificFps
        {
            get => GetPropertyValue<double>(PropertyName.SpecificFps); 
            // MathHelper.DoubleEqual is used instead of ==, so a value that differs only by
            // rounding is not written as a change.
            set { if (!MathHelper.DoubleEqual(SpecificFps, value)) SetPropertyValue(PropertyName.SpecificFps, value); }
        }

        /// <summary>
        /// Keeps the descriptor cache and the SelectedCameras property in step. Note the property
        /// stores access points, while the cache is keyed by Uid.
        /// </summary>
        public void UpdateSelectedCameras(Action<ISourceUpdater<IVideoSourceUnitTypeDescriptor, string>> updateAction)
        {
            _selectedCameras.Edit(updateAction);
            SelectedCameras = _selectedCameras.Items.Select(item => item.AccessPoint).ToArray();
        }

        public IObservable<IChangeSet<IVideoSourceUnitTypeDescriptor, string>> SelectedCamerasChanged => _selectedCameras.Connect();

        public string DisplayIdWithName => DisplayName;

        public DisplayId DisplayId { get; set; }

        public string DisplayName { get => _displayName; set => SetAndRaise(ref _displayName, value); }
        private string _displayName;

        public override bool IsRemoving
        {
            get => base.IsRemoving;
            set
            {
                // Marks the loaded replication units too, so they follow this descriptor's removal
                // state.
                _archiveReplicas?.ForEach(replica => replica.IsRemoving = value);
                base.IsRemoving = value;
            }
        }

        public override bool IsPropertyCollectionInitialized => _isPropertyCollectionInitialized;

        public DRAREREX.Framework.Utility.IObservableValue<IList<Pair<string, object>>> ReplicationModeValues => Archive.ReplicationModeValues;

        public IList<Pair<string, double>> FpsValues => Archive.FpsValues;

        public IObservable<IList<Unit>> BindReplicasToArchiveRequired => _bindReplicasToArchiveRequired;

        public IObservable<SetWriteArchiveAutomaticRuleEventArgs> SetWriteArchiveAutomaticRuleRequired => _setWriteArchiveAutomaticRuleRequired;

        /// <summary>
        /// Order: bound before unbound, because the IsBound compare is reversed; then the source
        /// node name, ignoring case; then DisplayId; then DisplayName. Example: this bound, other
        /// not gives false.CompareTo(true) = -1, so this sorts first.
        /// </summary>
        public int CompareTo(IArchiveReplicaTypeDescriptor other)
        {
            if (other == null) return 1;
            var result = other.IsBound.CompareTo(IsBound);
            if (result != 0) return result;
            result = string.Compare(Source.Node.DisplayIdWithName, other.Source.Node.DisplayIdWithName, StringComparison.OrdinalIgnoreCase);
            if (result != 0) return result;
            result = DisplayId.CompareTo(other.DisplayId);
            if (result == 0) result = string.Compare(DisplayName, other.DisplayName, StringComparison.Ordinal);
            return result;
        }

        public override bool Equals(object obj) => Equals(obj as ArchiveReplicaTypeDescriptor);
        /// <summary>
        /// Two descriptors for the same Source are equal even if they are different instances; the
        /// hash uses Source.Uid.
        /// </summary>
        public bool Equals(ArchiveReplicaTypeDescriptor obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            return obj.Source.Equals(Source);
        }

        public override int GetHashCode() => Source.Uid.GetHashCode();

        protected override SourceCache<PropertyDescriptorWrapper, PropertyName> CreatePropertyCache()
        {
            // Rebuilds the properties on the main thread whenever replication child units of the
            // archive change. The subscription lives in Cleanup.
            Cleanup.Add(Archive.Unit.WhenUnitsChanged(child => child.Type == UnitType.Replication).ObserveOnMain().Subscribe(_ => ResetProperties()));
            return base.CreatePropertyCache();
        }

        /// <summary>
        /// Declared async void, so callers cannot await it. Failures are only logged, and
        /// IsPropertyCollectionInitialized stays false until it finishes.
        /// </summary>
        protected override async void CreateProperties(SourceCache<PropertyDescriptorWrapper, PropertyName> cache)
        {
            try
            {
                // Only units whose Source equals this source's access point belong to this
                // descriptor.
                _archiveReplicas = Archive.Unit.GetUnitsOfType(UnitType.Replication).Cast<IArchiveReplicaUnitTypeDescriptor>().Where(unit => unit.Source == Source.AccessPoint).AsArray();
                var isBound = _archiveReplicas.Any();

                // Defaults to Always. When bound, the first non-empty time zone wins; otherwise
                // OnDemand is used if any unit is not continuous.
                var replicationMode = (object) ArchiveReplicationMode.Always;
                if (isBound)
                {
                    // determines time zone by values of replications linked to archive
                    var timeZone = await getReplicaTimeZoneAsync();
                    if (timeZone != null) replicationMode = timeZone;
                    else if (_archiveReplicas.Any(replica => !replica.ContinuousReplication)) replicationMode = ArchiveReplicationMode.OnDemand;
                }

                // Unit cameras whose access point is not among the source's bound cameras stay in
                // the property array but are not added to the descriptor cache.
                var selectedCameras = _archiveReplicas.Select(item => item.Camera).AsArray();
                _selectedCameras.Edit(updater =>
                {
                    updater.Clear();
                    updater.AddOrUpdate(_boundCameras.Items.Where(item => selectedCameras.Contains(item.AccessPoint)));
                });

                // Fps is taken from the first unit only, and is null when there are none.
                var specificFps = _archiveReplicas.FirstOrDefault()?.SpecificFps;

                // The four values are added inside one update section, and the initialized flag is
                // raised before that section closes.
                using (CreateUpdateSection())
                {
                    cache.Edit(updater =>
                    {
                        AddObjectProperty(updater, ValuePropertyDescriptor.Create(nameof(IsBound), isBound));
                        AddObjectProperty(updater, ValuePropertyDescriptor.Create(nameof(ReplicationMode), replicationMode));
                        AddObjectProperty(updater, ValuePropertyDescriptor.Create(nameof(SelectedCameras), selectedCameras));
                        AddObjectProperty(updater, ValuePropertyDescriptor.Create(PropertyName.SpecificFps, specificFps));
                    });
                    RaisePropertiesInitialized();
                }
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        /// <summary>
        /// Queries the units one at a time and returns the first non-empty time zone. It returns
        /// null if none has one, or if there are no units.
        /// </summary>
        private async Task<string> getReplicaTimeZoneAsync()
        {
            foreach (var replica in _archiveReplicas)
            {
                var replicaTimeZone = await _root.DomainService.GetArchiveBindingTimeZoneAsync(replica.Camera, Archive.AccessPoint);
                if (!replicaTimeZone.IsNullOrEmpty()) return replicaTimeZone;
            }

            return null;
        }

        protected override void RaisePropertiesInitialized()
        {
            _isPropertyCollectionInitialized = true;
            base.RaisePropertiesInitialized();
        }

        protected override EditingStatus HasChanges()
        {
            var result = base.HasChanges();
            // An unbound descriptor with invalid values is still reported as Changed, so unbinding
            // can be saved.
            if (!IsBound && result == EditingStatus.Invalid) result = EditingStatus.Changed;
            return result;
        }

        public async Task SaveAsync()
        {
            // Unbinding removes whatever was loaded and skips the mode and fps handling.
            if (!IsBound)
            {
                removeReplicaBinding();
                return;
            }

            // Continuous replication is set only for the Always enum value. A time zone string
            // counts as non-continuous and is also passed on as timeZone.
            var continuousReplication = ReplicationMode is ArchiveReplicationMode arm && arm == ArchiveReplicationMode.Always;
            var timeZone = ReplicationMode.As<string>();
            await (_archiveReplicas != null ? changeReplicaBindingAsync(continuousReplication, SpecificFps, timeZone) : addReplicas(continuousReplication, SpecificFps, timeZone));
        }

        private void removeReplicaBinding()
        {
            // Nothing was loaded, so there are no units to remove.
            if (_archiveReplicas == null) return;
            Log.Debug($@"Remove linked replica '{Source}' from archive '{Archive.Unit.AccessPoint}'");

            var removed = new List<string>();
            _archiveReplicas.ForEach(replica =>
            {
                replica.IsRemoving = true;
                removed.Add(replica.Camera);
                replica.Save();
            });
            // The first argument is null, so the event only lists cameras to drop from the
            // automatic rule.
            _setWriteArchiveAutomaticRuleRequired.OnNext(new SetWriteArchiveAutomaticRuleEventArgs(null, removed));
        }

        private async Task changeReplicaBindingAsync(bool continuousReplication, double specificFps, string timeZone)
        {
            // A snapshot, so that the loop and the added-camera check see the same selection.
            var selectedCameras = _selectedCameras.Items.AsArray();

            var removed = new List<string>();
            _archiveReplicas.ForEach(replica =>
            {
                // A unit whose camera is no longer selected is marked removing. Kept units get the
                // new continuous flag, and both kinds get the new fps before saving.
                if (!selectedCameras.Any(selected => selected.AccessPoint == replica.Camera))
                {
                    replica.IsRemoving = true;
                    removed.Add(replica.Camera);
                }
                else replica.ContinuousReplication = continuousReplication;

                replica.SpecificFps = specificFps;
                replica.Save();
            });

            // linking to archive
            var addedCameras = selectedCameras.Where(camera => !_archiveReplicas.Any(replica => replica.Camera == camera.AccessPoint)).AsArray();
            if (addedCameras.Any())
                await linkReplicaToArchive(continuousReplication, specificFps, addedCameras).ConfigureAwait(false);

            // Every selected camera, kept or new, is paired with timeZone, which may be null,
            // together with the removed list.
            var cameraToArchiveBindingInfos = selectedCameras.Select(cam => (cam, timeZone));
            _setWriteArchiveAutomaticRuleRequired.OnNext(new SetWriteArchiveAutomaticRuleEventArgs(cameraToArchiveBindingInfos, removed));
        }

        private async Task addReplicas(bool continuousReplication, double specificFps, string timeZone)
        {
            // linking replicas to archive
            var selectedCameras = _selectedCameras.Items.AsArray();
            await linkReplicaToArchive(continuousReplication, specificFps, selectedCameras).ConfigureAwait(false);

            // On the add path the rule event is raised only when a time zone is set, and it never
            // carries removals.
            if (!timeZone.IsNullOrEmpty())
            {
                var cameraToArchiveBindingInfos = selectedCameras.Select(cam => (cam, timeZone));
                _setWriteArchiveAutomaticRuleRequired.OnNext(new SetWriteArchiveAutomaticRuleEventArgs(cameraToArchiveBindingInfos, null));
            }
        }

        private async Task linkReplicaToArchive(bool continuousReplication, double specificFps, IEnumerable<IVideoSourceUnitTypeDescriptor> selectedCameras)
        {
            // linking to archive
            var factory = await _root.ConfigurationService.GetUnitFactoryAsync<IArchiveReplicationUnitFactory>(UnitType.Replication, Archive.Unit).ConfigureAwait(false);
            // One unit per camera for this source. Any null the factory returns is skipped, so the
            // published list may be shorter than the selection.
            var unitsToBind = selectedCameras.Select(camera => factory.Create(Source.AccessPoint, camera.AccessPoint, continuousReplication, specificFps)).Where(unit => unit != null).ToList();
            _bindReplicasToArchiveRequired.OnNext(unitsToBind);
        }
        
        private void setDisplayName()
        {
            // Only archive and IP device component sources set a name; other source types keep the
            // default DisplayId and DisplayName.
            switch (Source)
            {
                case IArchiveTypeDescriptor archive:
                    DisplayId = archive.DisplayId;
                    DisplayName = archive.DisplayName;
                    break;
                case IIpDeviceComponentUnitTypeDescriptor component:
                    DisplayId = component.DisplayId;
                    DisplayName = $"{component.DisplayIdWithName} ({component.IpDevice.DisplayIdWithName})";
                    break;
            }
        }
    }
}
