/*
 * Presents the video streaming child units of a video source unit as editable entries in a
 * property grid, plus one extra entry for adding a new stream through a streaming unit factory.
 * The wrapped video source passed to the constructor backs the descriptor's naming, domain,
 * equality and most unit operations, which are forwarded to it. CreateProperties builds the list
 * asynchronously: it checks camera access, snapshots the existing streaming units, resolves the
 * streaming factory, then fills the property cache in one edit and marks the collection
 * initialized. Changes to the source's streaming children trigger a property reset, so the list is
 * rebuilt. Save first adds a stream picked in the factory entry, then writes edited stream ids
 * back to the matching existing units.
 */
using Norvivio.Bl.Config;
using DynamicData;
using DynamicData.Kernel;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.UI.WinFormControls;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Configuration.Contracts.Devices;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Disposables;
using PropertyDescriptor = System.ComponentModel.PropertyDescriptor;

namespace DRAREREX.System.Configuration.Controllers.Devices.Descriptors
{
    [TypeConverter(typeof(PropertySorterByDisplayId))]
    public partial class CameraStreamTypeDescriptor : BaseObjectDescriptor, ICameraStreamTypeDescriptor
    {
        /// <summary>
        /// Subscribes to child changes of the source filtered to VideoStreaming units, so adding or
        /// removing a stream resets this descriptor's properties; the subscription goes into
        /// Cleanup so it is disposed together with the descriptor.
        /// </summary>
        public CameraStreamTypeDescriptor(IVideoSourceUnitTypeDescriptor videoSourceUnit) : base(false, videoSourceUnit)
        {
            VideoSource = videoSourceUnit;

            Cleanup.Add(videoSourceUnit.WhenUnitsChanged(child => child.Type == UnitType.VideoStreaming)
                .Subscribe(_ => resetDescriptorProperties()));
        }

        /// <summary>
        /// Backed by the flag set in the RaisePropertiesInitialized override; Save skips writing
        /// stream ids back until it is true.
        /// </summary>
        public override bool IsPropertyCollectionInitialized => _isPropertyCollectionInitialized;

        /// <summary>
        /// Looks for the first factory entry whose value has been set and turns its string form
        /// into an id, e.g. a value of "3" yields CreateVideoStreaming(3); returns null when
        /// nothing was picked, and a non-numeric value makes int.Parse throw.
        /// </summary>
        private Unit getAddedStreamUnit()
        {
            var videoStreamIdProp = Properties.Select(p => p.WrappedProperty).OfType<VideoStreamingFactoryPropertyDescriptor>()
                .FirstOrDefault(p => p.Value != null);
            if (videoStreamIdProp == null)
            {
                return null;
            }
            var id = int.Parse(videoStreamIdProp.Value.ToString());
            return videoStreamIdProp.CreateVideoStreaming(id);
        }

        /// <summary>
        /// The property list is produced by CreateProperties into the cache instead, so this path
        /// is not supported.
        /// </summary>
        protected override IList<PropertyDescriptor> GetObjectPropertiesCollection() => throw new NotSupportedException();
        /// <summary>
        /// Holds the Updated subscriptions of the stream units shown in the current property list;
        /// created on the first build, registered once with Cleanup, and cleared on each rebuild.
        /// </summary>
        private CompositeDisposable _streamSubscriptions;

