/*
 * Presents one camera as a single editable descriptor built from an IP device unit and its video
 * source unit. Editable properties come from the video source, plus the device's own properties
 * when the device is a simple camera. Property acquisition, reset, save and retries of dynamic
 * properties reach those same units, and also the stream descriptor once it has been created.
 * Identity, status and tree members are forwarded to Unit, which is the video source for an IP
 * server and the device otherwise. Group membership edits are held by a membership manager fed
 * from the domain's camera-group stream; Save commits them and a reset reverts them.
 */
using DynamicData;
using DynamicData.Kernel;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.NblServices.Configurator;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Configuration.Contracts;
using DRAREREX.System.Configuration.Contracts.Devices;
using System;
using System.Collections.Generic;
using System.Linq;
using Norvivio.Bl.Config;
using System.Threading;
using System.Threading.Tasks;
using System.ComponentModel;
using PropertyDescriptor = System.ComponentModel.PropertyDescriptor;

namespace DRAREREX.System.Configuration.Controllers.Devices.Descriptors
{
    public partial class CameraTypeDescriptor : BaseObjectDescriptor, ICameraTypeDescriptor
    {
        /// <summary>
        /// Stays null until StreamDescriptor is first read. While it is null, reset, save and
        /// HasChanges skip it.
        /// </summary>
        private ICameraStreamTypeDescriptor _streamDescriptor;
        /// <summary>
        /// Backing field for ChildrenLoadPending, written only through SetAndRaise.
        /// </summary>
        private bool _childrenLoadPending;
        /// <summary>
        /// Root container of the device's domain, resolved once in the constructor. It supplies the
        /// camera-group stream for membership and the device catalog used on vendor changes.
        /// </summary>
        private readonly IRootContainer _root;
        /// <summary>
        /// Holds group membership edits for this camera's access point until Save commits them or
        /// ResetProperties reverts them.
        /// </summary>
        private readonly MembershipManager _membershipManager;

        /// <summary>
        /// Uses the device's first video channel unit. If the device has none, or that unit is not
        /// a video source descriptor, null reaches the other constructor's argument check.
        /// </summary>
        public CameraTypeDescriptor(IIpDeviceUnitTypeDescriptor ipDeviceUnit) :
            this(ipDeviceUnit.GetUnitsOfType(UnitType.VideoChannel).FirstOrDefault() as IVideoSourceUnitTypeDescriptor, ipDeviceUnit)

        {
        }

        /// <summary>
        /// For an IP server the device is shared, so the camera stands for its video channel;
        /// otherwise for the device itself. Group membership follows the camera's groups in the domain.
        /// </summary>
        public CameraTypeDescriptor(IVideoSourceUnitTypeDescriptor videoSourceUnit, IIpDeviceUnitTypeDescriptor ipDeviceUnit)
            : base(false, videoSourceUnit)
        {
            // Both unit properties must be set before Unit, _root and the membership manager,
            // because those lines read them.
            IpDeviceUnit = ipDeviceUnit.ArgumentNotNull(nameof(ipDeviceUnit));
            VideoSourceUnit = videoSourceUnit.ArgumentNotNull(nameof(videoSourceUnit));
            Unit = IpDeviceUnit.IsIpServer ? VideoSourceUnit : IpDeviceUnit;
            _root = DRAREREX.Framework.Utility.DependencyInjector.ServiceLocator.GetInstance<IBusinessLayerProvider>().RootCollection.GetRoot(IpDeviceUnit.Domain);
            // Each camera-group item from the domain stream is projected to its GroupIds, so the
            // manager sees the current group list for this access point.
            _membershipManager = new MembershipManager(AccessPoint,
                global::System.Reactive.Linq.Observable.Select(_root.DomainComponentCollections.WatchCameraGroups(AccessPoint), c => c.GroupIds));

            // Relays the video source's acquisition start and end into this descriptor's own
            // Begin/End calls, so listeners on the camera see the same acquisition state.
            VideoSourceUnit.AcquiringDynamicPropertiesStarted += unit_AcquiringDynamicPropertiesStarted;
            VideoSourceUnit.AcquiringDynamicPropertiesEnded += unit_AcquiringDynamicPropertiesEnded;
            // Detaches the relay handlers when Cleanup is disposed, so the video source no longer
            // calls into this descriptor.
            Cleanup.Add(global::System.Reactive.Disposables.Disposable.Create(() =>
            {
                VideoSourceUnit.AcquiringDynamicPropertiesStarted -= unit_AcquiringDynamicPropertiesStarted;
                VideoSourceUnit.AcquiringDynamicPropertiesEnded -= unit_AcquiringDynamicPropertiesEnded;
            }));
        }

