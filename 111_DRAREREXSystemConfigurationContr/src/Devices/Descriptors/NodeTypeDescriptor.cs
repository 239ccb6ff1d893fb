/*
 * Wraps a node unit so it can be shown and edited as one object. Most members forward to the
 * wrapped unit, and its property list is merged with that of its first HttpServer child. The
 * constructor wires several reactive subscriptions: one recomputes ChildrenLoadPending whenever
 * the unit's children or its pending flag change, others relay the unit's property-change and
 * dynamic-property events, and one starts watching HttpServer children once ShouldLoadChildren
 * becomes true. CreateProperties and fillProperties build the property cache, while
 * AcquireProperties, ResetProperties and Save act on the HttpServer child as well as the node.
 * Subscriptions and event unhooks are collected in Cleanup, which Dispose releases.
 */
namespace DRAREREX.System.Configuration.Controllers.Devices.Descriptors
{
    using global::System;
    using global::System.Collections.Concurrent;
    using global::System.Collections.Generic;
    using global::System.ComponentModel;
    using global::System.Linq;
    using global::System.Reactive;
    using global::System.Reactive.Disposables;
    using global::System.Reactive.Linq;
    using Norvivio.Bl.Config;
    using BusinessLayer.Contracts.Configuration;
    using BusinessLayer.Contracts.LogicalObjects;
    using DynamicData;
    using DynamicData.Binding;
    using Framework.UI.Utility;
    using Framework.UI.Utility.PropertyGridCustomization;
    using BusinessLayer.NblServices.Configurator.Descriptors;
    using DRAREREX.BusinessLayer.Contracts.Configurator;
    using PropertyDescriptor = global::System.ComponentModel.PropertyDescriptor;

    public class NodeTypeDescriptor : BaseObjectDescriptor, INodeUnitTypeDescriptor
    {
        /// <summary>
        /// Same instance as Unit, typed as the node interface so node members such as Properties
        /// and the IConfigUnit-based HasUnits are reachable.
        /// </summary>
        private readonly INodeUnitTypeDescriptor _nodeObject;
        /// <summary>
        /// Builders that add extra property descriptors in fillProperties; it holds a
        /// NodeProperties built over the node.
        /// </summary>
        private readonly List<IPropertyBuilder> _extenders;
        /// <summary>
        /// Backing field for ChildrenLoadPending, computed by the constructor subscription rather
        /// than read from the unit.
        /// </summary>
        private bool _childrenLoadPending;
        /// <summary>
        /// Set by AcquireProperties and never cleared, so an HttpServer child that shows up later
        /// gets its properties acquired in subscribeToHttpServer.
        /// </summary>
        private bool _isPropertiesAcquired;

        public NodeTypeDescriptor(INodeUnitTypeDescriptor nodeObject)
            : base(false, nodeObject)
        {
            _nodeObject = nodeObject;
            Unit = _nodeObject;

            // Both sources are projected to the reactive Unit type so they can be merged; the type
            // is fully qualified because the Unit property shadows it. On any emission, pending is
            // true if the node reports pending or any child is stripped and not marked NotFound.
            // For example, a stripped child with NotFound true does not make it pending.
            Cleanup.Add(Unit.WhenUnitsChanged().Select(_ => global::System.Reactive.Unit.Default)
                .Merge(_nodeObject.WhenValueChanged(o => o.ChildrenLoadPending).Select(_ => global::System.Reactive.Unit.Default))
                .Subscribe(_ => ChildrenLoadPending = Unit.ChildrenLoadPending ||
                                                      Unit.HasUnits(unit => unit.Stripped && !unit.NotFound)
                ));

            // Re-raises every property change of the wrapped unit under the same name, so bindings
            // to forwarded members see updates. This relay also supplies the ShouldLoadChildren
            // notifications that the subscription below observes.
            Unit.PropertyChanged += (s, e) => { OnPropertyChanged(e.PropertyName); };

            _extenders = new List<IPropertyBuilder>
                {
                    new NodeProperties(_nodeObject),
                };

            // Mirrors the unit's dynamic-property acquisition window onto this descriptor; the
            // Cleanup entry below unhooks both handlers.
            Unit.AcquiringDynamicPropertiesStarted += unit_AcquiringDynamicPropertiesStarted;
            Unit.AcquiringDynamicPropertiesEnded += unit_AcquiringDynamicPropertiesEnded;
            Cleanup.Add(Disposable.Create(() =>
            {
                Unit.AcquiringDynamicPropertiesStarted -= unit_AcquiringDynamicPropertiesStarted;
                Unit.AcquiringDynamicPropertiesEnded -= unit_AcquiringDynamicPropertiesEnded;
            }));

            // The true argument emits the current value on subscription, so a ShouldLoadChildren
            // that is already true starts watching the HttpServer at once; a later change to true
            // calls subscribeToHttpServer again.
            Cleanup.Add(this.WhenValueChanged(x => x.ShouldLoadChildren, true)
                .Where(value => value)
                .Subscribe(_ => subscribeToHttpServer()));
        }