        /// <summary>
        /// Being async void, failures cannot reach the caller, so every exception is caught and
        /// logged. An early return when there is no business layer provider, no camera access or no
        /// configuration service leaves the cache unedited and the collection not marked
        /// initialized by this call.
        /// </summary>
        protected override async void CreateProperties(SourceCache<PropertyDescriptorWrapper, PropertyName> cache)
        {
            try
            {
                // CompositeDisposable.Clear disposes the subscriptions of the previous build, so
                // units from an earlier list stop calling OnUpdated.
                if (_streamSubscriptions == null)
                {
                    _streamSubscriptions = new CompositeDisposable();
                    Cleanup.Add(_streamSubscriptions);
                }
                else
                    _streamSubscriptions.Clear();

                var rootCollection = ServiceLocator.GetInstance<IBusinessLayerProvider>()?.RootCollection;
                if (rootCollection == null)
                    return;
                var root = rootCollection.GetRoot(VideoSource.Domain);

                // No property is built unless the camera adapter found for the source's access
                // point grants some camera access.
                if (!SecurityPermissionChecker.HasAnyCameraAccess(
                    (await root.DomainComponentCollections.GetCameraAdapterAsync(VideoSource.AccessPoint)
                    .ConfigureAwait(false))))
                    return;

                // The stream list is captured before awaiting the factory, so the properties
                // reflect the units present at this point.
                var videoStreams = VideoSource.GetUnitsOfType(UnitType.VideoStreaming).OfType<IVideoStreamingUnitTypeDescriptor>().ToList();

                var streamsFactory = root.ConfigurationService;
                if (streamsFactory == null)
                    return;

                // With ConfigureAwait(false) the code after this await, including the cache edit,
                // may run on a thread-pool thread rather than the caller's thread.
                var videoStreamsFactory = await streamsFactory.GetUnitFactoryAsync<IVideoStreamingUnitFactory>(UnitType.VideoStreaming, VideoSource)
                    .ConfigureAwait(false);

                using (CreateUpdateSection())
                {
                    // A single DynamicData Edit publishes all added properties to cache observers
                    // as one change set.
                    cache.Edit(updater =>
                    {
                        videoStreams.ForEach(videoStream =>
                        {
                            addStreamProperty(videoStream, updater);

                            // Each stream's Updated notification is forwarded to OnUpdated, and
                            // the subscription is tracked so the next rebuild drops it.
                            _streamSubscriptions.Add(videoStream.Updated.Subscribe(_ => OnUpdated()));
                        });

                        // The "add video stream" entry is only present when a factory was
                        // resolved, and it always follows the existing stream entries.
                        if (videoStreamsFactory != null)
                            addFactoryProperty(videoStreamsFactory, updater);
                    });

                    // Raised after the cache edit, so the initialized flag is set only once the
                    // entries exist.
                    RaisePropertiesInitialized();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void addFactoryProperty(IVideoStreamingUnitFactory videoStreamsFactory,
            ISourceUpdater<PropertyDescriptorWrapper, PropertyName> updater)
        {
            // The allowed id values come from the factory's StreamingId entry; when that entry has
            // no value the constraint is null.
            var enumConsraint = videoStreamsFactory[PropertyName.StreamingId].Value?.EnumConstraint.Clone();
            var videoStreamIdProp = new VideoStreamingFactoryPropertyDescriptor(StringResources.VideoStreamingUnitTypeDecsriptor_AddVideoStream,
                false, enumConsraint, videoStreamsFactory);
            AddObjectProperty(updater, videoStreamIdProp);
        }

        private void addStreamProperty(IVideoStreamingUnitTypeDescriptor videoStream,
            ISourceUpdater<PropertyDescriptorWrapper, PropertyName> updater)
        {
            // A stream with no StreamingId entry gives idProp null, and then the property is
            // created with a null enum constraint.
            var idProp = videoStream[PropertyName.StreamingId].ValueOrDefault();
            var attributes = new Attribute[] { new DisplayNameAttribute(videoStream.DisplayName) };
            var enumContraint = idProp?.WrappedProperty.As<IUnitPropertyDescriptor>().EnumConstraint;
            // Each stream entry is identified by the stream's DisplayId and shown under its
            // DisplayName through the attribute built above.
            var streamProp = new VideoStreamingPropertyDescriptor(videoStream.DisplayId, false, videoStream, enumContraint, this, attributes);
            SubscribeToEditingStatusChangedOf(videoStream);
            AddObjectProperty(updater, streamProp);
        }

        /// <summary>
        /// Used by the child-change subscription: rebuilds only this descriptor's properties
        /// without resetting each stream unit, and does nothing while an update section is active.
        /// </summary>
        private void resetDescriptorProperties()
        {
            if (IsUpdating)
                return;

            base.ResetProperties();
        }
        /// <summary>
        /// Unlike the private variant, this also resets the properties of every streaming unit of
        /// the source before rebuilding its own list; it is skipped while updating.
        /// </summary>
        public override void ResetProperties()
        {
            if (IsUpdating)
                return;

            VideoSource.GetUnitsOfType(UnitType.VideoStreaming).ForEach(vs => vs.ResetProperties());

            base.ResetProperties();
        }

        private bool _isPropertyCollectionInitialized;

        // Set this flag when properties list is created
        protected override void RaisePropertiesInitialized()
        {
            _isPropertyCollectionInitialized = true;

            base.RaisePropertiesInitialized();
        }

        /// <summary>
        /// Starts from the base status and ORs in the editing status of every stream entry that has
        /// an expandable descriptor, returning as soon as the combined value equals Invalid.
        /// </summary>
        protected override EditingStatus HasChanges()
        {
            var descriptorStatus = base.HasChanges();

            if (descriptorStatus == EditingStatus.Invalid)
                return descriptorStatus;

            foreach(var unitProperty in Properties.Select(p => p.WrappedProperty).OfType<IUnitPropertyDescriptor>())
            {
                if (unitProperty.ExpandableTypeDescriptor == null)
                    continue;

                descriptorStatus |= unitProperty.ExpandableTypeDescriptor.EditingStatus;
                if (descriptorStatus == EditingStatus.Invalid)
                    break;
            }

            return descriptorStatus;
        }

        /// <summary>
        /// Two descriptors are equal only when both are CameraStreamTypeDescriptor instances
        /// wrapping equal video sources, which matches GetHashCode using the source's hash.
        /// </summary>
        public override bool Equals(object other) => Equals(other as ICameraStreamTypeDescriptor);
        public bool Equals(ICameraStreamTypeDescriptor other)
        {
            if (other == null)
                return false;

            if (other == this)
                return true;

            return other is CameraStreamTypeDescriptor otherStream && otherStream.VideoSource.Equals(this.VideoSource);
        }

        public override int GetHashCode() => this.VideoSource.GetHashCode();
        #region IUnitTypeDescriptor

        #region IFriendlyNamedObject

        public string DisplayIdWithName => VideoSource.DisplayIdWithName;
        public DisplayId DisplayId
        {
            get => VideoSource.DisplayId;
            set => VideoSource.DisplayId = value;
        }

        public string DisplayName
        {
            get => VideoSource.DisplayName;
            set => VideoSource.DisplayName = value;
        }
        #endregion
        #region IRootedUnit

        public string Uid { get; }
        public UnitType Type { get; }
        public string AccessPoint { get; }
        public bool Stripped { get; }
        public (string, string) UniqueKey { get; }
        /// <summary>
        /// Initialized to an empty sequence, and ITraversable.GetChildren returns this property.
        /// </summary>
        public IEnumerable<IUnitTypeDescriptor> Units { get; } = Enumerable.Empty<IUnitTypeDescriptor>();

        public IEnumerable<ResetConfigurationOperation> ResetOperations => new ResetConfigurationOperation[0];

        #endregion

        #region IUnit
        public bool IsSurrogate { get; }
        public IUnitTypeDescriptor Origin { get; set; }
        public IObservable<IChangeSet<IUnitTypeDescriptor, string>> WhenUnitsChanged(Func<IUnitTypeDescriptor, bool> predicate = null) => null;
        public bool HasUnits(Predicate<IConfigUnit> predicate) => VideoSource.HasUnits(predicate);
        public void SetChildNotFound(string childUnitUid) => VideoSource.SetChildNotFound(childUnitUid);

        public Norvivio.Bl.Config.EUnitStatus Status { get; }

        public string Etag { get; }

        public ConfigName ConfigName { get; }

        EUnitDisplayMode IUnitTypeDescriptor.DisplayMode { get; }

        #endregion


        #region IStreamedUnit

        public string Domain => VideoSource.Domain;
        public Optional<IUnitTypeDescriptor> Parent { get; }
        public bool IsRoot { get; }
        public bool ShouldLoadChildren { get; set; }
        public bool ChildrenLoadPending { get; set; }

        #endregion

        public IVideoSourceUnitTypeDescriptor VideoSource { get; }
        public IObservable<LoadStrippedUnitsTask> LoadUnitsRequested { get; }
        public IList<UnitType> FactoryTypes => VideoSource.FactoryTypes;
        public IList<ICategoryDescriptor> Categories { get; set; }

        /// <summary>
        /// Order matters: a newly picked stream is added first, even when the property list was
        /// never initialized; id write-back then runs only for an initialized list.
        /// </summary>
        public void Save()
        {
            var streamToAdd = getAddedStreamUnit();
            if (streamToAdd != null)
                VideoSource.AddVideoStreamingUnit(streamToAdd);

            if (!IsPropertyCollectionInitialized)
                return;

            // Streams are keyed by StreamingIndex; two units sharing an index make ToDictionary
            // throw.
            var videoStreams = VideoSource.GetUnitsOfType(UnitType.VideoStreaming).OfType<IVideoStreamingUnitTypeDescriptor>()
                .ToDictionary(vs => vs.StreamingIndex);
            Properties.Where(p => p.IsModified()).Select(p => p.WrappedProperty).OfType<VideoStreamingPropertyDescriptor>()
                .ForEach(property =>
                {
                    // An edited entry is written only when its stream still exists and the id
                    // differs, e.g. the stream at index 1 holding id 5 with the entry set to 7
                    // receives SetPropertyValue(StreamingId, 7); the value must unbox as int.
                    var streamingId = (int)property.Value;
                    if (videoStreams.TryGetValue(property.StreamingIndex, out var videoStream) && videoStream.StreamingId != streamingId)
                        videoStream.SetPropertyValue(PropertyName.StreamingId, streamingId);
                });
        }
        IEnumerable<ITraversable> ITraversable.GetChildren() => Units;

        public void ReacquireDynamicPropertiesIfFailed()
        {
        }
        #endregion

        #region IDynamicPropeties

        /// <summary>
        /// These explicit interface members forward to the base class's dynamic-property state and
        /// events.
        /// </summary>
        bool IDynamicProperties.IsAcquiringDynamicProperties => base.IsAcquiringDynamicProperties;

        event EventHandler IDynamicProperties.AcquiringDynamicPropertiesStarted
        {
            add => base.AcquiringDynamicPropertiesStarted += value;
            remove => base.AcquiringDynamicPropertiesStarted -= value;
        }
        event EventHandler IDynamicProperties.AcquiringDynamicPropertiesEnded
        {
            add => base.AcquiringDynamicPropertiesEnded += value;
            remove => base.AcquiringDynamicPropertiesEnded -= value;
        }

        void IDynamicProperties.BeginAcquiringDynamicProperties() => base.BeginAcquiringDynamicProperties();
        void IDynamicProperties.EndAcquiringDynamicProperties() => base.EndAcquiringDynamicProperties();
        #endregion  

        #region Passed through to the wrapped unit

        /// <summary>
        /// The members from here to the end forward unchanged to the wrapped video source, so
        /// children, properties and traversal are those of the source unit.
        /// </summary>
        public IObservable<Norvivio.Bl.Config.ChangeConfigRequest> ChangeConfigRequested => VideoSource.ChangeConfigRequested;

        public global::System.Threading.Tasks.Task EnsureChildrenLoaded() => VideoSource.EnsureChildrenLoaded();

        public void UpdateChildrenLoading() => VideoSource.UpdateChildrenLoading();

        public void EvaluateChildren(Action<global::System.Collections.Concurrent.ConcurrentDictionary<string, IConfigUnit>> action) => VideoSource.EvaluateChildren(action);

        public void UpdateChildren(Action<ISourceUpdater<IUnitTypeDescriptor, string>> updateAction) => VideoSource.UpdateChildren(updateAction);

        public void UpdateChildren(Action<ISourceUpdater<IUnitTypeDescriptor, string>, global::System.Collections.Concurrent.ConcurrentDictionary<string, IConfigUnit>> updateAction) => VideoSource.UpdateChildren(updateAction);

        public void SetChildren(Func<IConfigUnit, IUnitTypeDescriptor> transformFactory) => VideoSource.SetChildren(transformFactory);

        public void RemoveChildren(IEnumerable<IUnitTypeDescriptor> children) => VideoSource.RemoveChildren(children);

        public void RemoveChild(IUnitTypeDescriptor child) => VideoSource.RemoveChild(child);

        public void Update(IConfigUnit configUnit, Norvivio.Bl.Config.EUnitDisplayMode displayMode = Norvivio.Bl.Config.EUnitDisplayMode.VmFull) => VideoSource.Update(configUnit, displayMode);

        public void CopyPropertiesValues(IUnitTypeDescriptor source) => VideoSource.CopyPropertiesValues(source);

        public void CopyPropertyValue(global::System.ComponentModel.PropertyDescriptor sourceProperty) => VideoSource.CopyPropertyValue(sourceProperty);

        public void SetProperties(IList<Norvivio.Bl.Config.PropertyDescriptor> properties) => VideoSource.SetProperties(properties);

        public void SetDynamicProperties(IList<Norvivio.Bl.Config.PropertyDescriptor> properties) => VideoSource.SetDynamicProperties(properties);

        public void SetDeviceAdditionalData(IList<Norvivio.Bl.Config.PropertyDescriptor> properties) => VideoSource.SetDeviceAdditionalData(properties);

        public global::System.ComponentModel.PropertyDescriptor CreatePropertyDescriptor(Norvivio.Bl.Config.PropertyDescriptor property, List<Attribute> attributes = null) => VideoSource.CreatePropertyDescriptor(property, attributes);


        public void ResetUnit(IReadOnlyList<string> operationIds) => VideoSource.ResetUnit(operationIds);

        public IUnitTypeDescriptor[] GetUnitsOfType(params UnitType[] unitType) => VideoSource.GetUnitsOfType(unitType);

        public bool HasUnitsOfType(params UnitType[] unitType) => VideoSource.HasUnitsOfType(unitType);

        public bool ContainsUnit(string childUnitUid) => VideoSource.ContainsUnit(childUnitUid);

        public IUnitTypeDescriptor GetParentOfType(UnitType parentType) => VideoSource.GetParentOfType(parentType);

        public IEnumerable<IUnitTypeDescriptor> Traverse() => VideoSource.Traverse();

        public IEnumerable<IUnitTypeDescriptor> TraverseBreadthFirst() => VideoSource.TraverseBreadthFirst();

        #endregion
    }
}