        private void unit_AcquiringDynamicPropertiesStarted(object sender, EventArgs e)
        {
            BeginAcquiringDynamicProperties();
        }

        private void unit_AcquiringDynamicPropertiesEnded(object sender, EventArgs e)
        {
            EndAcquiringDynamicProperties();
        }

        public IGroupMembership GroupMembership => _membershipManager;


        /// <summary>
        /// Stored on the device unit even when Unit is the video source.
        /// </summary>
        public bool BlockingConfiguration
        {
            get => IpDeviceUnit.BlockingConfiguration;
            set => IpDeviceUnit.BlockingConfiguration = value;
        }

        public bool BlockingConfigurationSupported
        {
            get => IpDeviceUnit.BlockingConfigurationSupported;
        }
        

        /// <summary>
        /// The descriptor has no properties of its own. All editable properties are added from the
        /// units in CreateProperties.
        /// </summary>
        protected override IList<PropertyDescriptor> GetObjectPropertiesCollection()
        {
            return new List<PropertyDescriptor>();
        }

        /// <summary>
        /// Acquires in this order: base, video source, device (simple camera only), then every
        /// streaming unit under the video source.
        /// </summary>
        public override void AcquireProperties()
        {
            base.AcquireProperties();
            VideoSourceUnit.AcquireProperties();
            if (IpDeviceUnit.IsSimpleCamera)
            {
                IpDeviceUnit.AcquireProperties();
            }
            VideoSourceUnit
                .GetUnitsOfType(UnitType.VideoStreaming)
                .ForEach(stream => stream.AcquireProperties());
        }


        /// <summary>
        /// All wrappers are added in one Edit batch, so cache observers receive a single change
        /// set. AddOrUpdate replaces any entry with the same key, so a device property added later
        /// wins over a video source property with the same key.
        /// </summary>
        protected override void CreateProperties(SourceCache<PropertyDescriptorWrapper, PropertyName> cache)
        {
            cache.Edit(updater =>
            {
                var descriptorWrappers = new List<PropertyDescriptorWrapper>(VideoSourceUnit.Properties);
                if (IpDeviceUnit.IsSimpleCamera)
                {
                    descriptorWrappers.AddRange(IpDeviceUnit.Properties);
                }
                descriptorWrappers.ForEach(updater.AddOrUpdate);
            });
            // Raised only after the batch is applied, so handlers see the complete property set.
            RaisePropertiesInitialized();
        }

        protected override void SubscribeToObjectPropertyChangedOf(PropertyDescriptorWrapper propertyDescriptorWrapper)
        {
            base.SubscribeToObjectPropertyChangedOf(propertyDescriptorWrapper);
            // For a simple camera, the Enabled wrapper gets an extra handler that copies its value
            // to the video source.
            if (IpDeviceUnit.IsSimpleCamera && propertyDescriptorWrapper.Name == PropertyName.Enabled)
            {
                propertyDescriptorWrapper.ObjectPropertyChanged += enabledProperty_ObjectPropertyChanged;
            }
        }

        protected override void UnsubscribeFromObjectPropertyChangedOf(PropertyDescriptorWrapper propertyDescriptorWrapper)
        {
            base.UnsubscribeFromObjectPropertyChangedOf(propertyDescriptorWrapper);
            // Uses the same condition as the subscribe step, so the handler is removed under the
            // circumstances in which it was added.
            if (IpDeviceUnit.IsSimpleCamera && propertyDescriptorWrapper.Name == PropertyName.Enabled)
            {
                propertyDescriptorWrapper.ObjectPropertyChanged -= enabledProperty_ObjectPropertyChanged;
            }
        }

        private void enabledProperty_ObjectPropertyChanged(object sender, ObjectPropertyChangedEventArgs e)
        {
            // Keeps the video source's Enabled in step with the value edited on the camera.
            VideoSourceUnit.SetPropertyValue(PropertyName.Enabled, e.Value);
        }