        public string Uid => Unit.Uid;

        public bool Stripped { get; }

        public (string, string) UniqueKey { get; }
        public IEnumerable<IUnitTypeDescriptor> Units => Unit.Units;

        public IEnumerable<ResetConfigurationOperation> ResetOperations =>
            new ResetConfigurationOperation[] { };

        public bool IsSurrogate { get; }
        public IUnitTypeDescriptor Origin { get; set; }

        public void ResetUnit(IReadOnlyList<string> operationIds)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Watches HttpServer children so their editing status and updates flow into this
        /// descriptor, and so a server that appears after acquisition still gets its properties.
        /// </summary>
        private void subscribeToHttpServer()
        {
            // SubscribeMany keeps each HttpServer child's EditingStatus subscription alive only
            // while that child is in the set. Its initial true emits the current status
            // immediately, and each status change calls UpdateEditingStatus.
            Cleanup.Add(WhenUnitsChanged(child => child.Type == BusinessLayer.Contracts.Configurator.UnitType.HttpServer)
                .SubscribeMany(child => child.WhenPropertyChanged(x => x.EditingStatus, true)
                    .Subscribe(_ => UpdateEditingStatus())
                )
                .Subscribe(changes =>
                {
                    // On each change set, only the first HttpServer found is handled.
                    var httpServer = Unit.GetUnitsOfType(BusinessLayer.Contracts.Configurator.UnitType.HttpServer).FirstOrDefault();

                    if (httpServer is not null)
                    {
                        // Each update from the server rebuilds this descriptor's merged properties
                        // through resetDescriptorProperties, which does nothing while IsUpdating
                        // is set.
                        Cleanup.Add(httpServer.Updated.Subscribe(_ => { resetDescriptorProperties(); }));

                        // Acquires only if the node's properties were already acquired; otherwise
                        // AcquireProperties will reach this server when it runs.
                        if (_isPropertiesAcquired)
                        {
                            httpServer.AcquireProperties();
                        }
                    }
                }));
        }

        /// <summary>
        /// Runs the base first, then the node, then the first HttpServer child if any. The flag is
        /// set last, so servers found afterwards are acquired by subscribeToHttpServer.
        /// </summary>
        public override void AcquireProperties()
        {
            base.AcquireProperties();
            Unit.AcquireProperties();
            Unit.GetUnitsOfType(BusinessLayer.Contracts.Configurator.UnitType.HttpServer).FirstOrDefault()?.AcquireProperties();
            _isPropertiesAcquired = true;
        }

        /// <summary>
        /// Same object as _nodeObject; most interface members forward to it.
        /// </summary>
        public IUnitTypeDescriptor Unit { get; }

        public override bool IsRemoving
        {
            get => Unit.IsRemoving;
            set => Unit.IsRemoving = value;
        }

        /// <summary>
        /// Unless the node is Active, the cache is left as is and no initialized notification is
        /// raised. Otherwise the cache is filled in a single batch edit, and readiness is signalled
        /// afterwards.
        /// </summary>
        protected override void CreateProperties(DynamicData.SourceCache<PropertyDescriptorWrapper, PropertyName> cache)
        {
            if (_nodeObject.Status != EUnitStatus.Active)
            {
                return;
            }

            cache.Edit(fillProperties);

            RaisePropertiesInitialized();
        }

