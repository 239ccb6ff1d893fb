/*
 * Wraps one configuration unit as an editable property-grid object, and holds its direct children
 * twice: as raw config units keyed by uid and as child descriptors in an observable DynamicData
 * cache. Properties arrive in stages. The constructor and Update keep a subset of the unit's
 * config properties. AcquireProperties then asks extender builders for the full set, the dynamic
 * properties and the device additional data; these come back through SetProperties,
 * SetDynamicProperties and SetDeviceAdditionalData, are merged into ConfigProperties, and the grid
 * properties are rebuilt. Save gathers edits, removal, creation and reset operations into one
 * ChangeConfigRequest and publishes it on ChangeConfigRequested. Child loading goes through a lazy
 * task that publishes a LoadStrippedUnitsTask on LoadUnitsRequested and that Update can reset.
 */
using Norvivio.Bl.Config;
using DynamicData;
using DynamicData.Kernel;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.NblServices.Configurator.PropertySorters;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using PropertyDescriptor = Norvivio.Bl.Config.PropertyDescriptor;
using ComponentPropertyDescriptor = System.ComponentModel.PropertyDescriptor;
using ReactiveUnit = System.Reactive.Unit;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
	public class UnitTypeDescriptor : BaseObjectDescriptor, IUnitTypeDescriptor, IUnitPropertyDescriptorFactoryMethod, IDynamicProperties
	{
		/// <summary>
		/// Property names that CopyPropertiesValues skips. Copying settings from another unit of
		/// the same type therefore leaves the target's server, firmware, address, port, display,
		/// credential, driver and serial number values as they were.
		/// </summary>
		public static readonly string[] EXCLUDED_COPY_PROPERTY_NAMES = new string[]
		{
			(string)PropertyName.IpServerComponent,
			(string)PropertyName.Firmware,
			(string)PropertyName.IpAddress,
			(string)PropertyName.Port,
			(string)PropertyName.DisplayName,
			(string)PropertyName.DisplayId,
			(string)PropertyName.User,
			(string)PropertyName.Password,
			(string)PropertyName.DriverName,
			(string)PropertyName.DriverVersion,
			(string)PropertyName.DeviceSerialNumber
		};

		/// <summary>
		/// Backing field for Categories. When it is null or empty, addPropertySorterIfNeeded picks
		/// UnitPropertySorter and correctCategories does nothing.
		/// </summary>
		private IList<ICategoryDescriptor> _categories;

		/// <summary>
		/// Child descriptors keyed by their Uid, so a descriptor with an existing Uid replaces the
		/// old entry. Read by Units and WhenUnitsChanged, and watched by the constructor's
		/// subscription.
		/// </summary>
		private readonly SourceCache<IUnitTypeDescriptor, string> _units = new SourceCache<IUnitTypeDescriptor, string>((IUnitTypeDescriptor u) => u.Uid);

		private readonly CategoryManager _categoryManager;

		/// <summary>
		/// Raw child config units keyed by uid, rebuilt from configUnit.Units by
		/// updateConfigProperties after acceptUnitType filtering. HasUnits, HasUnitsOfType and
		/// ContainsUnit query this dictionary rather than _units, so they also see children that
		/// have no descriptor yet.
		/// </summary>
		private readonly ConcurrentDictionary<string, IConfigUnit> _configUnits = new ConcurrentDictionary<string, IConfigUnit>();

		/// <summary>
		/// Save pushes each non-empty request here; subscribers see it as ChangeConfigRequested.
		/// </summary>
		private readonly Subject<ChangeConfigRequest> _collectedChanges = new Subject<ChangeConfigRequest>();

		/// <summary>
		/// Receives the load task built by the lazy child loader, exposed as LoadUnitsRequested.
		/// The subscriber does the loading and completes the task that EnsureChildrenLoaded awaits.
		/// </summary>
		private readonly Subject<LoadStrippedUnitsTask> _childrenLoad = new Subject<LoadStrippedUnitsTask>();

		/// <summary>
		/// Its token goes to every property builder call. Disposing it through Cleanup cancels
		/// acquisitions that are still running.
		/// </summary>
		private readonly CancellationDisposable _cancellation = new CancellationDisposable();

		/// <summary>
		/// Set only while Save runs. The CompareExchange in Save uses it to refuse a nested or
		/// concurrent capture.
		/// </summary>
		private ChangeConfigRequest _changeConfigRequest;

		private bool _childrenLoadPending;

		private bool _shouldLoadChildren;

		/// <summary>
		/// Lazy child-load task created in the constructor; Update calls Reset on it so that a
		/// later EnsureChildrenLoaded can publish a new request.
		/// </summary>
		private readonly AsyncLazy _childrenLoadTask;

		private readonly UnitPropertyDescriptorFactoryMethod _propertyDescriptorFactoryMethod;

		/// <summary>
		/// BlockingConfiguration of the nearest DeviceIpint ancestor, read at the start of
		/// CreateProperties. When it has a value, every property with a MetaValue attribute gets a
		/// ReadOnlyAttribute carrying that value.
		/// </summary>
		private bool? _blockingConfiguration;

		/// <summary>
		/// True while setProperties or applyDeviceAdditionalData rebuild the property list. Both
		/// AcquireProperties variants return at once while it is set, so the grid reset done inside
		/// the update cannot start new acquisitions.
		/// </summary>
		private bool _isUpdatingProperties;

		/// <summary>
		/// Set by SetProperties. Once true, CreateConfigProperties keeps every property of a config
		/// unit instead of only the load names.
		/// </summary>
		private bool _isPropertiesAcquired;

		private bool _isDynamicPropertiesAcquired;

		private bool _isDeviceAdditionalDataAcquired;

		/// <summary>
		/// Computed in AcquireProperties from the device's Enabled value. When false,
		/// reacquireAdditionalAndDynamicProperties takes the full reacquire path instead of only
		/// retrying dynamic properties.
		/// </summary>
		private bool _acquiringDynamicPropertiesAvailable = true;

		/// <summary>
		/// Last device additional data received; overrideWithDeviceAdditionalData lays it over any
		/// full property set that arrives after it.
		/// </summary>
		private IList<PropertyDescriptor> _deviceAdditionalDataProperties;

		/// <summary>
		/// Reset operation ids chosen through ResetUnit. ResetProperties clears them, HasChanges
		/// counts them as a change, and CaptureChanges sends them for an existing unit.
		/// </summary>
		private List<string> _resetUnitOperationIds = new List<string>();

		/// <summary>
		/// Properties kept from a config unit before the full set is acquired, together with the
		/// LoadPropertyNames of a derived type.
		/// </summary>
		private static readonly string[] LOAD_PROPERTY_NAMES = new string[]
		{
			(string)PropertyName.DisplayName,
			(string)PropertyName.DisplayId,
			(string)PropertyName.Enabled
		};

		private IUnitTypeDescriptor _origin;

		/// <summary>
		/// Cached result of GetDisplayNameOrDefault. Update and a captured DisplayName change set
		/// it back to null, so the next read computes it again.
		/// </summary>
		protected string DefaultDisplayName
		{
			get;
			set;
		}

		protected string ConfigDisplayName
		{
			get;
			private set;
		}

		protected string ConfigDisplayId
		{
			get;
			private set;
		}

		protected IList<PropertyDescriptor> ConfigProperties
		{
			get;
			private set;
		}

		protected IReadOnlyList<string> ResetUnitOperationIds => _resetUnitOperationIds;

		/// <summary>
		/// Types that acceptUnitType rejects. A rejected child type never enters _configUnits, and
		/// a descriptor whose own type is rejected never acquires properties.
		/// </summary>
		protected virtual UnitType[] UnacceptableUnitTypes => Array.Empty<UnitType>();

		/// <summary>
		/// Extra property names that a derived type keeps before full acquisition, added to
		/// LOAD_PROPERTY_NAMES.
		/// </summary>
		protected virtual string[] LoadPropertyNames => Array.Empty<string>();

		protected IObjectNamingService ObjectNamingService { get; }

		public string Uid { get; }

		public UnitType Type { get; }

		public string AccessPoint { get; }

		public override bool IsPropertiesAcquired => _isPropertiesAcquired;

		/// <summary>
		/// Contains categories in which unit properties should be grouped.
		/// </summary>
		/// <remarks>
		/// If the list of categories is null or empty then the standard sorting will be applied to the unit properties.
		/// </remarks>
		public IList<ICategoryDescriptor> Categories
		{
			get
			{
				return _categories;
			}
			set
			{
				_categories = value;
				// Category names are handed to the manager in list order, and correctCategories
				// later relies on that order. The value must not be null; updateConfigProperties
				// always passes a list, empty when the unit has no categories.
				_categoryManager.OrderOfCategories = value.Select((ICategoryDescriptor v) => v.Name).ToList();
			}
		}

		public ValueTuple<string, string> UniqueKey
		{
			get
			{
				string uid = Uid;
				Optional<IUnitTypeDescriptor> parent = Parent;
				// Pairs the uid with the parent's uid, or with an empty string for a root. A root
				// unit "u1" gives ("u1", ""), and the same uid under parent "p" gives ("u1", "p").
				return new ValueTuple<string, string>(uid, parent.ValueOrDefault()?.Uid ?? "");
			}
		}

		public virtual DisplayId DisplayId
		{
			get
			{
				// Before the grid properties exist, or when no DisplayId grid property is present,
				// the value falls back to the config property and then to the config unit's
				// display id.
				if (!IsPropertyCollectionInitialized || !HasProperty(PropertyName.DisplayId))
				{
					return GetDisplayIdOrDefault();
				}
				return GetPropertyValue<string>(PropertyName.DisplayId);
			}
			set
			{
				SetPropertyValue(PropertyName.DisplayId, value);
			}
		}

		public virtual string DisplayName
		{
			get
			{
				// Same fallback as DisplayId, through GetDisplayNameOrDefault, which also caches
				// its answer.
				if (!IsPropertyCollectionInitialized || !HasProperty(PropertyName.DisplayName))
				{
					return GetDisplayNameOrDefault();
				}
				return GetPropertyValue<string>(PropertyName.DisplayName);
			}
			set
			{
				SetPropertyValue(PropertyName.DisplayName, value);
			}
		}

		public virtual string DisplayIdWithName
		{
			get
			{
				// For id "3" and name "Cam" the result is "3.Cam". An empty id gives only the
				// name, and an empty name gives only the id.
				if (DisplayId.IsEmpty)
				{
					return DisplayName;
				}
				if (string.IsNullOrEmpty(DisplayName))
				{
					return DisplayId;
				}
				return $"{DisplayId}.{DisplayName}";
			}
		}

		public virtual EUnitStatus Status
		{
			get;
			private set;
		}

		public string Etag
		{
			get;
			private set;
		}

		public ConfigName ConfigName
		{
			get;
			private set;
		}

		public bool Stripped
		{
			get;
			private set;
		}

		public EUnitDisplayMode DisplayMode
		{
			get;
			private set;
		}

		/// <summary>
		/// Returns true if this object is a surrogate.
		/// </summary>
		public bool IsSurrogate => Origin != null;

		/// <summary>
		/// Types of unit factorys
		/// </summary>
		public IList<UnitType> FactoryTypes
		{
			get;
			private set;
		}

		public string Domain { get; }

		public Optional<IUnitTypeDescriptor> Parent { get; }

		public IUnitTypeDescriptor Origin
		{
			get
			{
				return _origin;
			}
			set
			{
				SetAndRaise(ref _origin, value, "Origin");
			}
		}

		public IEnumerable<IUnitTypeDescriptor> Units => _units.Items;

		public IEnumerable<ResetConfigurationOperation> ResetOperations
		{
			get;
			private set;
		}

		public UnitTypeDescriptor(IConfigUnit configUnit, string domain, EUnitDisplayMode displayMode = EUnitDisplayMode.EUnitDisplayMode_DoNotCare, IUnitTypeDescriptor parent = null)
			: base(false, configUnit.Uid)
		{
			Parent = Optional<IUnitTypeDescriptor>.Create(parent);
			Domain = domain;
			Uid = configUnit.Uid;
			Type = (UnitType)configUnit.Type;
			// Needs Uid, set two lines above, because an empty access point falls back to it.
			AccessPoint = composeAccessPoint(configUnit);
			DisplayMode = displayMode;
			_categoryManager = new CategoryManager();
			// Must follow the creation of _categoryManager, because it sets Categories. On a new
			// instance every acquisition flag is false, so this ends in
			// ReacquireDynamicPropertiesIfFailed rather than AcquireProperties.
			updateConfigProperties(configUnit, displayMode);
			ObjectNamingService = ServiceLocator.GetInstance<IObjectNamingService>();
			_propertyDescriptorFactoryMethod = new UnitPropertyDescriptorFactoryMethod(this);
			// The factory runs on the first await of EnsureChildrenLoaded. It creates a load task
			// bound to this descriptor, publishes it on _childrenLoad and returns its Task, so
			// loading finishes only when a LoadUnitsRequested subscriber completes it.
			_childrenLoadTask = new AsyncLazy(delegate
			{
				LoadStrippedUnitsTask loadStrippedUnitsTask = new LoadStrippedUnitsTask(this);
				_childrenLoad.OnNext(loadStrippedUnitsTask);
				return loadStrippedUnitsTask.Task;
			}, CancellationToken.None);
			// Runs after updateConfigProperties, so the sorter choice sees the unit's categories
			// and its Stripped flag.
			addPropertySorterIfNeeded();
			// Adds the camera attribute creator only when the unit's initial properties include
			// IpServerComponent; setProperties adds it later if that property arrives only with
			// the full set.
			if (configUnit.Properties.Any((PropertyDescriptor p) => (PropertyName)p.Id == PropertyName.IpServerComponent))
			{
				Extenders.Add(new AssociatedCameraAttributeCreator());
			}
			Extenders.Add(new MaximumStringLengthValidator());
			// Pending when any accepted child is stripped and not yet marked not found.
			ChildrenLoadPending = HasUnits((IConfigUnit u) => u.Stripped && !u.NotFound);
			Cleanup.Add(_units);
			// Subscribes to every child descriptor's Updated stream, seeded with an immediate
			// value. On each signal a full raw config unit for that uid is replaced by a
			// ConfigUnitSurrogate that keeps only identity, type, display id, stripped flag and a
			// surrogate subtree. SubscribeMany disposes the inner subscription when the child
			// leaves the cache.
			Cleanup.Add(_units.Connect(null, true).SubscribeMany((IUnitTypeDescriptor unit) => ((IBaseObjectDescriptor)unit).Updated.StartWith(ReactiveUnit.Default).Subscribe(delegate
			{
				if (_configUnits.TryGetValue(unit.Uid, out var value) && !value.Stripped && !(value is ConfigUnitSurrogate))
				{
					_configUnits[value.Uid] = ConfigUnitSurrogate.Transform(value);
				}
			})).Subscribe());
			// Disposing Cleanup also cancels the token handed to the builders.
			Cleanup.Add(Disposable.Create(delegate
			{
				_cancellation.Dispose();
			}));
		}

		public void CopyPropertiesValues(IUnitTypeDescriptor source)
		{
			// Does nothing when the source unit is of another type. The foreach casts each entry
			// from the source's GetProperties to PropertyDescriptorWrapper.
			if (Type != source.Type)
			{
				return;
			}
			foreach (PropertyDescriptorWrapper propertyDescriptorWrapper in ((ICustomTypeDescriptor)source).GetProperties())
			{
				if (!propertyDescriptorWrapper.Name.In(EXCLUDED_COPY_PROPERTY_NAMES))
				{
					CopyPropertyValue(propertyDescriptorWrapper);
				}
			}
		}

		public void CopyPropertyValue(ComponentPropertyDescriptor sourceProperty)
		{
			// Target properties are matched by name, so a source property with no namesake here is
			// ignored.
			PropertyDescriptorWrapper targetProperty = base.Properties.FirstOrDefault((PropertyDescriptorWrapper a) => a.Name == sourceProperty.Name);
			if (targetProperty == null)
			{
				return;
			}
			object value = targetProperty.GetValue(null);
			object sourceValue = sourceProperty.GetValue(null);
			// Equal values are skipped, so copying an identical value does not mark the property
			// as modified.
			if (!object.Equals(value, sourceValue))
			{
				// Null when the target has no matching config property, such as an extender-built one.
				PropertyDescriptor propertyDescriptor = ConfigProperties.FirstOrDefault((PropertyDescriptor p) => p.Id == targetProperty.Name);
				// An enum-constrained target takes the source value only when that value is one of
				// its items. For example, a value of 7 against items 1 and 2 is not copied. Any
				// other target, including one with no config property, takes the value
				// unconditionally.
				if (propertyDescriptor?.ConstraintsCase != PropertyDescriptor.ConstraintsOneofCase.EnumConstraint || (propertyDescriptor != null && propertyDescriptor.EnumConstraint.Items.Any((EnumerationConstraintsItem item) => sourceValue.Equals((object)item.Value))))
				{
					targetProperty.SetValue(null, sourceValue);
				}
			}
		}

		/// <summary>
		/// Set properties
		/// </summary>
		/// <param name="properties">collection of values of properties</param>
		public void SetProperties(IList<PropertyDescriptor> properties)
		{
			base.Log.Info($"The parameters of the unit '{Uid}' are obtained, count={properties.Count}");
			_isPropertiesAcquired = true;
			// When device additional data came first, its values override the incoming full set,
			// so the full set cannot wipe them out.
			if (_isDeviceAdditionalDataAcquired && _deviceAdditionalDataProperties != null)
			{
				properties = overrideWithDeviceAdditionalData(properties);
			}
			// When dynamic properties or device data are already merged in, the incoming entries
			// come first and existing entries with other ids are kept after them. Otherwise the
			// incoming set replaces ConfigProperties completely.
			bool partialPropertiesAcquired = _isDynamicPropertiesAcquired || _isDeviceAdditionalDataAcquired;
			setProperties(properties, partialPropertiesAcquired, partialPropertiesAcquired);
		}

		/// <summary>
		/// Set dynamic properties
		/// </summary>
		/// <param name="properties">collection of values of dynamic properties</param>
		public void SetDynamicProperties(IList<PropertyDescriptor> properties)
		{
			base.Log.Info($"The dynamic parameters of the unit '{Uid}' are obtained, count={properties?.Count ?? 0}");
			// A null list is only logged and changes nothing.
			if (properties != null)
			{
				_isDynamicPropertiesAcquired = true;
				// Incoming dynamic properties replace existing entries with the same id in place;
				// new ids are appended.
				setProperties(properties, mergeWithExisting: true);
			}
		}

		/// <summary>
		/// Set device additional data
		/// </summary>
		/// <param name="properties">collection of values of additional data properties</param>
		public void SetDeviceAdditionalData(IList<PropertyDescriptor> properties)
		{
			base.Log.Info($"The device additional data of the unit '{Uid}' are obtained, count={properties?.Count ?? 0}");
			if (properties != null)
			{
				// Kept for the overlay in SetProperties and also applied to the current list at
				// once.
				_isDeviceAdditionalDataAcquired = true;
				_deviceAdditionalDataProperties = properties;
				applyDeviceAdditionalData();
			}
		}

		/// <summary>
		/// Unlike setProperties, this writes the values into the existing descriptor objects in
		/// ConfigProperties. It then rebuilds the grid inside one update section.
		/// </summary>
		private void applyDeviceAdditionalData()
		{
			if (_deviceAdditionalDataProperties != null && _deviceAdditionalDataProperties.Any())
			{
				_isUpdatingProperties = true;
				BeginUpdate();
				try
				{
					updateConfigPropertyValues(_deviceAdditionalDataProperties);
					if (IsPropertyCollectionInitialized)
					{
						ResetProperties();
					}
				}
				finally
				{
					_isUpdatingProperties = false;
					EndUpdate();
				}
			}
		}

		/// <summary>
		/// Returns without change when either list is empty, so nothing is appended to an empty
		/// ConfigProperties. Otherwise ids are matched ignoring case. For existing [DisplayName]
		/// and incoming [displayname "A", Foo], DisplayName takes "A" and Foo is appended.
		/// </summary>
		private void updateConfigPropertyValues(IList<PropertyDescriptor> properties)
		{
			if (properties == null || !properties.Any() || ConfigProperties.IsNullOrEmpty())
			{
				return;
			}
			List<PropertyDescriptor> list = ConfigProperties.ToList();
			foreach (PropertyDescriptor sourceProperty in properties)
			{
				int index = list.FindIndex((PropertyDescriptor p) => string.Equals(p.Id, sourceProperty.Id, StringComparison.OrdinalIgnoreCase));
				if (index != -1)
				{
					// ToList copies only references, so this assignment changes the descriptor
					// object that ConfigProperties and any other holder share.
					list[index].Value = sourceProperty.Value;
					if (sourceProperty.DisplayValue != null)
					{
						list[index].DisplayValue = sourceProperty.DisplayValue;
					}
				}
				else
				{
					list.Add(sourceProperty);
				}
			}
			ConfigProperties = list;
		}

		/// <summary>
		/// Keeps the order of the incoming properties. Each one with a matching additional-data id
		/// is cloned and given the additional value, so the incoming objects stay unchanged;
		/// additional entries with no match are appended. For [A, B] and additional [b2, C], the
		/// result is [A, B with b2's value, C].
		/// </summary>
		private IList<PropertyDescriptor> overrideWithDeviceAdditionalData(IList<PropertyDescriptor> properties)
		{
			List<PropertyDescriptor> list = new List<PropertyDescriptor>(properties.Count + _deviceAdditionalDataProperties.Count);
			foreach (PropertyDescriptor property in properties)
			{
				PropertyDescriptor propertyDescriptor = _deviceAdditionalDataProperties.FirstOrDefault((PropertyDescriptor p) => string.Equals(p.Id, property.Id, StringComparison.OrdinalIgnoreCase));
				if (propertyDescriptor != null)
				{
					PropertyDescriptor propertyDescriptor2 = property.Clone();
					propertyDescriptor2.Value = propertyDescriptor.Value;
					if (propertyDescriptor.DisplayValue != null)
					{
						propertyDescriptor2.DisplayValue = propertyDescriptor.DisplayValue;
					}
					list.Add(propertyDescriptor2);
				}
				else
				{
					list.Add(property);
				}
			}
			foreach (PropertyDescriptor additionalProperty in _deviceAdditionalDataProperties)
			{
				if (!properties.Any((PropertyDescriptor p) => string.Equals(p.Id, additionalProperty.Id, StringComparison.OrdinalIgnoreCase)))
				{
					list.Add(additionalProperty);
				}
			}
			return list;
		}

		/// <summary>
		/// Only the first dynamic properties builder among the extenders is asked to retry.
		/// </summary>
		public void ReacquireDynamicPropertiesIfFailed()
		{
			((IDynamicPropertiesBuilder)Extenders.OfType<IDynamicPropertiesBuilder>().FirstOrDefault())?.RetryIfFailed();
		}

		/// <summary>
		/// Replaces the previous selection. Null or empty ids are dropped, and a null list simply
		/// clears the selection.
		/// </summary>
		public void ResetUnit(IReadOnlyList<string> operationIds)
		{
			_resetUnitOperationIds.Clear();
			if (operationIds != null)
			{
				_resetUnitOperationIds.AddRange(operationIds.Where((string id) => !((IEnumerable<char>)id).IsNullOrEmpty()));
			}
			// Lets HasChanges report Changed because of the selected reset operations.
			UpdateEditingStatus();
		}

		public IObservable<IChangeSet<IUnitTypeDescriptor, string>> WhenUnitsChanged(Func<IUnitTypeDescriptor, bool> predicate = null)
		{
			// A null predicate passes every child change.
			return _units.Connect(predicate);
		}

		public IObservable<ChangeConfigRequest> ChangeConfigRequested => _collectedChanges;

		public IObservable<LoadStrippedUnitsTask> LoadUnitsRequested => _childrenLoad;

		public bool IsRoot => !Parent.HasValue;

		public bool ShouldLoadChildren
		{
			get
			{
				return _shouldLoadChildren;
			}
			set
			{
				// Loading starts only on a change from false to true. The returned task is not
				// awaited, so the setter returns at once.
				bool startsLoading = !_shouldLoadChildren && value;
				SetAndRaise(ref _shouldLoadChildren, value, "ShouldLoadChildren");
				if (startsLoading)
				{
					EnsureChildrenLoaded();
				}
			}
		}

		public bool ChildrenLoadPending
		{
			get
			{
				return _childrenLoadPending;
			}
			set
			{
				SetAndRaise(ref _childrenLoadPending, value, "ChildrenLoadPending");
			}
		}

		/// <summary>
		/// Generates unit changes according to the modified UnitDescriptor's properties.
		/// </summary>
		public virtual void Save()
		{
			// Installs a fresh request only when none is in progress; a nested or concurrent call
			// returns without capturing anything.
			if (Interlocked.CompareExchange(ref _changeConfigRequest, new ChangeConfigRequest(), null) != null)
			{
				return;
			}
			try
			{
				CaptureChanges(_changeConfigRequest);
				// A request with nothing in it is not published.
				if (!_changeConfigRequest.IsEmpty)
				{
					_collectedChanges.OnNext(_changeConfigRequest);
				}
			}
			finally
			{
				// Cleared in finally, so a throwing subscriber does not block later saves.
				_changeConfigRequest = null;
			}
		}

		/// <summary>
		/// Fills the ChangeConfigRequest with parameters to be sent to the server.
		/// </summary>
		protected virtual void CaptureChanges(ChangeConfigRequest request)
		{
			Unit unit = new Unit
			{
				Uid = Uid,
				Type = Type
			};
			// A unit that was created and removed before any save produces no request entry.
			if (IsRemoving)
			{
				if (IsCreating)
				{
					return;
				}
				PrepareUnitRemoving(unit);
				request.Removed.Add(unit);
			}
			else
			{
				// An existing unit is sent only when its editing status is Changed.
				if (!IsCreating && base.EditingStatus != EditingStatus.Changed)
				{
					return;
				}
				foreach (PropertyDescriptorWrapper property in base.Properties)
				{
					if (!ShouldCaptureProperty(property))
					{
						continue;
					}
					IBaseObjectDescriptor supportEditingStatus = (property.WrappedProperty as IUnitPropertyDescriptor)?.ExpandableTypeDescriptor;
					// Every property is sent for a new unit. For an existing unit, a property is
					// sent when it, or the expandable object nested in it, was modified.
					if (property.IsModified() || IsCreating || (supportEditingStatus != null && supportEditingStatus.IsModified()))
					{
						Property property2 = CreateUnitProperty(property);
						// Writes the saved value back into the config descriptor so that later
						// grid rebuilds show it.
						PropertyDescriptor unitProperty = ConfigProperties.FirstOrDefault((PropertyDescriptor p) => p.Id == property.Name);
						if (unitProperty != null)
						{
							unitProperty.Value = property.Value;
						}
						// A group value is sent as an empty group, which the block below fills
						// with the modified child properties only.
						if (property.Value is PropertyDescriptorGroup)
						{
							property2.ValueProperties = new PropertyGroup();
						}
						unit.Properties.Add(property2);
						if ((PropertyName)property.Name == PropertyName.DisplayName)
						{
							// Clearing the cache makes the next fallback display name be computed
							// from the new value.
							DefaultDisplayName = null;
						}
						if (supportEditingStatus != null && property2.ValueCase == Property.ValueOneofCase.ValueProperties)
						{
							property2.ValueProperties.Properties.AddRange(supportEditingStatus.Properties.Where((PropertyDescriptorWrapper p) => p.IsModified()).Select(delegate(PropertyDescriptorWrapper childProperty)
							{
								Property childUnitProperty = CreateUnitProperty(childProperty);
								// Nested values are also written back into the matching child of
								// the config group, when it exists.
								PropertyDescriptor childConfigProperty = unitProperty?.ValueProperties?.Properties.FirstOrDefault((PropertyDescriptor p) => p.Id == childProperty.Name);
								if (childConfigProperty != null)
								{
									childConfigProperty.Value = childProperty.Value;
								}
								return childUnitProperty;
							}));
						}
					}
				}
				if (IsCreating)
				{
					Optional<IUnitTypeDescriptor> parent = Parent;
					// A new unit is nested under its parent's entry in Added. That entry is reused
					// when it is already there, so siblings created in one save share it.
					parent.IfHasValue(delegate(IUnitTypeDescriptor parentUnit)
					{
						Unit unit2 = request.Added.FirstOrDefault((Unit added) => added.Uid == parentUnit.Uid);
						if (unit2 == null)
						{
							unit2 = new Unit
							{
								Uid = parentUnit.Uid,
								Type = parentUnit.Type
							};
							request.Added.Add(unit2);
						}
						unit2.Units.Add(unit);
					});
					return;
				}
				// Reset operations are sent only for existing units, each as a separate entry with
				// this unit's uid.
				foreach (string resetUnitOperationId in _resetUnitOperationIds)
				{
					request.ResetUnits.Add(new ResetUnit
					{
						Uid = unit.Uid,
						OperationId = resetUnitOperationId
					});
				}
				request.Changed.Add(unit);
			}
		}

		/// <summary>
		/// Copies the values of modified top-level grid properties into ConfigProperties, so a
		/// rebuild of the grid keeps them. Nested values are not copied.
		/// </summary>
		internal void RememberModifiedConfigPropertyValues()
		{
			if (ConfigProperties.IsNullOrEmpty())
			{
				return;
			}
			foreach (PropertyDescriptorWrapper childProperty in base.Properties.Where((PropertyDescriptorWrapper p) => p.IsModified()))
			{
				PropertyDescriptor propertyDescriptor = ConfigProperties.FirstOrDefault((PropertyDescriptor p) => p.Id == childProperty.Name);
				if (propertyDescriptor != null)
				{
					propertyDescriptor.Value = childProperty.Value;
				}
			}
		}

		/// <summary>
		/// Hook for derived types to leave some grid properties out of CaptureChanges.
		/// </summary>
		protected virtual bool ShouldCaptureProperty(PropertyDescriptorWrapper property)
		{
			return true;
		}

		protected Property CreateUnitProperty(PropertyDescriptorWrapper property)
		{
			return new Property
			{
				Id = property.Name,
				Value = property.Value
			};
		}

		/// <summary>
		/// Stub method for an unit removal operation.
		/// It has be overridden in descendant classes to adopt an unit removing process.
		/// </summary>
		/// <param name="removed">removable property</param>
		protected virtual void PrepareUnitRemoving(Unit removed)
		{
		}

		/// <summary>
		/// Retrieves children of specified unit types.
		/// </summary>
		/// <param name="unitType">enumerable types of units</param>
		/// <returns>an array of found children</returns>
		public IUnitTypeDescriptor[] GetUnitsOfType(params UnitType[] unitType)
		{
			// Searches the child descriptors. HasUnitsOfType searches the raw config units, so the
			// two can disagree before descriptors are created.
			return Units.Where((IUnitTypeDescriptor u) => u.Type.In(unitType)).ToArray();
		}

		/// <summary>
		/// Checks if contains children of type specified.
		/// </summary>
		/// <param name="unitType">enumerable types of units</param>
		/// <returns>true if a child of specified type exists.</returns>
		public bool HasUnitsOfType(params UnitType[] unitType)
		{
			return _configUnits.Values.Any((IConfigUnit u) => unitType.Any((UnitType t) => (UnitType)u.Type == t));
		}

		/// <summary>
		/// Checks if contains children matching predicate.
		/// </summary>
		/// <param name="predicate">matching predicate</param>
		/// <returns>true if a children matching specified predicate</returns>
		public bool HasUnits(Predicate<IConfigUnit> predicate)
		{
			return _configUnits.Values.Any((IConfigUnit u) => predicate(u));
		}

		/// <summary>
		/// Checks if contains a child with specified uid.
		/// </summary>
		/// <param name="childUnitUid">unit unique identifier</param>
		/// <returns>true if a child with specified id exists.</returns>
		public bool ContainsUnit(string childUnitUid)
		{
			return _configUnits.Values.Any((IConfigUnit u) => u.Uid == childUnitUid);
		}

		/// <summary>
		/// Retrieves parent of specified type.
		/// </summary>
		/// <param name="parentType">parent type</param>
		/// <returns><see cref="T:DRAREREX.BusinessLayer.Contracts.Configuration.IUnitTypeDescriptor" /> of specified parent if exists. Otherwise null.</returns>
		public IUnitTypeDescriptor GetParentOfType(UnitType parentType)
		{
			// Walks up the parent chain and never checks this unit itself. For a chain A, then B
			// under A, then C under B, C asking for A's type gets A. Null is returned when no
			// ancestor has the type.
			if (!Parent.HasValue)
			{
				return null;
			}
			if (!(Parent.Value.Type == parentType))
			{
				return Parent.Value.GetParentOfType(parentType);
			}
			return Parent.Value;
		}

		public void SetChildNotFound(string childUnitUid)
		{
			IConfigUnit value;
			if (_configUnits.TryGetValue(childUnitUid, out value))
			{
				// Only marks the raw unit; ChildrenLoadPending changes the next time
				// UpdateChildrenLoading runs.
				value.NotFound = true;
			}
		}

		/// <summary>
		/// Ensures children are loaded asynchronously.
		/// </summary>
		/// <returns>A task that represents the asynchronous loading operation.</returns>
		public async Task EnsureChildrenLoaded()
		{
			// Concurrent or repeated callers share one load until Update resets the lazy task.
			await _childrenLoadTask;
		}

		/// <summary>
		/// Traverses the entire tree of nodes.
		/// </summary>
		/// <returns>An <see cref="T:System.Collections.Generic.IEnumerable`1" /> of the nodes in the tree.</returns>
		public IEnumerable<IUnitTypeDescriptor> Traverse()
		{
			return ((ITraversable)this).Traverse<IUnitTypeDescriptor>();
		}

		/// <summary>
		/// Breadth first traversal of the tree.
		/// </summary>
		/// <returns>An <see cref="T:System.Collections.Generic.IEnumerable`1" /> of the nodes in the tree.</returns>
		public IEnumerable<IUnitTypeDescriptor> TraverseBreadthFirst()
		{
			// Yields this node first and then each level in turn. For root A with children B and
			// C, and D under B, the order is A, B, C, D. Children are read as each node is
			// dequeued during enumeration.
			yield return this;
			Queue<IUnitTypeDescriptor> queue = new Queue<IUnitTypeDescriptor>((IEnumerable<IUnitTypeDescriptor>)Units);
			while (queue.Any())
			{
				IUnitTypeDescriptor next = queue.Dequeue();
				yield return next;
				foreach (IUnitTypeDescriptor u in next.Units)
				{
					queue.Enqueue(u);
				}
			}
		}

		IEnumerable<ITraversable> ITraversable.GetChildren()
		{
			// Supplies the child descriptors to the ITraversable traversal used by Traverse.
			return _units.Items;
		}

		public void EvaluateChildren(Action<ConcurrentDictionary<string, IConfigUnit>> action)
		{
			// Hands the live dictionary to the action, so its changes directly affect the child
			// queries and later SetChildren calls.
			action(_configUnits);
		}

		/// <summary>
		/// Set children units from accessor.
		/// </summary>
		/// <param name="transformFactory">units transform factory from IConfigUnit to IUnitTypeDescriptor</param>
		public void SetChildren(Func<IConfigUnit, IUnitTypeDescriptor> transformFactory)
		{
			UpdateChildren(delegate(ISourceUpdater<IUnitTypeDescriptor, string> updater)
			{
				// Load replaces the whole cache with one descriptor per current raw child unit,
				// produced by transformFactory.
				updater.Load(_configUnits.Values.Select(transformFactory));
			});
		}

		public void UpdateChildren(Action<ISourceUpdater<IUnitTypeDescriptor, string>> updateAction)
		{
			_units.Edit(updateAction);
			// Every edit of the children refreshes ChildrenLoadPending.
			UpdateChildrenLoading();
		}

		public void UpdateChildren(Action<ISourceUpdater<IUnitTypeDescriptor, string>, ConcurrentDictionary<string, IConfigUnit>> updateAction)
		{
			UpdateChildren(delegate(ISourceUpdater<IUnitTypeDescriptor, string> updater)
			{
				updateAction(updater, _configUnits);
			});
		}

		public void RemoveChildren(IEnumerable<IUnitTypeDescriptor> children)
		{
			UpdateChildren(delegate(ISourceUpdater<IUnitTypeDescriptor, string> updater)
			{
				updater.Remove(children);
			});
			(from uid in _configUnits.Keys
				where children.Any((IUnitTypeDescriptor ch) => ch.Uid == uid)
				select uid).ForEach(delegate(string r)
			{
				_configUnits.TryRemove(r, out var _);
			});
		}

		public void RemoveChild(IUnitTypeDescriptor child)
		{
			UpdateChildren(delegate(ISourceUpdater<IUnitTypeDescriptor, string> updater)
			{
				updater.Remove(child);
			});
			(from uid in _configUnits.Keys
				where uid == child.Uid
				select uid).ForEach(delegate(string r)
			{
				_configUnits.TryRemove(r, out var _);
			});
		}

		public override bool Equals(object other)
		{
			if (other == null)
			{
				return false;
			}
			if (other == this)
			{
				return true;
			}
			if (!(other is IUnitTypeDescriptor unitTypeDescriptor))
			{
				return false;
			}
			// Equality uses only Uid, so descriptors for one unit under different parents are
			// equal although their UniqueKey values differ. GetHashCode follows the same rule, and
			// both operators reach this method through object.Equals.
			return Uid == unitTypeDescriptor.Uid;
		}

		public override int GetHashCode()
		{
			return Uid.GetHashCode();
		}

		public static bool operator ==(UnitTypeDescriptor left, UnitTypeDescriptor right)
		{
			return object.Equals(left, right);
		}

		public static bool operator !=(UnitTypeDescriptor left, UnitTypeDescriptor right)
		{
			return !object.Equals(left, right);
		}

		public override void Dispose()
		{
			Cleanup.Dispose();
			base.Dispose();
		}

		protected override void CreateProperties(SourceCache<PropertyDescriptorWrapper, PropertyName> cache)
		{
			// Read before any descriptor is built, because CreateAttributes decides on read-only
			// attributes from it.
			_blockingConfiguration = (GetParentOfType(UnitType.DeviceIpint) as IIpDeviceUnitTypeDescriptor)?.BlockingConfiguration;
			cache.Edit(delegate(ISourceUpdater<PropertyDescriptorWrapper, PropertyName> updater)
			{
				correctCategories();
				foreach (PropertyDescriptor configProperty in ConfigProperties)
				{
					if ((PropertyName)configProperty.Id == PropertyName.DisplayId)
					{
						// The fallback display id and name are written into the config descriptors
						// themselves, so the grid shows the computed defaults.
						configProperty.Value = GetDisplayIdOrDefault(configProperty);
					}
					else if ((PropertyName)configProperty.Id == PropertyName.DisplayName)
					{
						configProperty.Value = GetDisplayNameOrDefault(configProperty);
					}
					ComponentPropertyDescriptor propertyDescriptor = CreatePropertyDescriptor(configProperty);
					// A null descriptor means that its creation failed and was logged; the
					// property is left out.
					if (propertyDescriptor != null)
					{
						AddObjectProperty(updater, propertyDescriptor);
					}
				}
				List<ComponentPropertyDescriptor> List = new List<ComponentPropertyDescriptor>();
				// Properties from IPropertyBuilder extenders are added after all config
				// properties.
				BuildExtraProperties(List);
				foreach (ComponentPropertyDescriptor item in List)
				{
					AddObjectProperty(updater, item);
				}
			});
			RaisePropertiesInitialized();
		}

		private void correctCategories()
		{
			// Maps each config property's category through the category manager; nothing changes
			// when no categories are defined.
			if (_categories.IsNullOrEmpty() || _categoryManager == null)
			{
				return;
			}
			foreach (PropertyDescriptor configProperty in ConfigProperties)
			{
				configProperty.Category = _categoryManager.CorrectCategory(configProperty.Category);
			}
		}

		public override void AcquireProperties()
		{
			// Returns while a property update is running or when this unit's type is rejected.
			if (_isUpdatingProperties || !acceptUnitType(Type))
			{
				return;
			}
			// As the base does: the grid's properties are made from the properties at hand, and remade when the
			// builders bring the rest.
			InitializeProperties();
			if (!_isPropertiesAcquired)
			{
				((IConfigUnitPropertiesBuilder)Extenders.OfType<IConfigUnitPropertiesBuilder>().FirstOrDefault())?.AcquireProperties(this, _cancellation.Token);
			}
			// For a DeviceIpint unit this is its own Enabled config property; for any other unit
			// it is the Enabled value of the nearest DeviceIpint ancestor. Either one defaults to
			// true when missing.
			_acquiringDynamicPropertiesAvailable = ((Type != UnitType.DeviceIpint) ? (GetParentOfType(UnitType.DeviceIpint) as IIpDeviceUnitTypeDescriptor)?.Enabled ?? true : (ConfigProperties.FirstOrDefault((PropertyDescriptor p) => (PropertyName)p.Id == PropertyName.Enabled)?.ValueBool ?? true));
			// Each builder is asked only for the part that has not arrived yet, with the shared
			// cancellation token.
			if (!_isDynamicPropertiesAcquired)
			{
				((IDynamicPropertiesBuilder)Extenders.OfType<IDynamicPropertiesBuilder>().FirstOrDefault())?.AcquireDynamicProperties(this, _cancellation.Token);
			}
			if (!_isDeviceAdditionalDataAcquired)
			{
				((IDeviceAdditionalDataBuilder)Extenders.OfType<IDeviceAdditionalDataBuilder>().FirstOrDefault())?.AcquireDeviceAdditionalData(this, _cancellation.Token);
			}
		}

		public override Task AcquirePropertiesAsync()
		{
			if (_isUpdatingProperties || !acceptUnitType(Type) || _isPropertiesAcquired)
			{
				return Task.CompletedTask;
			}
			// Covers only the main property set; without a properties builder it completes at
			// once.
			return ((IConfigUnitPropertiesBuilder)Extenders.OfType<IConfigUnitPropertiesBuilder>().FirstOrDefault())?.AcquirePropertiesAsync(this, _cancellation.Token) ?? Task.CompletedTask;
		}

		public override void ResetProperty(string propertyName)
		{
			using (CreateUpdateSection())
			{
				base.PropertiesCache.Edit(delegate(ISourceUpdater<PropertyDescriptorWrapper, PropertyName> updater)
				{
					ResetProperty(updater, propertyName);
				});
				// Called once after the edit, which is why the change notification inside passes
				// fireEditingStatusUpdate false.
				UpdateEditingStatus();
			}
		}

		protected virtual void ResetProperty(ISourceUpdater<PropertyDescriptorWrapper, PropertyName> updater, string propertyName)
		{
			// Rebuilds the grid entry from its config descriptor; a name with no config property
			// leaves the grid unchanged.
			PropertyDescriptor propertyDescriptor = ConfigProperties.FirstOrDefault((PropertyDescriptor p) => p.Id == propertyName);
			if (propertyDescriptor != null)
			{
				AddObjectProperty(updater, CreatePropertyDescriptor(propertyDescriptor));
				updater.Lookup((PropertyName)propertyName).IfHasValue(delegate(PropertyDescriptorWrapper p)
				{
					OnObjectPropertyChanged(p, fireEditingStatusUpdate: false);
				});
			}
		}

		protected override IList<ComponentPropertyDescriptor> GetObjectPropertiesCollection()
		{
			// Grid properties are built only through the cache-based CreateProperties, so the
			// list-based path throws.
			throw new NotSupportedException();
		}

		protected virtual void BuildExtraProperties(List<ComponentPropertyDescriptor> properties)
		{
			Extenders.OfType<IPropertyBuilder>().ForEach(delegate(IPropertyBuilder builder)
			{
				builder.Build(properties);
			});
		}

		/// <summary>
		/// Adds an editor and a converter for HSV colour ranges, fonts and colours, and a
		/// 1024-character limit for the display name and id. A MetaValue attribute makes the
		/// property read-only while blocking configuration is known.
		/// </summary>
		protected virtual void CreateAttributes(PropertyDescriptor property, List<Attribute> attributes)
		{
			if (attributes == null)
			{
				attributes = new List<Attribute>();
			}
			if ((PropertyType)property.Type == PropertyType.HsvColorRange)
			{
				attributes.AddRange(new Attribute[2]
				{
					new EditorAttribute(typeof(HsvColorTypeEditor), typeof(UITypeEditor)),
					new TypeConverterAttribute(typeof(HsvColorTypeConverter))
				});
			}
			else if ((PropertyType)property.Type == PropertyType.Font)
			{
				attributes.AddRange(new Attribute[1]
				{
					new TypeConverterAttribute(typeof(FontConverter))
				});
			}
			else if ((PropertyType)property.Type == PropertyType.Color)
			{
				attributes.AddRange(new Attribute[2]
				{
					new EditorAttribute(typeof(ColorTypeEditor), typeof(UITypeEditor)),
					new TypeConverterAttribute(typeof(ColorConverter))
				});
			}
			if (property.Id.In((string)PropertyName.DisplayName, (string)PropertyName.DisplayId))
			{
				attributes.Add(new MaximumStringLengthAttribute(1024));
			}
			if (property.Attributes.Any((PropertyAttribute a) => a.AttributeCase == PropertyAttribute.AttributeOneofCase.MetaValue) && _blockingConfiguration.HasValue)
			{
				AddReadonlyAttribute(attributes);
			}
			bool hasCountries = property.Attributes.Any((PropertyAttribute a) => a.AttributeCase == PropertyAttribute.AttributeOneofCase.Countries);
			PropertyAttribute propertyAttribute = property.Attributes.FirstOrDefault((PropertyAttribute a) => a.AttributeCase == PropertyAttribute.AttributeOneofCase.Reference);
			// With Countries and Reference attributes, a linked list editor with reference
			// settings is used. Countries alone uses a string list editor, or the country editor
			// for the Countries property, and Reference alone uses a single linked editor. The
			// countries cases set an empty list when StringListValue is null.
			if (hasCountries && propertyAttribute != null)
			{
				attributes.Add(new TypeConverterAttribute(typeof(LinkedAcfaListConverter)));
				attributes.Add(new EditorAttribute(typeof(LinkedAcfaListEditor), typeof(UITypeEditor)));
				attributes.Add(new LinkedAcfaEditorSettingsAttribute(Domain, AccessPoint, propertyAttribute.Reference.Constraints.ScopeInternalType, propertyAttribute.Reference.Constraints.CriteriaTypes.ToList()));
				property.StringListValue = property.StringListValue ?? new StringListValue();
			}
			else if (hasCountries)
			{
				attributes.Add(new TypeConverterAttribute(typeof(StringListValueConverter)));
				attributes.Add(new EditorAttribute(((PropertyName)property.Id != PropertyName.Countries) ? typeof(StringListValueEditor) : typeof(CountryListValueEditor), typeof(UITypeEditor)));
				property.StringListValue = property.StringListValue ?? new StringListValue();
			}
			else if (propertyAttribute != null)
			{
				attributes.Add(new TypeConverterAttribute(typeof(LinkedAcfaConverter)));
				attributes.Add(new EditorAttribute(typeof(LinkedAcfaEditor), typeof(UITypeEditor)));
				attributes.Add(new LinkedAcfaEditorSettingsAttribute(Domain, AccessPoint, propertyAttribute.Reference.Constraints.ScopeInternalType, propertyAttribute.Reference.Constraints.CriteriaTypes.ToList()));
			}
			// Extender creators run last, so their attributes come after the built-in ones.
			Extenders.OfType<IAttributesCreator>().ForEach(delegate(IAttributesCreator setter)
			{
				setter.AddAttributes(property.Id, attributes);
			});
		}

		/// <summary>
		/// Create property descriptor from property.
		/// </summary>
		/// <param name="property"><see cref="T:Norvivio.Bl.Config.PropertyDescriptor" /></param>
		/// <param name="attributes">property attributes</param>
		/// <returns>a new PropertyDescriptor instance or null.</returns>
		public virtual ComponentPropertyDescriptor CreatePropertyDescriptor(PropertyDescriptor property, List<Attribute> attributes = null)
		{
			// Any failure while building attributes or the descriptor is logged and gives null;
			// callers skip null results.
			try
			{
				if (attributes == null)
				{
					attributes = new List<Attribute>();
				}
				CreateAttributes(property, attributes);
				return _propertyDescriptorFactoryMethod.CreatePropertyDescriptor(property, attributes);
			}
			catch (Exception ex)
			{
				base.Log.Error(ex, "");
				return null;
			}
		}

		protected override void AddObjectProperty(ISourceUpdater<PropertyDescriptorWrapper, PropertyName> updater, PropertyDescriptorWrapper objectProperty)
		{
			base.AddObjectProperty(updater, objectProperty);
			// The events of a nested expandable object are forwarded to this descriptor: property
			// changes, Updated signals observed on the default scheduler, and editing status
			// changes.
			if (objectProperty.WrappedProperty is UnitPropertyDescriptor unitPropertyDescriptor && unitPropertyDescriptor.ExpandableTypeDescriptor != null)
			{
				unitPropertyDescriptor.ExpandableTypeDescriptor.ObjectPropertyChanged += (sender, e) => base.OnObjectPropertyChanged(e);
				unitPropertyDescriptor.ExpandableTypeDescriptor.Updated.ObserveOnDefault().Subscribe(delegate
				{
					base.OnUpdated();
				});
				SubscribeToEditingStatusChangedOf(unitPropertyDescriptor.ExpandableTypeDescriptor);
			}
		}

		protected override EditingStatus HasChanges()
		{
			// Statuses are combined with bitwise OR. An Invalid result from the base or from any
			// nested expandable object is returned at once.
			EditingStatus editingStatus = base.HasChanges();
			if (editingStatus == EditingStatus.Invalid)
			{
				return editingStatus;
			}
			foreach (PropertyDescriptorWrapper property in base.Properties)
			{
				if (property.WrappedProperty is UnitPropertyDescriptor unitPropertyDescriptor && unitPropertyDescriptor.ExpandableTypeDescriptor != null)
				{
					editingStatus |= unitPropertyDescriptor.ExpandableTypeDescriptor.EditingStatus;
					if (editingStatus == EditingStatus.Invalid)
					{
						break;
					}
				}
			}
			if (editingStatus == EditingStatus.Invalid)
			{
				return editingStatus;
			}
			// A pending reset selection makes the unit count as Changed even when no property was
			// edited.
			if (!_resetUnitOperationIds.IsNullOrEmpty())
			{
				editingStatus |= EditingStatus.Changed;
			}
			return editingStatus;
		}

		public override void Update(object wrappedObject)
		{
			// Ignores anything that is not a config unit and keeps the current display mode.
			if (wrappedObject is IConfigUnit configUnit)
			{
				Update(configUnit, DisplayMode);
			}
		}

		public virtual void Update(IConfigUnit configUnit, EUnitDisplayMode displayMode = EUnitDisplayMode.EUnitDisplayMode_DoNotCare)
		{
			// The pending flag is read before the refresh so that a change from false to true can
			// be detected below.
			bool childrenLoadPending = ChildrenLoadPending;
			updateConfigProperties(configUnit, displayMode);
			addPropertySorterIfNeeded();
			DefaultDisplayName = null;
			DisplayMode = displayMode;
			_units.Edit(delegate(ISourceUpdater<IUnitTypeDescriptor, string> updater)
			{
				// Removes child descriptors whose uids are no longer among the unit's children.
				// Descriptors for new children are not created here.
				List<string> list = updater.Keys.Except(configUnit.Units.Select((IConfigUnit u) => u.Uid)).ToList();
				updater.RemoveKeys(list);
			});
			UpdateChildrenLoading();
			// Resets the lazy load when it was never started or when a child load became pending.
			// The next EnsureChildrenLoaded then publishes a fresh request; in every other case a
			// finished load is kept.
			if (!_childrenLoadTask.IsValueCreated || (!childrenLoadPending && ChildrenLoadPending))
			{
				_childrenLoadTask.Reset();
			}
			if (!IsPropertyCollectionInitialized)
			{
				base.OnUpdated();
			}
			ResetProperties();
		}

		public override void ResetProperties()
		{
			// Rebuilding the grid discards any reset operations chosen through ResetUnit.
			_resetUnitOperationIds.Clear();
			base.ResetProperties();
		}

		protected virtual void AddReadonlyAttribute(List<Attribute> attributes)
		{
			// Reads Value directly and so depends on the caller's HasValue check in
			// CreateAttributes.
			attributes.Add(new ReadOnlyAttribute(_blockingConfiguration.Value));
		}

		public virtual void UpdateChildrenLoading()
		{
			// Recomputes the pending flag from the raw child units; the setter raises a change
			// notification.
			ChildrenLoadPending = HasUnits((IConfigUnit u) => u.Stripped && !u.NotFound);
		}

		protected string GetDisplayIdOrDefault()
		{
			PropertyDescriptor property = ConfigProperties.FirstOrDefault((PropertyDescriptor p) => (PropertyName)p.Id == PropertyName.DisplayId);
			return GetDisplayIdOrDefault(property);
		}

		/// <summary>
		/// Numbers become strings with ToString, so a ValueInt32 of 5 gives "5". An empty or
		/// missing value falls back to the config unit's display id and then to "". Value kinds not
		/// listed throw InvalidOperationException.
		/// </summary>
		protected virtual string GetDisplayIdOrDefault(PropertyDescriptor property)
		{
			string result = null;
			if (property != null)
			{
				result = property.ValueCase switch
				{
					PropertyDescriptor.ValueOneofCase.ValueInt32 => property.ValueInt32.ToString(), 
					PropertyDescriptor.ValueOneofCase.ValueDouble => property.ValueDouble.ToString(), 
					PropertyDescriptor.ValueOneofCase.ValueInt64 => property.ValueInt64.ToString(), 
					PropertyDescriptor.ValueOneofCase.ValueUint64 => property.ValueUint64.ToString(), 
					PropertyDescriptor.ValueOneofCase.ValueString => property.ValueString, 
					PropertyDescriptor.ValueOneofCase.None => null, 
					_ => throw new InvalidOperationException(), 
				};
			}
			if (!((IEnumerable<char>)result).IsNullOrEmpty())
			{
				return result;
			}
			return ConfigDisplayId ?? "";
		}

		protected virtual string GetDisplayNameOrDefault()
		{
			if (DefaultDisplayName != null)
			{
				return DefaultDisplayName;
			}
			PropertyDescriptor property = ConfigProperties.FirstOrDefault((PropertyDescriptor p) => (PropertyName)p.Id == PropertyName.DisplayName);
			return GetDisplayNameOrDefault(property);
		}

		protected virtual string GetDisplayNameOrDefault(PropertyDescriptor property)
		{
			if (DefaultDisplayName != null)
			{
				return DefaultDisplayName;
			}
			// Uses the property's string, then the config unit's display name, then the naming
			// service's default for this unit type, and finally an empty string.
			string text = ((property == null || ((IEnumerable<char>)property.ValueString).IsNullOrEmpty()) ? ConfigDisplayName : property.ValueString);
			if (string.IsNullOrEmpty(text) && ObjectNamingService.DefaultUnitDisplayNames.TryGetValue(Type, out var value) && !string.IsNullOrEmpty(value))
			{
				text = value;
			}
			// The result is cached, so later calls return it until Update or a saved DisplayName
			// change clears the cache.
			DefaultDisplayName = text ?? string.Empty;
			return DefaultDisplayName;
		}

		private string composeAccessPoint(IConfigUnit configUnit)
		{
			if (!string.IsNullOrEmpty(configUnit.AccessPoint))
			{
				// An empty access point from the config unit falls back to Uid.
				return configUnit.AccessPoint;
			}
			return Uid;
		}

		private void addPropertySorterIfNeeded()
		{
			// A stripped unit gets no sorter, and an existing sorter is never replaced, so
			// categories that change later do not switch the sorter type.
			if (Stripped || Extenders.OfType<IPropertySorter>().Any())
			{
				return;
			}
			if (_categories.IsNullOrEmpty())
			{
				Extenders.Add(new UnitPropertySorter());
			}
			else
			{
				Extenders.Add(new DefaultPropertySorter());
			}
		}

		private void updateConfigProperties(IConfigUnit configUnit, EUnitDisplayMode displayMode)
		{
			ConfigName = (ConfigName)configUnit.ConfigName;
			Stripped = configUnit.Stripped;
			Etag = configUnit.ConfigEtag;
			ConfigDisplayId = configUnit.DisplayId;
			ConfigDisplayName = configUnit.DisplayName;
			Status = configUnit.Status;
			FactoryTypes = configUnit.FactoryTypes?.Select((string fType) => (UnitType)fType).ToList() ?? new List<UnitType>();
			ResetOperations = configUnit.ResetOperations;
			// The child dictionary is rebuilt from scratch, so surrogates and not-found marks from
			// earlier rounds are dropped.
			_configUnits.Clear();
			(configUnit.Units?.ToList() ?? new List<IConfigUnit>()).Where((IConfigUnit u) => acceptUnitType((UnitType)u.Type)).ForEach(delegate(IConfigUnit unit)
			{
				_configUnits[unit.Uid] = unit;
			});
			Categories = configUnit.PropertyCategory?.Categories?.Select((PropertyCategoryDescriptor.Types.Category cat) => new CategoryDescriptor(cat)).ToList<ICategoryDescriptor>() ?? new List<ICategoryDescriptor>();
			// Before full acquisition, in DoNotCare mode or with the Overlay flag, the property
			// list is replaced. In any other case the new values are written into the existing
			// descriptors and any parts already acquired are requested again.
			if (!_isPropertiesAcquired || displayMode == EUnitDisplayMode.EUnitDisplayMode_DoNotCare || (displayMode & EUnitDisplayMode.EUnitDisplayMode_Overlay) != 0)
			{
				loadProperties(configUnit);
				return;
			}
			updateConfigPropertyValues(CreateConfigProperties(configUnit));
			if (_isDynamicPropertiesAcquired || _isDeviceAdditionalDataAcquired)
			{
				reacquireAdditionalAndDynamicProperties();
			}
		}

		protected virtual IList<PropertyDescriptor> CreateConfigProperties(IConfigUnit configUnit)
		{
			IEnumerable<string> propertyNames = LOAD_PROPERTY_NAMES.Concat(LoadPropertyNames);
			// Keeps everything after full acquisition; before that only ids found in the load
			// names, compared case-sensitively.
			return configUnit.Properties.Where((PropertyDescriptor property) => _isPropertiesAcquired || propertyNames.Contains(property.Id)).ToList();
		}

		private void loadProperties(IConfigUnit configUnit)
		{
			ConfigProperties = CreateConfigProperties(configUnit);
			reacquireAdditionalAndDynamicProperties();
		}

		private void reacquireAdditionalAndDynamicProperties()
		{
			// If any part was already acquired, or dynamic acquisition is unavailable, the dynamic
			// and device data state is cleared and AcquireProperties requests them again.
			// Otherwise only a failed dynamic acquisition is retried.
			if (_isDynamicPropertiesAcquired || _isDeviceAdditionalDataAcquired || _isPropertiesAcquired || !_acquiringDynamicPropertiesAvailable)
			{
				_isDynamicPropertiesAcquired = false;
				_isDeviceAdditionalDataAcquired = false;
				_deviceAdditionalDataProperties = null;
				AcquireProperties();
			}
			else
			{
				ReacquireDynamicPropertiesIfFailed();
			}
		}

		private bool acceptUnitType(UnitType type)
		{
			// An empty rejection list accepts every type.
			return !UnacceptableUnitTypes.Any() || !type.In(UnacceptableUnitTypes);
		}

		private void setProperties(IList<PropertyDescriptor> properties, bool mergeWithExisting = true, bool reorderMergedWithIncoming = false)
		{
			// An empty or null input leaves everything unchanged. Ids are compared ignoring case.
			// For existing [A, B] and incoming [b2, C], merging with reordering gives [b2, C, A],
			// merging alone gives [A, b2, C], and replacing gives [b2, C].
			if (properties == null || !Enumerable.Any(properties))
			{
				return;
			}
			_isUpdatingProperties = true;
			BeginUpdate();
			try
			{
				List<PropertyDescriptor> list;
				if (mergeWithExisting && reorderMergedWithIncoming)
				{
					HashSet<string> incomingIds = new HashSet<string>(properties.Select((PropertyDescriptor p) => p.Id), StringComparer.OrdinalIgnoreCase);
					list = Enumerable.ToList(properties);
					if (!ConfigProperties.IsNullOrEmpty())
					{
						list.AddRange(ConfigProperties.Where((PropertyDescriptor existing) => !incomingIds.Contains(existing.Id)));
					}
				}
				else
				{
					list = (mergeWithExisting ? ConfigProperties.ToList() : new List<PropertyDescriptor>());
					ExpressionEqualityComparer<PropertyDescriptor> comparer = new ExpressionEqualityComparer<PropertyDescriptor>((PropertyDescriptor x, PropertyDescriptor y) => string.Equals(x.Id, y.Id, StringComparison.OrdinalIgnoreCase));
					foreach (PropertyDescriptor prop in properties)
					{
						int index = list.IndexOf(prop, comparer);
						if (index != -1)
						{
							list[index] = prop;
						}
						else
						{
							list.Add(prop);
						}
					}
				}
				ConfigProperties = list;
				if (!Extenders.OfType<AssociatedCameraAttributeCreator>().Any() && Enumerable.Any(ConfigProperties, (PropertyDescriptor p) => (PropertyName)p.Id == PropertyName.IpServerComponent))
				{
					Extenders.Add(new AssociatedCameraAttributeCreator());
				}
				// The grid is rebuilt only if it already exists; otherwise it is built later from
				// the new list.
				if (IsPropertyCollectionInitialized)
				{
					ResetProperties();
				}
			}
			finally
			{
				_isUpdatingProperties = false;
				EndUpdate();
			}
		}

		/// <summary>
		/// The explicit IDynamicProperties members forward to the base implementation.
		/// </summary>
		bool IDynamicProperties.IsAcquiringDynamicProperties => base.IsAcquiringDynamicProperties;

		event EventHandler IDynamicProperties.AcquiringDynamicPropertiesStarted
		{
			add
			{
				AcquiringDynamicPropertiesStarted += value;
			}
			remove
			{
				AcquiringDynamicPropertiesStarted -= value;
			}
		}

		event EventHandler IDynamicProperties.AcquiringDynamicPropertiesEnded
		{
			add
			{
				AcquiringDynamicPropertiesEnded += value;
			}
			remove
			{
				AcquiringDynamicPropertiesEnded -= value;
			}
		}

		void IDynamicProperties.BeginAcquiringDynamicProperties()
		{
			BeginAcquiringDynamicProperties();
		}

		void IDynamicProperties.EndAcquiringDynamicProperties()
		{
			EndAcquiringDynamicProperties();
		}

		/// <summary>
		/// Minimal IConfigUnit that keeps only uid, display id, type, stripped flag and child
		/// units, with empty property lists. It replaces a full child config unit once that child
		/// has a descriptor.
		/// </summary>
		private class ConfigUnitSurrogate : IConfigUnit, ITraversable
		{
			public string Uid { get; set; }

			public string DisplayId { get; set; }

			public string Type { get; set; }

			public bool Stripped { get; set; }

			public bool NotFound { get; set; }

			public IList<IConfigUnit> Units { get; set; }

			public IList<PropertyDescriptor> Properties { get; set; } = new List<PropertyDescriptor>();

			public IList<PropertyDescriptor> Traits { get; set; } = new List<PropertyDescriptor>();

			public IList<PropertyDescriptor> DestructionArgs { get; set; } = new List<PropertyDescriptor>();

			public IList<ResetConfigurationOperation> ResetOperations { get; set; } = new List<ResetConfigurationOperation>();

			public IList<string> FactoryTypes { get; set; } = new List<string>();

			public string AccessPoint { get; set; }

			public string DisplayName { get; set; }

			public string ConfigName { get; set; }

			public EUnitStatus Status { get; set; }

			public string ConfigEtag { get; set; }

			public PropertyCategoryDescriptor PropertyCategory { get; set; }

			/// <summary>
			/// Converts the whole subtree recursively, and a null unit gives null. NotFound is not
			/// copied, so it starts as false.
			/// </summary>
			public static IConfigUnit Transform(IConfigUnit unit)
			{
				if (unit != null)
				{
					ConfigUnitSurrogate surrogate = new ConfigUnitSurrogate
					{
						Uid = unit.Uid,
						Type = unit.Type,
						DisplayId = unit.DisplayId,
						Stripped = unit.Stripped
					};
					surrogate.Units = unit.Units?.Select(u => Transform(u)).ToList() ?? new List<IConfigUnit>();
					return surrogate;
				}
				return null;
			}

			/// <summary>
			/// Copies the fields and a new list of the same child unit objects, which are not
			/// cloned.
			/// </summary>
			public IConfigUnit Clone()
			{
				ConfigUnitSurrogate obj = new ConfigUnitSurrogate
				{
					Uid = Uid,
					DisplayId = DisplayId,
					Type = Type,
					Stripped = Stripped
				};
				ConfigUnitSurrogate configUnitSurrogate = obj;
				IList<IConfigUnit> units = Units;
				configUnitSurrogate.Units = ((units != null) ? units.ToList() : null);
				return obj;
			}

			public T GetPropertyValue<T>(string propertyName)
			{
				// Holds no property values, so any lookup throws.
				throw new NotSupportedException();
			}

			IEnumerable<ITraversable> ITraversable.GetChildren()
			{
				// Exposes the child units to ITraversable traversal.
				return Units;
			}
		}
	}
}