        protected override void OnObjectPropertyChanged(ObjectPropertyChangedEventArgs args)
        {
            base.OnObjectPropertyChanged(args);
            // When the selected lens is not a fisheye lens, PanomorphFitToFrame is turned off.
            if (args.PropertyName == PropertyName.PanomorphCameraLens)
            {
                if (!VideoSourceUnit.IsFisheyeLens)
                {
                    VideoSourceUnit.PanomorphFitToFrame = false;
                }
            }
            else if (args.PropertyName == PropertyName.Vendor)
            {
                // Runs on the thread pool and is not awaited, so the Model value is set some time
                // after the Vendor change returns. It uses the first catalog camera model for the
                // vendor, or an empty string when the catalog returns none.
                Task.Run(async () =>
                {
                    var model = (await _root.DeviceCatalog.GetDevicesAsync(EDeviceCategory.EdcCameras, args.Value.ToString(), CancellationToken.None))
                        .FirstOrDefault()
                        ?.Model ?? string.Empty;
                    SetPropertyValue(PropertyName.Model, model);
                }).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Returns at once while an update section is open, so a reset started from within this one
        /// does nothing.
        /// </summary>
        public override void ResetProperties()
        {
            if (IsUpdating)
                return;

            // Resets the units, then the stream descriptor if it exists, then reverts group
            // membership, and finally runs the base reset last, all inside one update section.
            using (CreateUpdateSection())
            {
                VideoSourceUnit?.ResetProperties();
                if (IpDeviceUnit.IsSimpleCamera)
                {
                    IpDeviceUnit.ResetProperties();
                }
                _streamDescriptor?.ResetProperties();
                _membershipManager.RevertGroupMembershipChanges();
                base.ResetProperties();
            }
        }

        /// <summary>
        /// Resets only the descriptor's own state, not the units, and is skipped while an update is
        /// in progress.
        /// </summary>
        private void resetDescriptorProperties()
        {
            if (IsUpdating)
                return;
            base.ResetProperties();
        }

        /// <summary>
        /// Merges statuses with bitwise OR in this order: base, stream descriptor if it exists,
        /// then Unit. It returns as soon as the merged value equals Invalid; for example, an
        /// Invalid base status is returned without reading the other two.
        /// </summary>
        protected override EditingStatus HasChanges()
        {
            var hasChanges = base.HasChanges();
            if (hasChanges == EditingStatus.Invalid)
                return hasChanges;
            if (_streamDescriptor != null)
                hasChanges |= _streamDescriptor.EditingStatus;
            if (hasChanges == EditingStatus.Invalid)
                return hasChanges;
            // Only Unit's status is merged here, not the status of both units.
            hasChanges |= Unit.EditingStatus;
            return hasChanges;
        }

        public string Uid
        {
            get { return Unit.Uid; }
        }

        /// <summary>
        /// Always taken from the video source, whichever unit Unit is.
        /// </summary>
        public string AccessPoint
        {
            get {return VideoSourceUnit.AccessPoint;}
        }

        public bool Stripped { get; }
        public (string, string) UniqueKey { get; }

        public IEnumerable<IUnitTypeDescriptor> Units
        {
            get { return Unit.Units; }
        }

        public IEnumerable<ResetConfigurationOperation> ResetOperations
        {
            get { return Unit.ResetOperations; }
        }

        public bool IsSurrogate { get; }
        public IUnitTypeDescriptor Origin { get; set; }

        /// <summary>
        /// After Unit runs the reset operations, UpdateEditingStatus recomputes the status through
        /// HasChanges so this descriptor reflects the reset.
        /// </summary>
        public void ResetUnit(IReadOnlyList<string> operationIds)
        {
            Unit.ResetUnit(operationIds);
            UpdateEditingStatus();
        }

        public IObservable<IChangeSet<IUnitTypeDescriptor, string>> WhenUnitsChanged(Func<IUnitTypeDescriptor, bool> predicate = null)
        {
            return Unit.WhenUnitsChanged(predicate);
        }

        public IUnitTypeDescriptor[] GetUnitsOfType(params UnitType[] unitType)
        {
            return Unit.GetUnitsOfType(unitType);
        }

        public bool HasUnitsOfType(params UnitType[] unitType)
        {
            return Unit.HasUnitsOfType(unitType);
        }

        public bool HasUnits(Predicate<IConfigUnit> predicate)
        {
            return Unit.HasUnits(predicate);
        }

        public bool ContainsUnit(string childUnitUid)
        {
            return Unit.ContainsUnit(childUnitUid);
        }

        public void SetChildNotFound(string childUnitUid)
        {
            Unit.SetChildNotFound(childUnitUid);
        }

        public EUnitStatus Status => Unit.Status;
        public string Etag { get; }

        public ConfigName ConfigName => Unit.ConfigName;
        public UnitType Type => Unit.Type;

        public DisplayId DisplayId
        {
            get { return Unit.DisplayId; }
            set { Unit.DisplayId = value; }
        }

        public string DisplayName
        {
            get { return Unit.DisplayName; }
            set { Unit.DisplayName = value; }
        }

        public string DisplayIdWithName
        {
            get { return Unit.DisplayIdWithName; }
        }

        public string Domain
        {
            get {return Unit.Domain;}
        }

        public Optional<IUnitTypeDescriptor> Parent
        {
            get { return Unit.Parent; }
        }

        /// <summary>
        /// A camera descriptor never reports itself as a tree root.
        /// </summary>
        public bool IsRoot
        {
            get { return false; }
        }

        public bool ShouldLoadChildren
        {
            get => Unit.ShouldLoadChildren;
            // The getter reads Unit, but the setter writes both units. This means a value that is
            // set is read back the same way whichever unit Unit is.
            set => VideoSourceUnit.ShouldLoadChildren = IpDeviceUnit.ShouldLoadChildren = value;
        }

        public bool ChildrenLoadPending
        {
            get { return _childrenLoadPending; }
            // Goes through SetAndRaise so a property-change notification can be raised for
            // ChildrenLoadPending.
            set { SetAndRaise(ref _childrenLoadPending, value); }
        }

        public IIpDeviceUnitTypeDescriptor IpDeviceUnit { get; }
        public IVideoSourceUnitTypeDescriptor VideoSourceUnit { get; }

        public ICameraStreamTypeDescriptor StreamDescriptor
        {
            // Creates the stream descriptor lazily on first access and reuses it afterwards.
            get { return _streamDescriptor ?? createStreamDescriptor(); }
        }

        private ICameraStreamTypeDescriptor createStreamDescriptor()
        {
            _streamDescriptor = new CameraStreamTypeDescriptor(VideoSourceUnit);
            // Subscribes so that editing-status changes in the stream descriptor reach this
            // descriptor, whose HasChanges includes it.
            SubscribeToEditingStatusChangedOf(_streamDescriptor);
            return _streamDescriptor;
        }

        public EUnitDisplayMode DisplayMode => Unit.DisplayMode;

        public IUnitTypeDescriptor Unit { get; }

        public override bool IsRemoving
        {
            get { return Unit.IsRemoving; }
            set { Unit.IsRemoving = value; }
        }

        public IUnitTypeDescriptor GetParentOfType(UnitType parentType)
        {
            return Unit.GetParentOfType(parentType);
        }

        public IEnumerable<IUnitTypeDescriptor> Traverse()
        {
            return Unit.Traverse();
        }

        public IEnumerable<IUnitTypeDescriptor> TraverseBreadthFirst()
        {
            return Unit.TraverseBreadthFirst();
        }

        public IObservable<LoadStrippedUnitsTask> LoadUnitsRequested { get; }

        public IList<UnitType> FactoryTypes => Unit.FactoryTypes;

        public IList<ICategoryDescriptor> Categories { get; set; }

        /// <summary>
        /// When the camera is being removed, only Unit is saved, and stream, device and membership
        /// changes are skipped. Otherwise it saves the stream descriptor if it exists, then the
        /// video source, then the device (simple camera only), and commits membership last.
        /// </summary>
        public void Save()
        {
            if (IsRemoving)
            {
                Unit.Save();
                return;
            }
            _streamDescriptor?.Save();
            VideoSourceUnit.Save();
            if (IpDeviceUnit.IsSimpleCamera)
            {
                IpDeviceUnit.Save();
            }

            _membershipManager.Save();
        }
        
        /// <summary>
        /// The camera's tree children are Unit's child units.
        /// </summary>
        IEnumerable<ITraversable> ITraversable.GetChildren()
        {
            return Units;
        }

        /// <summary>
        /// Retries the same units as AcquireProperties: video source, device (simple camera only),
        /// then every streaming unit.
        /// </summary>
        public void ReacquireDynamicPropertiesIfFailed()
        {
            VideoSourceUnit.ReacquireDynamicPropertiesIfFailed();
            if (IpDeviceUnit.IsSimpleCamera)
            {
                IpDeviceUnit.ReacquireDynamicPropertiesIfFailed();
            }
            VideoSourceUnit
                .GetUnitsOfType(UnitType.VideoStreaming)
                .ForEach(vs => vs.ReacquireDynamicPropertiesIfFailed());
        }

        /// <summary>
        /// These explicit interface members expose the base class's acquisition state, events and
        /// Begin/End calls through IDynamicProperties.
        /// </summary>
        bool IDynamicProperties.IsAcquiringDynamicProperties => IsAcquiringDynamicProperties;

        event EventHandler IDynamicProperties.AcquiringDynamicPropertiesStarted
        {
            add { AcquiringDynamicPropertiesStarted += value; }
            remove { AcquiringDynamicPropertiesStarted -= value; }
        }

        event EventHandler IDynamicProperties.AcquiringDynamicPropertiesEnded
        {
            add { AcquiringDynamicPropertiesEnded += value; }
            remove { AcquiringDynamicPropertiesEnded -= value; }
        }
        void IDynamicProperties.BeginAcquiringDynamicProperties()
        {
            BeginAcquiringDynamicProperties();
        }

        void IDynamicProperties.EndAcquiringDynamicProperties()
        {
            EndAcquiringDynamicProperties();
        }

        #region Passed through to the wrapped unit

        /// <summary>
        /// Each member in this region forwards directly to Unit with no extra logic.
        /// </summary>
        public IObservable<Norvivio.Bl.Config.ChangeConfigRequest> ChangeConfigRequested => Unit.ChangeConfigRequested;

        public global::System.Threading.Tasks.Task EnsureChildrenLoaded() => Unit.EnsureChildrenLoaded();

        public void UpdateChildrenLoading() => Unit.UpdateChildrenLoading();

        public void EvaluateChildren(Action<global::System.Collections.Concurrent.ConcurrentDictionary<string, IConfigUnit>> action) => Unit.EvaluateChildren(action);

        public void UpdateChildren(Action<ISourceUpdater<IUnitTypeDescriptor, string>> updateAction) => Unit.UpdateChildren(updateAction);

        public void UpdateChildren(Action<ISourceUpdater<IUnitTypeDescriptor, string>, global::System.Collections.Concurrent.ConcurrentDictionary<string, IConfigUnit>> updateAction) => Unit.UpdateChildren(updateAction);

        public void SetChildren(Func<IConfigUnit, IUnitTypeDescriptor> transformFactory) => Unit.SetChildren(transformFactory);

        public void RemoveChildren(IEnumerable<IUnitTypeDescriptor> children) => Unit.RemoveChildren(children);

        public void RemoveChild(IUnitTypeDescriptor child) => Unit.RemoveChild(child);

        public void Update(IConfigUnit configUnit, Norvivio.Bl.Config.EUnitDisplayMode displayMode = Norvivio.Bl.Config.EUnitDisplayMode.VmFull) => Unit.Update(configUnit, displayMode);

        public void CopyPropertiesValues(IUnitTypeDescriptor source) => Unit.CopyPropertiesValues(source);

        public void CopyPropertyValue(global::System.ComponentModel.PropertyDescriptor sourceProperty) => Unit.CopyPropertyValue(sourceProperty);

        public void SetProperties(IList<Norvivio.Bl.Config.PropertyDescriptor> properties) => Unit.SetProperties(properties);

        public void SetDynamicProperties(IList<Norvivio.Bl.Config.PropertyDescriptor> properties) => Unit.SetDynamicProperties(properties);

        public void SetDeviceAdditionalData(IList<Norvivio.Bl.Config.PropertyDescriptor> properties) => Unit.SetDeviceAdditionalData(properties);

        public global::System.ComponentModel.PropertyDescriptor CreatePropertyDescriptor(Norvivio.Bl.Config.PropertyDescriptor property, List<Attribute> attributes = null) => Unit.CreatePropertyDescriptor(property, attributes);

        #endregion
    }
}