        /// <summary>
        /// Collects, in order, the node's own properties, wrappers for descriptors produced by the
        /// extenders, and the first HttpServer child's properties.
        /// </summary>
        private void fillProperties(ISourceUpdater<PropertyDescriptorWrapper, PropertyName> updater)
        {
            var props = new List<PropertyDescriptorWrapper>(_nodeObject.Properties);
            var additionalProperties = new List<PropertyDescriptor>();

            _extenders.ForEach(extender => extender.Build(additionalProperties));
            props.AddRange(additionalProperties.Select(p => new PropertyDescriptorWrapper(p)));

            var httpServer = _nodeObject.GetUnitsOfType(BusinessLayer.Contracts.Configurator.UnitType.HttpServer).FirstOrDefault();

            if (httpServer is not null)
            {
                props.AddRange(httpServer.Properties);
            }

            // The cache is keyed by PropertyName, so a later entry with an existing key replaces
            // the earlier one. For example, an HttpServer property sharing a name with a node
            // property ends up as the server's.
            props.ForEach(updater.AddOrUpdate);
        }

        /// <summary>
        /// Supplies no object properties of its own; the displayed set comes from fillProperties.
        /// </summary>
        protected override IList<PropertyDescriptor> GetObjectPropertiesCollection() => new List<PropertyDescriptor>();

        /// <summary>
        /// Resets the HttpServer child first, then the node, and then the base descriptor.
        /// </summary>
        public override void ResetProperties()
        {
            _nodeObject.GetUnitsOfType(BusinessLayer.Contracts.Configurator.UnitType.HttpServer).FirstOrDefault()
                ?.ResetProperties();
            _nodeObject.ResetProperties();

            base.ResetProperties();
        }

        public IObservable<IChangeSet<IUnitTypeDescriptor, string>> WhenUnitsChanged(
            Func<IUnitTypeDescriptor, bool> predicate = null)
        {
            return Unit.WhenUnitsChanged(predicate);
        }

        public IUnitTypeDescriptor[] GetUnitsOfType(params BusinessLayer.Contracts.Configurator.UnitType[] unitType)
        {
            return Unit.GetUnitsOfType(unitType);
        }

        public bool HasUnitsOfType(params BusinessLayer.Contracts.Configurator.UnitType[] unitType)
        {
            return Unit.HasUnitsOfType(unitType);
        }

        /// <summary>
        /// Goes through _nodeObject because the predicate takes IConfigUnit; the constructor uses
        /// this same check to compute the pending flag.
        /// </summary>
        public bool HasUnits(Predicate<IConfigUnit> predicate)
        {
            return _nodeObject.HasUnits(predicate);
        }

        public bool ContainsUnit(string childUnitUid)
        {
            return Unit.ContainsUnit(childUnitUid);
        }

        public void SetChildNotFound(string childUnitUid)
        {
            Unit.SetChildNotFound(childUnitUid);
        }

        public void UpdateChildrenLoading()
        {
            throw new NotImplementedException();
        }
        public EUnitStatus Status => Unit.Status;

        public string Etag { get; }

        public ConfigName ConfigName => Unit.ConfigName;
        public BusinessLayer.Contracts.Configurator.UnitType Type => Unit.Type;
        public Framework.Utility.DisplayId DisplayId { get => Unit.DisplayId; set => Unit.DisplayId = value; }
        public string DisplayName { get => Unit.DisplayName; set => Unit.DisplayName = value; }

        public string DisplayIdWithName => Unit.DisplayIdWithName;

        public string Domain => Unit.Domain;

        public DynamicData.Kernel.Optional<IUnitTypeDescriptor> Parent => Unit.Parent;

        /// <summary>
        /// A node descriptor always reports that it is not a root.
        /// </summary>
        public bool IsRoot => false;

        public IUnitTypeDescriptor GetParentOfType(BusinessLayer.Contracts.Configurator.UnitType parentType)
        {
            return Unit.GetParentOfType(parentType);
        }

        public global::System.Threading.Tasks.Task EnsureChildrenLoaded()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Releases the collected subscriptions and event unhooks before the base disposal runs.
        /// </summary>
        public override void Dispose()
        {
            Cleanup.Dispose();
            base.Dispose();
        }

        /// <summary>
        /// Child traversal walks the wrapped unit's Units.
        /// </summary>
        IEnumerable<ITraversable> ITraversable.GetChildren() => Units;

