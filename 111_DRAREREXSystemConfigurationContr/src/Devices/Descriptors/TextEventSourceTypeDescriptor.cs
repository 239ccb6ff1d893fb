/*
 * Presents an IP device unit and its text-event-source child as a single property-grid object,
 * with optional camera-overlay settings held on a FormatLink child of the source. The constructor
 * picks the source unit, forwards its change and dynamic-property events, and sets up a
 * MembershipManager for the source's component groups. CreateProperties looks up the FormatLink
 * unit and builds the grid's property set from both units plus hidden camera-binding values.
 * Setters for the camera values write to the descriptor and, when a link unit exists, to that unit
 * as well. SaveAsync saves the units and membership, then creates the link unit if a camera was
 * bound but no link existed.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Norvivio.Bl.Config;
using Norvivio.Bl.Primitive;
using DynamicData;
using DynamicData.Kernel;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.NblServices.Configurator;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using DRAREREX.BusinessLayer.Contracts.Configuration.Protocols;
using garvito.ngp.Common;
using KeyWord = Norvivio.Bl.Primitive.KeyWords.Types.KeyWord;
using PropertyDescriptor = System.ComponentModel.PropertyDescriptor;

namespace DRAREREX.System.Configuration.Controllers.Devices.Descriptors
{
    /// <summary>
    /// Most IUnitTypeDescriptor members delegate to IpDeviceUnit, so tree code treats this
    /// descriptor as the device unit.
    /// </summary>
    public class TextEventSourceTypeDescriptor : BaseObjectDescriptor, ITextEventSourceTypeDescriptor
    {
        /// <summary>
        /// The first TextEventSource child of the device. Begin/end words, font and display name
        /// are routed to it.
        /// </summary>
        private readonly IUnitTypeDescriptor _textEventSourceUnit;
        /// <summary>
        /// FormatLink child of the source unit, or null when none exists. It is re-read on every
        /// CreateProperties call and is not set after createCameraLinkUnitAsync adds a new link.
        /// </summary>
        private ICameraToTextSourceLinkUnitTypeDescriptor _cameraLinkUnit;
        /// <summary>
        /// Cached after the first successful lookup in createCameraLinkUnitAsync, so the
        /// configuration service is queried only until a factory is returned.
        /// </summary>
        private IFormatLinkUnitFactory _factory;
        private readonly MembershipManager _membershipManager;
        private bool _childrenLoadPending;
        private IRootContainer _root;

        /// <summary>
        /// Area value used for the hidden Area property when there is no camera link unit to read
        /// Position from.
        /// </summary>
        private readonly Rectangle _defaultArea = new Rectangle {X = 0.050000000745058060, Y = 0.050000000745058060, W = 0.899999976158142000, H = 0.899999976158142000 };
        /// <summary>
        /// Opacity value used for the hidden Opacity property when there is no camera link unit.
        /// </summary>
        private readonly double _defaultOpacity = 0.375;

        public TextEventSourceTypeDescriptor(IIpDeviceUnitTypeDescriptor ipDeviceUnit) : base(false, new object())
        {
            IpDeviceUnit = Guard.ArgumentNotNull(ipDeviceUnit, nameof(ipDeviceUnit));
            // First() throws when the device has no TextEventSource unit, so such a device cannot
            // be wrapped.
            _textEventSourceUnit = ipDeviceUnit.GetUnitsOfType(UnitType.TextEventSource).First();

            // Re-raises the device's property-change notifications by name on this descriptor.
            IpDeviceUnit.PropertyChanged += (s, e) => OnPropertyChanged(e.PropertyName);
            // Disposed through Cleanup. Each Updated notification from the source unit resets only
            // this descriptor's cached values, not the units.
            Cleanup.Add(_textEventSourceUnit.Updated.Subscribe(_ => resetDescriptorProperties()));

            var name = ObjectName.Parse(_textEventSourceUnit.Uid);
            // Keeps the parsed Uid but swaps its access point for "SourceEndpoint.textEvent:"
            // followed by the original access point id. For access point X this gives
            // "SourceEndpoint.textEvent:X".
            var groupIdPrefix = name.ReplaceAccessPoint("SourceEndpoint.textEvent:" + name.AccessPointId).ToString();
            // The root is chosen by the device's domain. OnObjectPropertyChanged and
            // getCameraLinkFactoryAsync resolve it again whenever the field is null.
            _root = Framework.Utility.DependencyInjector.ServiceLocator.GetInstance<IBusinessLayerProvider>().RootCollection.GetRoot(IpDeviceUnit.Domain);
            // The manager gets a live stream of group ids for components in groups matching the
            // prefix. ResetProperties reverts its edits and SaveAsync commits them.
            _membershipManager = new MembershipManager(groupIdPrefix, _root.DomainComponentCollections.WatchComponentGroups(groupIdPrefix).Select(c => c.GroupIds));

            // A start or end of dynamic-property acquisition on either unit starts or ends it on
            // the base descriptor. The matching unsubscriptions are registered in Cleanup.
            new[] { IpDeviceUnit, _textEventSourceUnit }.ForEach(unit =>
            {
                unit.AcquiringDynamicPropertiesStarted += unit_AcquiringDynamicPropertiesStarted;
                unit.AcquiringDynamicPropertiesEnded += unit_AcquiringDynamicPropertiesEnded;
                Cleanup.Add(Disposable.Create(() =>
                {
                    unit.AcquiringDynamicPropertiesStarted -= unit_AcquiringDynamicPropertiesStarted;
                    unit.AcquiringDynamicPropertiesEnded -= unit_AcquiringDynamicPropertiesEnded;
                }));
            });
        }

        public IGroupMembership GroupMembership => _membershipManager;

        /// <summary>
        /// Backed by the hidden BoundCamera value property from addCameraBindingProperties. An
        /// empty value marks an existing link unit for removal. A non-empty one unmarks it and
        /// stores the reference in CameraRef. Without a link unit, the value stays only on the
        /// descriptor until SaveAsync creates the link.
        /// </summary>
        public string BoundCamera
        {
            get => GetPropertyValue<string>(nameof(BoundCamera));
            set
            {
                if (BoundCamera == value) return;

                SetPropertyValue(nameof(BoundCamera), value);

                if (_cameraLinkUnit == null) return;

                if (value.IsNullOrEmpty()) _cameraLinkUnit.IsRemoving = true;
                else
                {
                    _cameraLinkUnit.IsRemoving = false;
                    _cameraLinkUnit?.SetPropertyValue(PropertyName.CameraRef, value);
                }
            }
        }

        /// <summary>
        /// CollectionEquals skips writes when the contents are unchanged. On a change, the array is
        /// copied into a new KeyWords object's KeyWords_ collection before it is set on the link
        /// unit.
        /// </summary>
        public KeyWord[] KeyWords
        {
            get => GetPropertyValue<KeyWord[]>(nameof(KeyWords));
            set
            {
                if (KeyWords.CollectionEquals(value)) return;

                SetPropertyValue(nameof(KeyWords), value);
                _cameraLinkUnit?.SetPropertyValue(PropertyName.KeyWords, new Norvivio.Bl.Primitive.KeyWords { KeyWords_ = { value } });
            }
        }

        /// <summary>
        /// No write happens when DoubleEqual reports the new value equal to the current one.
        /// Changes go to the link unit's Opacity property.
        /// </summary>
        public double Opacity
        {
            get => GetPropertyValue<double>(nameof(Opacity));
            set
            {
                if (Opacity.DoubleEqual(value)) return;

                SetPropertyValue(nameof(Opacity), value);
                _cameraLinkUnit?.SetPropertyValue(PropertyName.Opacity, value);
            }
        }

        /// <summary>
        /// Both rectangles are converted to System.Drawing.RectangleF so MathHelper can compare
        /// them. A change is written to the link unit's Position property, not to a property called
        /// Area.
        /// </summary>
        public Rectangle Area
        {
            get => GetPropertyValue<Rectangle>(nameof(Area));
            set
            {
                if (MathHelper.RectangleEqual((global::System.Drawing.RectangleF)value, (global::System.Drawing.RectangleF)Area)) return;

                SetPropertyValue(nameof(Area), value);
                _cameraLinkUnit?.SetPropertyValue(PropertyName.Position, value);
            }
        }

        /// <summary>
        /// Returns an empty list; the grid's property set comes from CreateProperties and
        /// fillProperties.
        /// </summary>
        protected override IList<PropertyDescriptor> GetObjectPropertiesCollection()
        {
            return new List<PropertyDescriptor>();
        }

        /// <summary>
        /// The base acquires first, then the device and the source unit acquire their own
        /// properties.
        /// </summary>
        public override void AcquireProperties()
        {
            base.AcquireProperties();
            IpDeviceUnit.AcquireProperties();
            _textEventSourceUnit.AcquireProperties();
        }

        /// <summary>
        /// The link lookup must come before cache.Edit, because addCameraBindingProperties reads
        /// _cameraLinkUnit. Cast throws if a FormatLink child does not implement
        /// ICameraToTextSourceLinkUnitTypeDescriptor.
        /// </summary>
        protected override void CreateProperties(SourceCache<PropertyDescriptorWrapper, PropertyName> cache)
        {
            _cameraLinkUnit = _textEventSourceUnit.GetUnitsOfType(UnitType.FormatLink)
                .Cast<ICameraToTextSourceLinkUnitTypeDescriptor>().FirstOrDefault();
        
            cache.Edit(fillProperties);
            RaisePropertiesInitialized();
        }

        #region Property Change Handler

        /// <summary>
        /// Only the Enabled wrapper gets the extra handler. UnsubscribeFromObjectPropertyChangedOf
        /// removes it under the same condition, so subscriptions stay paired.
        /// </summary>
        protected override void SubscribeToObjectPropertyChangedOf(PropertyDescriptorWrapper propertyDescriptorWrapper)
        {
            base.SubscribeToObjectPropertyChangedOf(propertyDescriptorWrapper);
            if (propertyDescriptorWrapper.Name == PropertyName.Enabled)
                propertyDescriptorWrapper.ObjectPropertyChanged += enabledProperty_ObjectPropertyChanged;
        }

        protected override void UnsubscribeFromObjectPropertyChangedOf(PropertyDescriptorWrapper propertyDescriptorWrapper)
        {
            base.UnsubscribeFromObjectPropertyChangedOf(propertyDescriptorWrapper);
            if (propertyDescriptorWrapper.Name == PropertyName.Enabled)
                propertyDescriptorWrapper.ObjectPropertyChanged -= enabledProperty_ObjectPropertyChanged;
        }

        /// <summary>
        /// Copies every grid change of Enabled onto the device unit.
        /// </summary>
        private void enabledProperty_ObjectPropertyChanged(object sender, ObjectPropertyChangedEventArgs e)
        {
            IpDeviceUnit.SetPropertyValue(PropertyName.Enabled, e.Value);
        }

        #region Additional Properties

        /// <summary>
        /// fillProperties adds the result only when it is not null.
        /// </summary>
        private PropertyDescriptor createBeginEndWordsProperty(PropertyName propertyName)
        {
            return TextEventSourceBeginEndWordsPropertyDescriptor.Create(propertyName, _textEventSourceUnit);
        }

        /// <summary>
        /// Adds four value properties hidden from the grid by BrowsableAttribute(false). Their
        /// names match this class's CLR properties, so those getters and setters read and write
        /// them. Each value comes from the link unit when it exists, and otherwise from "" for the
        /// camera, _defaultArea, _defaultOpacity or an empty keyword array.
        /// </summary>
        private void addCameraBindingProperties(List<PropertyDescriptor> additionalProps)
        {
            var browsableAttributes = new Attribute[] { new BrowsableAttribute(false) };

            var boundCamera = _cameraLinkUnit?.GetPropertyValue<string>(PropertyName.CameraRef) ?? "";
            additionalProps.Add(ValuePropertyDescriptor.Create(nameof(BoundCamera), boundCamera, browsableAttributes));

            var binding = _cameraLinkUnit?.GetPropertyValue<Rectangle>(PropertyName.Position) ?? _defaultArea;
            additionalProps.Add(ValuePropertyDescriptor.Create(nameof(Area), binding, browsableAttributes));

            var opacity = _cameraLinkUnit?.GetPropertyValue<double>(PropertyName.Opacity) ?? _defaultOpacity;
            additionalProps.Add(ValuePropertyDescriptor.Create(nameof(Opacity), opacity, browsableAttributes));

            // If the link is missing or has no KeyWords value, the null-conditional chain gives
            // null and the empty array is used.
            var keyWords =
                    _cameraLinkUnit?.GetPropertyValue<Norvivio.Bl.Primitive.KeyWords>(PropertyName.KeyWords)?.KeyWords_.AsArray() ??
                    Array.Empty<KeyWord>();
            additionalProps.Add(ValuePropertyDescriptor.Create(nameof(KeyWords), keyWords, browsableAttributes));
        }

        #endregion

        /// <summary>
        /// Vendor, Font and DisplayName each get extra handling after the base processing.
        /// </summary>
        protected override void OnObjectPropertyChanged(ObjectPropertyChangedEventArgs args)
        {
            base.OnObjectPropertyChanged(args);
            if (args.PropertyName == PropertyName.Vendor)
            {
                if (_root == null)
                    _root = Framework.Utility.DependencyInjector.ServiceLocator.GetInstance<IBusinessLayerProvider>().RootCollection.GetRoot(IpDeviceUnit.Domain);

                // Runs on the thread pool and is not awaited, so Model is filled in after this
                // method returns. It becomes the first catalog match's model for the new vendor,
                // or "" when there is none.
                Task.Run(async () =>
                {
                    var result = await _root.DeviceCatalog.GetDevicesAsync(EDeviceCategory.EDeviceCategoryVideoSource,
                        args.Value.ToString());
                    SetPropertyValue(PropertyName.Model, result.FirstOrDefault()?.Model ?? "");
                }).ConfigureAwait(false);
            }
            else if (args.PropertyName == PropertyName.Font)
            {
                // Font is stored on the link unit only when one exists.
                _cameraLinkUnit?.SetPropertyValue(PropertyName.Font, args.Value);
            }
            else if (args.PropertyName == PropertyName.DisplayName)
            {
                // The source unit's DisplayName is filtered out of the grid in fillProperties.
                // Edits to the shown DisplayName are copied here so the source unit's name
                // matches.
                _textEventSourceUnit.SetPropertyValue(PropertyName.DisplayName, args.Value);
            }
        }

        #endregion

        #region Basic Overrides

        /// <summary>
        /// Returns at once if an update section is already open. Inside the section the link,
        /// device and source units are reset, membership edits are reverted, and the base values
        /// are reset last. If the source unit raises Updated during this, resetDescriptorProperties
        /// sees IsUpdating and returns, so the base reset runs only once.
        /// </summary>
        public override void ResetProperties()
        {
            if (IsUpdating) return;

            using (CreateUpdateSection())
            {
                _cameraLinkUnit?.ResetProperties();
                IpDeviceUnit.ResetProperties();
                _textEventSourceUnit.ResetProperties();
                _membershipManager.RevertGroupMembershipChanges();
                base.ResetProperties();
            }
        }

        /// <summary>
        /// Driven by the source unit's Updated stream. It is skipped while an update section is
        /// open, so it does not repeat work done by ResetProperties.
        /// </summary>
        private void resetDescriptorProperties()
        {
            if (IsUpdating)
                return;

            base.ResetProperties();
        }

        /// <summary>
        /// Builds the link from the current BoundCamera, Opacity, Area, source-unit Font and
        /// KeyWords, and adds it under the source unit. A null factory or any exception is only
        /// logged, so SaveAsync still completes.
        /// </summary>
        private async Task createCameraLinkUnitAsync()
        {
            try
            {
                _factory = _factory ?? await getCameraLinkFactoryAsync().ConfigureAwait(false);
                if (_factory == null)
                {
                    Log.Error("Can't create FormatLink unit.");
                    return;
                }

                var font = _textEventSourceUnit.GetPropertyValue<Font>(PropertyName.Font);
                var unit = _factory.Create(BoundCamera, Opacity, Area, font, KeyWords);
                
                await _root.ConfigurationService.AddUnitAsync(unit, _textEventSourceUnit).ConfigureAwait(false);
            }
            catch (Exception error)
            {
                Log.Error(error);
            }
        }

        #endregion

        #region Proxying

        #region Implementation of IUnitTypeDescriptor

        public string Uid => IpDeviceUnit.Uid;
        public string AccessPoint => IpDeviceUnit.AccessPoint;
        /// <summary>
        /// Stripped, UniqueKey, IsSurrogate, Etag and LoadUnitsRequested are get-only
        /// auto-properties never assigned here, so they keep their default values.
        /// </summary>
        public bool Stripped { get; }
        public (string, string) UniqueKey { get; }
        public IEnumerable<IUnitTypeDescriptor> Units => IpDeviceUnit.Units;
        public IEnumerable<ResetConfigurationOperation> ResetOperations => IpDeviceUnit.ResetOperations;
        public bool IsSurrogate { get; }
        public IUnitTypeDescriptor Origin { get; set; }
        /// <summary>
        /// After the device resets the chosen operations, UpdateEditingStatus refreshes this
        /// descriptor's editing state.
        /// </summary>
        public void ResetUnit(IReadOnlyList<string> operationIds)
        {
            IpDeviceUnit.ResetUnit(operationIds);
            UpdateEditingStatus();
        }
        public IObservable<IChangeSet<IUnitTypeDescriptor, string>> WhenUnitsChanged(Func<IUnitTypeDescriptor, bool> predicate = null)
        {
            return IpDeviceUnit.WhenUnitsChanged(predicate);
        }
        public IUnitTypeDescriptor[] GetUnitsOfType(params UnitType[] unitType)
        {
            return IpDeviceUnit.GetUnitsOfType(unitType);
        }
        public bool HasUnitsOfType(params UnitType[] unitType)
        {
            return IpDeviceUnit.HasUnitsOfType(unitType);
        }
        public bool HasUnits(Predicate<IConfigUnit> predicate)
        {
            return IpDeviceUnit.HasUnits(predicate);
        }
        public bool ContainsUnit(string childUnitUid)
        {
            return IpDeviceUnit.ContainsUnit(childUnitUid);
        }
        public void SetChildNotFound(string childUnitUid)
        {
            IpDeviceUnit.SetChildNotFound(childUnitUid);
        }
        public void UpdateChildrenLoading()
        {
            throw new NotImplementedException();
        }
        public EUnitStatus Status => IpDeviceUnit.Status;
        public string Etag { get; }
        public ConfigName ConfigName => IpDeviceUnit.ConfigName;
        public UnitType Type => IpDeviceUnit.Type;
        public DisplayId DisplayId
        {
            get => IpDeviceUnit.DisplayId;
            set => IpDeviceUnit.DisplayId = value;
        }
        public string DisplayName
        {
            get => IpDeviceUnit.DisplayName;
            set => IpDeviceUnit.DisplayName = value;
        }
        public string DisplayIdWithName => IpDeviceUnit.DisplayIdWithName;
        public string Domain => IpDeviceUnit.Domain;
        public Optional<IUnitTypeDescriptor> Parent => IpDeviceUnit.Parent;
        public bool IsRoot => false;
        public bool ShouldLoadChildren
        {
            get => IpDeviceUnit.ShouldLoadChildren;
            set => IpDeviceUnit.ShouldLoadChildren = value;
        }
        /// <summary>
        /// Stored on this descriptor, not on the device. SetAndRaise sends a change notification
        /// when the value is set.
        /// </summary>
        public bool ChildrenLoadPending
        {
            get => _childrenLoadPending;
            set => SetAndRaise(ref _childrenLoadPending, value);
        }

        public IIpDeviceUnitTypeDescriptor IpDeviceUnit { get; }
        public EUnitDisplayMode DisplayMode => IpDeviceUnit.DisplayMode;

        /// <summary>
        /// Uses the device's flag, so the IsRemoving check in SaveAsync follows the device unit.
        /// </summary>
        public override bool IsRemoving
        {
            get => IpDeviceUnit.IsRemoving;
            set => IpDeviceUnit.IsRemoving = value;
        }
        public IUnitTypeDescriptor GetParentOfType(UnitType parentType) => IpDeviceUnit.GetParentOfType(parentType);
        public Task EnsureChildrenLoaded()
        {
            throw new NotImplementedException();
        }
        public PropertyDescriptor CreatePropertyDescriptor(Norvivio.Bl.Config.PropertyDescriptor property, List<Attribute> attributes = null)
        {
            throw new NotImplementedException();
        }
        public IEnumerable<IUnitTypeDescriptor> Traverse() => IpDeviceUnit.Traverse();
        public IEnumerable<IUnitTypeDescriptor> TraverseBreadthFirst() => IpDeviceUnit.TraverseBreadthFirst();
        public IObservable<ChangeConfigRequest> ChangeConfigRequested
        {
            get => throw new NotImplementedException();
        }
        public IObservable<LoadStrippedUnitsTask> LoadUnitsRequested { get; }

        public IList<UnitType> FactoryTypes => IpDeviceUnit.FactoryTypes;

        public IList<ICategoryDescriptor> Categories { get; set; }

        public void EvaluateChildren(Action<ConcurrentDictionary<string, IConfigUnit>> transformFactory)
        {
            throw new NotImplementedException();
        }

        public void UpdateChildren(Action<ISourceUpdater<IUnitTypeDescriptor, string>, ConcurrentDictionary<string, IConfigUnit>> updateAction)
        {
            throw new NotImplementedException();
        }

        public void SetChildren(Func<IConfigUnit, IUnitTypeDescriptor> transformFactory)
        {
            throw new NotImplementedException();
        }

        public void UpdateChildren(Action<ISourceUpdater<IUnitTypeDescriptor, string>> updateAction)
        {
            throw new NotImplementedException();
        }
        public void RemoveChildren(IEnumerable<IUnitTypeDescriptor> children)
        {
            throw new NotImplementedException();
        }

        public void RemoveChild(IUnitTypeDescriptor child)
        {
            throw new NotImplementedException();
        }

        public void Update(IConfigUnit configUnit, EUnitDisplayMode displayMode = EUnitDisplayMode.VmFull)
        {
            throw new NotImplementedException();
        }

        public override void Extend(params IObjectDescriptorExtender[] extenders)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Callers must use SaveAsync; this synchronous version always throws.
        /// </summary>
        public void Save()
        {          
            throw new NotSupportedException();
        }

        /// <summary>
        /// When the device is being removed, only the device unit is saved. Otherwise the source
        /// unit, the memberships and the device are saved in that order. A link unit is created
        /// only if a camera is bound and no link was found at the last CreateProperties.
        /// </summary>
        public async Task SaveAsync()
        {
            if (IsRemoving) IpDeviceUnit.Save();
            else
            {
                _textEventSourceUnit.Save();
                _membershipManager.Save();
                IpDeviceUnit.Save();
                if (!BoundCamera.IsNullOrEmpty() && _cameraLinkUnit == null)
                    await createCameraLinkUnitAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Any failure, including resolving the root, is logged and turned into a null result.
        /// createCameraLinkUnitAsync treats null as "cannot create".
        /// </summary>
        private async Task<IFormatLinkUnitFactory> getCameraLinkFactoryAsync()
        {
            try
            {
                if (_root == null)
                    _root = Framework.Utility.DependencyInjector.ServiceLocator.GetInstance<IBusinessLayerProvider>().RootCollection
                        .GetRoot(IpDeviceUnit.Domain);

                return await _root.ConfigurationService
                    .GetUnitFactoryAsync<IFormatLinkUnitFactory>(UnitType.FormatLink, _textEventSourceUnit)
                    .ConfigureAwait(false);
            }
            catch (Exception error)
            {
                Log.Error(error, "Can't get FormatLink factory.");
            }

            return null;
        }

        /// <summary>
        /// The traversal children are the device unit's children, as for the Units property.
        /// </summary>
        IEnumerable<ITraversable> ITraversable.GetChildren()
        {
            return Units;
        }

        public void CopyPropertiesValues(IUnitTypeDescriptor source)
        {
            throw new NotImplementedException();
        }

        public void CopyPropertyValue(PropertyDescriptor sourceProperty)
        {
            throw new NotImplementedException();
        }

        public void SetProperties(IList<Norvivio.Bl.Config.PropertyDescriptor> properties)
        {
            throw new NotImplementedException();
        }

        public void SetDynamicProperties(IList<Norvivio.Bl.Config.PropertyDescriptor> properties)
        {
            throw new NotImplementedException();
        }

        public void SetDeviceAdditionalData(IList<Norvivio.Bl.Config.PropertyDescriptor> properties)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Gives both wrapped units the chance to retry a failed dynamic-property fetch.
        /// </summary>
        public void ReacquireDynamicPropertiesIfFailed()
        {
            IpDeviceUnit.ReacquireDynamicPropertiesIfFailed();
            _textEventSourceUnit.ReacquireDynamicPropertiesIfFailed();
        }

        #endregion

        /// <summary>
        /// Event handler for both units' start notifications, subscribed in the constructor.
        /// </summary>
        private void unit_AcquiringDynamicPropertiesStarted(object sender, EventArgs e)
        {
            BeginAcquiringDynamicProperties();
        }

        private void unit_AcquiringDynamicPropertiesEnded(object sender, EventArgs e)
        {
            EndAcquiringDynamicProperties();
        }

        #region Implementation of IDynamicProperties

        /// <summary>
        /// Explicit IDynamicProperties members forward to the base class, so the base class owns
        /// the acquisition state and events.
        /// </summary>
        bool IDynamicProperties.IsAcquiringDynamicProperties => IsAcquiringDynamicProperties;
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
        void IDynamicProperties.BeginAcquiringDynamicProperties()
        {
            base.BeginAcquiringDynamicProperties();
        }
        void IDynamicProperties.EndAcquiringDynamicProperties()
        {
            base.EndAcquiringDynamicProperties();
        }

        #endregion

        #endregion

        /// <summary>
        /// Order: device properties, then source-unit properties minus BeginWords, EndWords and
        /// DisplayName, then the custom begin/end word properties, then the hidden camera values.
        /// If two entries share a cache key, the later AddOrUpdate replaces the earlier one.
        /// </summary>
        private void fillProperties(ISourceUpdater<PropertyDescriptorWrapper, PropertyName> updater)
        {
            var toAdd = new List<PropertyDescriptorWrapper>(IpDeviceUnit.Properties);
            // BeginWords and EndWords are filtered out here because fillProperties adds custom
            // descriptors for them below.
            toAdd.AddRange(_textEventSourceUnit.Properties.Where(p => !p.Name.In<string>(PropertyName.BeginWords, PropertyName.EndWords, PropertyName.DisplayName)));

            var additionalProps = new List<PropertyDescriptor>();
            var beginCurtain = createBeginEndWordsProperty(PropertyName.BeginWords);
            if (beginCurtain != null)
                additionalProps.Add(beginCurtain);

            var endCurtain = createBeginEndWordsProperty(PropertyName.EndWords);
            if (endCurtain != null) 
                additionalProps.Add(endCurtain);

            addCameraBindingProperties(additionalProps);
            // Plain PropertyDescriptors are wrapped so they can go in the same cache as the units'
            // wrappers.
            toAdd.AddRange(additionalProps.Select(p => new PropertyDescriptorWrapper(p)));

            toAdd.ForEach(updater.AddOrUpdate);
        }
    }
}
