/*
 * Presents an IP device and one of its video source units as a single camera unit descriptor. One
 * of the two is chosen as the wrapped unit, and most unit members delegate to it. The access
 * point, child-loading flags, saving and camera group tracking consult both units directly.
 * Property changes of the wrapped unit are re-raised as this object's own, and the
 * pending-children flag is recomputed from the video source's detector units.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using Norvivio.Bl.Groups;
using DynamicData;
using DynamicData.Binding;
using DynamicData.Kernel;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Configuration.Contracts;
using DRAREREX.System.Configuration.Contracts.Detectors;
using DRAREREX.System.Video.Contracts;
using DRAREREX.System.Video.Contracts.Controls;
using DRAREREX.System.Video.Factories.Contracts;
using ReadOnlyAttribute = System.ComponentModel.ReadOnlyAttribute;

namespace DRAREREX.System.Configuration.Controllers.Detectors.Descriptors
{
    public class CameraTypeDescriptor
		: BaseObjectDescriptor
			, ICameraTypeDescriptor
    {

        #region Public properties

		public string Uid => _unit.Uid;
		public string DisplayIdWithName => _unit.DisplayIdWithName;
		/// <summary>
		/// Always taken from the video source, whichever unit is wrapped; GroupsChanged uses it to
		/// find the camera's groups.
		/// </summary>
		public string AccessPoint => VideoSourceUnit.AccessPoint;
		public bool Stripped { get; }
        public (string, string) UniqueKey { get; }
		public IEnumerable<IUnitTypeDescriptor> Units => _unit.Units;
		public IEnumerable<ResetConfigurationOperation> ResetOperations => new ResetConfigurationOperation[] { };
		public bool IsSurrogate { get; }
		public IUnitTypeDescriptor Origin { get; set; }
		public IObservable<IChangeSet<IUnitTypeDescriptor, string>> WhenUnitsChanged(Func<IUnitTypeDescriptor, bool> predicate = null)
        {
            return _unit.WhenUnitsChanged(predicate);
		}
		public IUnitTypeDescriptor[] GetUnitsOfType(params UnitType[] unitType)
        {
            return _unit.GetUnitsOfType(unitType);
		}
		public bool HasUnitsOfType(params UnitType[] unitType)
        {
            return _unit.HasUnitsOfType(unitType);
		}
		public bool HasUnits(Predicate<IConfigUnit> predicate)
        {
            return _unit.HasUnits(predicate);
		}
		public bool ContainsUnit(string childUnitUid)
        {
            return _unit.ContainsUnit(childUnitUid);
		}
		public void SetChildNotFound(string childUnitUid)
        {
            _unit.SetChildNotFound(childUnitUid);
		}
		public Norvivio.Bl.Config.EUnitStatus Status => _unit.Status;
		public string Etag { get; }
		public ConfigName ConfigName => _unit.ConfigName;
		Norvivio.Bl.Config.EUnitDisplayMode IUnitTypeDescriptor.DisplayMode { get; }

        public DisplayId DisplayId
		{
            get => _unit.DisplayId;
            set => _unit.DisplayId = value;
		}
        public UnitType Type => _unit.Type;
        public string DisplayName
		{
            get => _unit.DisplayName;
            set => _unit.DisplayName = value;
		}

        public string Domain => _unit.Domain;
        public Optional<IUnitTypeDescriptor> Parent => _unit.Parent;

        public bool IsRoot => false;

	    public bool ShouldLoadChildren
	    {
	        // Reads from the wrapped unit but writes to both units: the chained assignment sets
	        // IpDeviceUnit first and then VideoSourceUnit to the same value.
	        get => _unit.ShouldLoadChildren;
            set => VideoSourceUnit.ShouldLoadChildren = IpDeviceUnit.ShouldLoadChildren = value;
	    }

        public bool ChildrenLoadPending
        {
            get => _childrenLoadPending;
            // SetAndRaise stores the value and raises a change notification; the constructor's
            // subscription is what recomputes it.
            set => SetAndRaise(ref _childrenLoadPending, value);
        }

	    private bool _childrenLoadPending;

        #endregion //Public properties

        /// <summary>
        /// Uses the device's first VideoChannel unit; if there is none, or it is not a video source
        /// descriptor, null reaches the ArgumentNotNull check of the main constructor.
        /// </summary>
        public CameraTypeDescriptor(IIpDeviceUnitTypeDescriptor ipDeviceUnit)
            : this(ipDeviceUnit.GetUnitsOfType(UnitType.VideoChannel).FirstOrDefault() as IVideoSourceUnitTypeDescriptor, ipDeviceUnit)
        {
        }

        public CameraTypeDescriptor(IVideoSourceUnitTypeDescriptor videoSourceUnit, IIpDeviceUnitTypeDescriptor ipDeviceUnit)
			: base(false, new object())
		{
            IpDeviceUnit = ipDeviceUnit.ArgumentNotNull(nameof(ipDeviceUnit));
            VideoSourceUnit = videoSourceUnit.ArgumentNotNull(nameof(videoSourceUnit));
            // An IP server wraps the video source, so unit calls reach the channel; any other
            // device wraps the device itself.
            _unit = IpDeviceUnit.IsIpServer ? VideoSourceUnit : IpDeviceUnit;
            _root = ServiceLocator.GetInstance<IBusinessLayerProvider>().RootCollection.GetRoot(IpDeviceUnit.Domain);

            // WhenValueChanged also emits the current value on subscribe, so the flag is computed
            // at construction and again whenever the video source's ChildrenLoadPending changes.
            // It becomes true when the video source holds a stripped detector unit that is not
            // marked as not found.
            Cleanup.Add(VideoSourceUnit.WhenValueChanged(o => o.ChildrenLoadPending)
                .Subscribe(_ =>
                {
                    ChildrenLoadPending = VideoSourceUnit.HasUnits(unit => unit.Stripped && !unit.NotFound && ((UnitType)unit.Type).In(UnitType.Detectors));
                }));

            // Forwards each change under the same property name, so bindings on this object follow
            // changes of the wrapped unit.
            _unit.PropertyChanged += (s, e) => OnPropertyChanged(e.PropertyName);
        }

        public IObservable<LoadStrippedUnitsTask> LoadUnitsRequested { get; }

        public IList<UnitType> FactoryTypes => _unit.FactoryTypes;

        public IList<ICategoryDescriptor> Categories { get; set; }

        /// <summary>
        /// Shared by every subscriber to GroupsChanged; each subscription edits this same list.
        /// </summary>
        private readonly SourceList<string> _groups = new SourceList<string>();
        /// <summary>
        /// Each subscription connects to the list and starts its own watcher on the camera's
        /// groups, keyed by access point. Disposing the returned CompositeDisposable stops both.
        /// </summary>
        public IObservable<IChangeSet<string>> GroupsChanged => Observable.Create<IChangeSet<string>>(observer =>
                {
                    var unsubscriber = _groups.Connect()
                    .Subscribe(observer);

                    var watcher = _root.DomainComponentCollections.WatchCameraGroups(AccessPoint)
                    .Subscribe(c =>
                    {
                        IEnumerable<string> added = Enumerable.Empty<string>();
                        // The snapshot is taken before editing, so the diff and the removals do
                        // not enumerate the list being changed.
                        var groups = _groups.Items.AsArray();
                        IEnumerable<string> removed = groups;

                        // Null or empty GroupIds leaves removed as the whole snapshot and added as
                        // empty, which clears the list. Otherwise it is a two-way diff: with [a,
                        // b] held and [b, c] reported, a is removed and c is added.
                        if (!c.GroupIds.IsNullOrEmpty())
                        {
                            added = c.GroupIds.Except(groups);
                            removed = groups.Except(c.GroupIds);
                        }

                        // A single Edit groups the removals and additions into one change set for
                        // subscribers.
                        _groups.Edit(list =>
                        {
                            removed.ForEach(r => list.Remove(r));
                            list.AddRange(added);
                        });
                    });

                    return new CompositeDisposable(unsubscriber, watcher);
                });

        /// <summary>
        /// Returns a new empty list, so this descriptor exposes no object properties of its own.
        /// </summary>
        protected override IList<PropertyDescriptor> GetObjectPropertiesCollection()
	    {
	        return new List<PropertyDescriptor>();
	    }

		/// <summary>
		/// Adds nothing to the cache and only raises the initialized notification.
		/// </summary>
		protected override void CreateProperties(SourceCache<PropertyDescriptorWrapper, PropertyName> cache)
		{
			RaisePropertiesInitialized();
		}

	    public override void ResetProperties()
	    {
	    }

        /// <summary>
        /// When not removing, the video source is saved first and the device is saved only for a
        /// simple camera. When removing, only the wrapped unit is saved, which for an IP server is
        /// the video source.
        /// </summary>
        public void Save()
        {
            // удаление выполняется здесь (порядок надо соблюсти)
            if (IsRemoving)
            {
                _unit.Save();
            }
            else
            {
                VideoSourceUnit.Save();

                if (IpDeviceUnit.IsSimpleCamera)
                {
                    IpDeviceUnit.Save();
                }
            }
        }

        /// <summary>
        /// The removal mark lives on the wrapped unit, so Save and anything reading that unit's
        /// IsRemoving see the same value.
        /// </summary>
        public override bool IsRemoving
        {
            get => _unit.IsRemoving;
            set => _unit.IsRemoving = value;
        }

        /// <summary>
        /// For traversal, the children are the wrapped unit's Units.
        /// </summary>
        IEnumerable<ITraversable> ITraversable.GetChildren() =>  Units;

        public void ReacquireDynamicPropertiesIfFailed()
        {
        }

        /// <summary>
        /// The IDynamicProperties members are implemented explicitly and forward to the inherited
        /// members of the same names.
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

        void IDynamicProperties.BeginAcquiringDynamicProperties() => BeginAcquiringDynamicProperties();

        void IDynamicProperties.EndAcquiringDynamicProperties() => EndAcquiringDynamicProperties();

        #region Private fields

        /// <summary>
        /// Root container for the device's domain, resolved once in the constructor.
        /// </summary>
        private readonly IRootContainer _root;
	    /// <summary>
	    /// Either VideoSourceUnit or IpDeviceUnit, chosen by IsIpServer; it is the target of every
	    /// pass-through member.
	    /// </summary>
	    private readonly IUnitTypeDescriptor _unit;

        #endregion //Private fields

        #region Public properties

        #region IUnitTypeDescriptor Members

        /// <summary>
        /// Both unit properties are non-null once construction succeeds, and they keep the same
        /// instances for the object's lifetime.
        /// </summary>
        public IIpDeviceUnitTypeDescriptor IpDeviceUnit { get; }
		public IVideoSourceUnitTypeDescriptor VideoSourceUnit { get; }
		#endregion //IUnitTypeDescriptor Members

		#endregion //Public properties

		#region Public methods

		#region IUnitTypeDescriptor Members

		public IUnitTypeDescriptor GetParentOfType(UnitType parentType)
		{
			return _unit.GetParentOfType(parentType);
		}

        #endregion //IUnitTypeDescriptor Members

        #region ITraversable Members

        public IEnumerable<IUnitTypeDescriptor> Traverse() 
			=> _unit.Traverse();

		public IEnumerable<IUnitTypeDescriptor> TraverseBreadthFirst() 
			=> _unit.TraverseBreadthFirst();

		#endregion //ITraversable Members
		#endregion //Public methods

        #region Passed through to the wrapped unit

        /// <summary>
        /// The members from here on forward to the wrapped unit unchanged, so for an IP server they
        /// act on the video source rather than the device.
        /// </summary>
        public IObservable<Norvivio.Bl.Config.ChangeConfigRequest> ChangeConfigRequested => _unit.ChangeConfigRequested;

        public global::System.Threading.Tasks.Task EnsureChildrenLoaded() => _unit.EnsureChildrenLoaded();

        public void UpdateChildrenLoading() => _unit.UpdateChildrenLoading();

        public void EvaluateChildren(Action<global::System.Collections.Concurrent.ConcurrentDictionary<string, IConfigUnit>> action) => _unit.EvaluateChildren(action);

        public void UpdateChildren(Action<ISourceUpdater<IUnitTypeDescriptor, string>> updateAction) => _unit.UpdateChildren(updateAction);

        public void UpdateChildren(Action<ISourceUpdater<IUnitTypeDescriptor, string>, global::System.Collections.Concurrent.ConcurrentDictionary<string, IConfigUnit>> updateAction) => _unit.UpdateChildren(updateAction);

        public void SetChildren(Func<IConfigUnit, IUnitTypeDescriptor> transformFactory) => _unit.SetChildren(transformFactory);

        public void RemoveChildren(IEnumerable<IUnitTypeDescriptor> children) => _unit.RemoveChildren(children);

        public void RemoveChild(IUnitTypeDescriptor child) => _unit.RemoveChild(child);

        /// <summary>
        /// The display mode, VmFull by default, is passed to the wrapped unit as given.
        /// </summary>
        public void Update(IConfigUnit configUnit, Norvivio.Bl.Config.EUnitDisplayMode displayMode = Norvivio.Bl.Config.EUnitDisplayMode.VmFull) => _unit.Update(configUnit, displayMode);

        public void CopyPropertiesValues(IUnitTypeDescriptor source) => _unit.CopyPropertiesValues(source);

        public void CopyPropertyValue(global::System.ComponentModel.PropertyDescriptor sourceProperty) => _unit.CopyPropertyValue(sourceProperty);

        public void SetProperties(IList<Norvivio.Bl.Config.PropertyDescriptor> properties) => _unit.SetProperties(properties);

        public void SetDynamicProperties(IList<Norvivio.Bl.Config.PropertyDescriptor> properties) => _unit.SetDynamicProperties(properties);

        public void SetDeviceAdditionalData(IList<Norvivio.Bl.Config.PropertyDescriptor> properties) => _unit.SetDeviceAdditionalData(properties);

        public global::System.ComponentModel.PropertyDescriptor CreatePropertyDescriptor(Norvivio.Bl.Config.PropertyDescriptor property, List<Attribute> attributes = null) => _unit.CreatePropertyDescriptor(property, attributes);


        public void ResetUnit(IReadOnlyList<string> operationIds) => _unit.ResetUnit(operationIds);

        #endregion
	}
}