        /// <summary>
        /// The value is stored on the unit, and its change notification reaches this descriptor
        /// through the relay in the constructor.
        /// </summary>
        public bool ShouldLoadChildren { get => Unit.ShouldLoadChildren; set => Unit.ShouldLoadChildren = value; }

        public bool ChildrenLoadPending
        {
            get => _childrenLoadPending;
            // Raises the change notification through the base so bindings see the recomputed
            // value.
            set => SetAndRaise(ref _childrenLoadPending, value);
        }

        public EUnitDisplayMode DisplayMode => Unit.DisplayMode;

        public PropertyDescriptor CreatePropertyDescriptor(Norvivio.Bl.Config.PropertyDescriptor property, List<Attribute> attributes = null)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<IUnitTypeDescriptor> Traverse() => Unit.Traverse();

        public IEnumerable<IUnitTypeDescriptor> TraverseBreadthFirst() => Unit.TraverseBreadthFirst();

        public IObservable<ChangeConfigRequest> ChangeConfigRequested
        {
            get => throw new NotImplementedException();
        }
        public IObservable<LoadStrippedUnitsTask> LoadUnitsRequested { get; }

        public string AccessPoint => Unit.AccessPoint;
        public IList<BusinessLayer.Contracts.Configurator.UnitType> FactoryTypes => Unit.FactoryTypes;

        public IList<ICategoryDescriptor> Categories { get; set; }

        public void EvaluateChildren(Action<ConcurrentDictionary<string, IConfigUnit>> action)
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

        public void Update(IConfigUnit configUnit, DynamicData.Kernel.Optional<EUnitDisplayMode> displayMode = default)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Skipped while IsUpdating is set, so HttpServer updates during an update do not rebuild
        /// the cache. Only the base reset runs here; the units' own ResetProperties are not called.
        /// </summary>
        private void resetDescriptorProperties()
        {
            if (IsUpdating)
            {
                return;
            }

            base.ResetProperties();
        }

        public override void Extend(params IObjectDescriptorExtender[] extenders)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// While the node is being removed, only the unit is saved and the HttpServer is skipped.
        /// Otherwise the HttpServer child is saved before the node.
        /// </summary>
        public void Save()
        {
            if (IsRemoving)
            {
                Unit.Save();

                return;
            }

            _nodeObject.GetUnitsOfType(BusinessLayer.Contracts.Configurator.UnitType.HttpServer).FirstOrDefault()?.Save();
            _nodeObject.Save();
        }

        /// <summary>
        /// Equality is decided entirely by the wrapped unit.
        /// </summary>
        public bool Equals(IUnitTypeDescriptor other) => Unit.Equals(other);

        /// <summary>
        /// Opens this descriptor's acquisition window when the unit starts acquiring dynamic
        /// properties.
        /// </summary>
        private void unit_AcquiringDynamicPropertiesStarted(object sender, EventArgs e)
        {
            BeginAcquiringDynamicProperties();
        }

        /// <summary>
        /// Closes the window when the unit finishes.
        /// </summary>
        private void unit_AcquiringDynamicPropertiesEnded(object sender, EventArgs e)
        {
            EndAcquiringDynamicProperties();
        }

        /// <summary>
        /// The explicit IDynamicProperties members expose this descriptor's own state and events,
        /// not the unit's; the handlers above bring the unit's events onto them.
        /// </summary>
        bool IDynamicProperties.IsAcquiringDynamicProperties => IsAcquiringDynamicProperties;

        event EventHandler IDynamicProperties.AcquiringDynamicPropertiesStarted
        {
            add => AcquiringDynamicPropertiesStarted += value;
            remove => AcquiringDynamicPropertiesStarted -= value;
        }

        event EventHandler IDynamicProperties.AcquiringDynamicPropertiesEnded
        {
            add => AcquiringDynamicPropertiesEnded += value;
            remove => AcquiringDynamicPropertiesEnded -= value;
        }

        void IDynamicProperties.BeginAcquiringDynamicProperties()
        {
            BeginAcquiringDynamicProperties();
        }

        void IDynamicProperties.EndAcquiringDynamicProperties()
        {
            EndAcquiringDynamicProperties();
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
        /// Delegates directly to the wrapped unit.
        /// </summary>
        public void ReacquireDynamicPropertiesIfFailed() => Unit.ReacquireDynamicPropertiesIfFailed();
    }
}
