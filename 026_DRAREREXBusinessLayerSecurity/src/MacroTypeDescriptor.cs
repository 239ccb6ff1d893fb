/*
 * Builds a property-grid model of a role's macro permissions: a default macro access value plus
 * one expandable property per macro mode, each holding one descriptor per macro permission.
 * Permissions for the role's macro entities flow from the root container's security manager into
 * EntityPermissions. They become MacroPropertyDescriptor items in a cache keyed by name, are
 * grouped by macro mode, and each group becomes a MacroModePropertyDescriptor in the property
 * cache. Nested mode descriptors push their summary value, property changes and editing status
 * back up, and GetEntityPermissions walks the same tree to gather permissions. Loading is skipped
 * while an entity is being created, and SetInitialPermissions affects only descriptors built after
 * it is called.
 */
using Norvivio.Bl.Logic;
using Norvivio.Bl.Security;
using DynamicData;
using DynamicData.Kernel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Contracts.Security.Permissions;
using DRAREREX.BusinessLayer.Security.Converters;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Security
{

	#region Namespace Declarations

	using System.ComponentModel;

	#endregion

	/// <summary>Управляет параметрами макросов для дескриптора свойства доступа.</summary>
	public sealed class MacroTypeDescriptor : BaseMacroTypeDescriptor, IMacroTypeDescriptor
	{
		/// <summary>
		/// Supplies the SecurityManager whose EntityPermissions feed this descriptor.
		/// </summary>
		private readonly IRootContainer _root;
		/// <summary>
		/// Each SerialDisposable disposes its previous subscription when a new one is assigned, and
		/// all three are disposed with Cleanup.
		/// </summary>
		private readonly SerialDisposable _macrosSubscription = new SerialDisposable();
		private readonly SerialDisposable _permissionsSubscription = new SerialDisposable();
		private readonly SerialDisposable _entityPermissionsLoadSubscription = new SerialDisposable();

		/// <summary>
		/// Prevents a second load subscription for the same property cache; CreatePropertyCache
		/// clears it.
		/// </summary>
		private bool _entityPermissionsLoaded;

		/// <summary>
		/// Source of the grouped mode properties; it is assigned only in CreatePropertyCache, which
		/// CreateProperties relies on.
		/// </summary>
		private SourceCache<MacroPropertyDescriptor, string> _macroPermissionProperties;
		/// <summary>
		/// Override for the default access of a restricted role; when null, the role's global
		/// default is used.
		/// </summary>
		private EMacrosAccess? _defaultMacroAccess;
		/// <summary>
		/// Cloned snapshot whose entries replace live permissions for matching entities when
		/// descriptors are built.
		/// </summary>
		private IReadOnlyCollection<IEntityPermission>? _initialPermissions;

		/// <summary>Инициализирует новый экземпляр класса <see cref="MacroTypeDescriptor" />.</summary>
		/// <param name="isCreating">Признак создания сущности.</param>
		/// <param name="role">Владелец политики доступа.</param>
		/// <param name="isReadOnly">Признак доступности только для чтения.</param>
		/// <param name="root">Корневой интерфейс системы.</param>
		public MacroTypeDescriptor(bool isCreating, IRole role, bool isReadOnly, IRootContainer root)
			: base(isCreating, role, isReadOnly)
		{
			_root = root;

			// Gives EntityPermissions a value from construction on; CreatePropertyCache swaps in a
			// fresh cache.
			EntityPermissions = new SourceCache<IEntityPermission, ISecuredEntity>(p => p.Entity);

			Cleanup.Add(_macrosSubscription);
			Cleanup.Add(_permissionsSubscription);
			Cleanup.Add(_entityPermissionsLoadSubscription);

			InitializeProperties();
		}

		/// <summary>
		/// Starts the security-manager subscription at most once per property cache. The flag is
		/// set before subscribing, and a rebuilt cache clears it so that permissions load again.
		/// Does nothing after disposal or while the entity is being created.
		/// </summary>
		public void EnsureEntityPermissionsLoaded()
		{
			if (_entityPermissionsLoaded || IsDisposed || IsCreating)
			{
				return;
			}

			_entityPermissionsLoaded = true;
			subscribeEntityPermissions();
		}

		#region IMacroTypeDescriptor implemetation

		/// <inheritdoc cref="IMacroTypeDescriptor.DefaultMacroAccess" />
		public EMacrosAccess DefaultMacroAccess
		{
			// Reads the grid's current value rather than the stored override, so it reflects user
			// edits.
			get => PermissionFactory.Instance.GetMacroAccess(GetPropertyValue<MacroAccess>(PropertyName.DefaultMacroAccess));
			// Only stores the override; the grid value changes when the property is next created
			// or reset through getDefaultMacroAccess.
			set => _defaultMacroAccess = value;
		}

		/// <summary>Возвращает разрешения макросов.</summary>
		/// <param name="onlyModified">Признак необходимости сбора только изменённых разрешений.</param>
		/// <returns>Разрешения макросов.</returns>
		public IReadOnlyCollection<IEntityPermission> GetEntityPermissions(bool onlyModified = false)
		{
			return collectEntityPermissions(onlyModified);
		}

		public void SetInitialPermissions(IEnumerable<IEntityPermission> entityPermissions)
		{
			// Entries are cloned into an array, so later changes to the source sequence do not
			// affect it; descriptors that already exist keep their permissions.
			_initialPermissions = entityPermissions.Select(permission => permission.Clone()).ToArray();
		}

		#endregion

		/// <summary>
		/// Walks only top-level wrappers around MacroModePropertyDescriptor; the default access
		/// property contributes nothing.
		/// </summary>
		private List<IEntityPermission> collectEntityPermissions(bool onlyModified)
		{
			var entityPermissions = new List<IEntityPermission>();

			foreach (var property in Properties)
			{
				if (property.WrappedProperty is not MacroModePropertyDescriptor macroModeProperty)
				{
					continue;
				}

				collectPermissions(macroModeProperty.ModeTypeDescriptor, entityPermissions, onlyModified);
			}

			return entityPermissions;
		}

		/// <summary>
		/// Recurses through MacroGroupPropertyDescriptor levels and adds the EntityPermission of
		/// each MacroPropertyDescriptor leaf in traversal order.
		/// </summary>
		private void collectPermissions(IBaseObjectDescriptor descriptor, List<IEntityPermission> entityPermissions, bool onlyModified)
		{
			foreach (PropertyDescriptorWrapper property in descriptor.Properties)
			{
				PropertyDescriptor itemDescriptor = property.WrappedProperty;

				if (itemDescriptor is MacroPropertyDescriptor itemDescriptorFI)
				{
					// The filter tests each leaf's own wrapper, so an unmodified leaf is skipped
					// even inside a modified group.
					if (onlyModified && !property.IsModified())
					{
						continue;
					}

					entityPermissions.Add(itemDescriptorFI.EntityPermission);
				}
				else if (itemDescriptor is MacroGroupPropertyDescriptor itemGroup)
				{
					collectPermissions(itemGroup.GroupTypeDescriptor, entityPermissions, onlyModified);
				}
			}
		}

		/// <inheritdoc />
		public override void ResetProperties()
		{			
			if (!IsPropertyCollectionInitialized || IsDisposed)
			{
				return;
			}

			// Both resets run inside one update section, and the editing status is recomputed only
			// after it closes.
			using (CreateUpdateSection())
			{
				resetDefaultMacroAccessProperty();
				resetProperties();
			}

			CallHelper.AsyncMarshalToUiIfRequired(UpdateEditingStatus);
		}

		private void resetProperties()
		{
			foreach (var property in Properties)
			{
				if (property.WrappedProperty is not MacroModePropertyDescriptor modeProperty)
				{
					continue;
				}

				if (property.IsModified())
				{
					// The group value is set back to Unselected before the nested descriptor
					// reloads the role's permissions and resets its own properties.
					modeProperty.SetValue(null, ResetAccess.Unselected);
					property.EditingStatus = EditingStatus.Unchanged;
				}

				// The nested descriptor is reloaded for the current Role even when its group was
				// not modified.
				if (modeProperty.ModeTypeDescriptor != null)
				{
					modeProperty.ModeTypeDescriptor.Update(Role);
					modeProperty.ModeTypeDescriptor.ResetProperties();
				}
			}
		}

		private void resetDefaultMacroAccessProperty()
		{
			Optional<PropertyDescriptorWrapper> property = this[PropertyName.DefaultMacroAccess];
			property.IfHasValue(property =>
			{
				property.WrappedProperty.SetValue(null, getDefaultMacroAccess());
				property.EditingStatus = EditingStatus.Unchanged;
			});
		}

		protected override SourceCache<PropertyDescriptorWrapper, PropertyName> CreatePropertyCache()
		{
			// A rebuilt cache starts with empty permission and macro caches and must load again.
			EntityPermissions = new SourceCache<IEntityPermission, ISecuredEntity>(p => p.Entity);
			_macroPermissionProperties = new SourceCache<MacroPropertyDescriptor, string>(p => p.Name);
			_entityPermissionsLoaded = false;

			var result = base.CreatePropertyCache();

			// Loading starts only after base.CreatePropertyCache has returned.
			if (!IsCreating)
			{
				EnsureEntityPermissionsLoaded();
			}

			return result;
		}

		private void subscribeEntityPermissions()
		{
			// Assigning a new CompositeDisposable disposes the previous feed and handler pair.
			_entityPermissionsLoadSubscription.Disposable = new CompositeDisposable
			(
				_root.SecurityManager.EntityPermissions
					.Connect(Role, entity => entity.Type == DeviceType.Macro)
					.PopulateInto(EntityPermissions),
				EntityPermissions.Connect()
				.Subscribe(changes =>
				{
					// Changes arriving while an entity is being created leave the macro properties
					// untouched.
					if(IsCreating)
					{
						return;
					}

					try
					{
						if(_macroPermissionProperties == null)
						{
							return;
						}

						// Removals are keyed by the AccessPoint of the removed entity, while
						// additions and updates carry the current permission.
						var removed = changes.Where(change => change.Reason == ChangeReason.Remove).Select(ch => ch.Key.AccessPoint).ToList();
						var added = changes.Where(change => change.Reason.In(ChangeReason.Add, ChangeReason.Update)).Select(change => change.Current).ToList();
						// Starts empty so the check below works when nothing was added or every
						// added entity was rejected.
						var addedPermissionProperties = Array.Empty<MacroPropertyDescriptor>() as IList<MacroPropertyDescriptor>;

						if (added.Any())
						{
							addedPermissionProperties = createMacroProperties(added);
						}

						// Skips the cache edit when the batch yields no descriptors and no
						// removals.
						if (addedPermissionProperties.Any() || removed.Any())
						{
							_macroPermissionProperties.Edit(updater =>
							{
								updater.RemoveKeys(removed);
								updater.AddOrUpdate(addedPermissionProperties);
							});
						}
					}
					catch (Exception e)
					{
						// A failing batch is logged instead of propagating out of the handler.
						Log.Error(e);
					}
				})
			);
		}

		protected override void CreateProperties(SourceCache<PropertyDescriptorWrapper, PropertyName> cache)
		{
			cache.Edit(updater =>
			{
				// The default access property is added before the per-mode properties arrive.
				AddObjectProperty(updater, createDefaultMacroAccessProperty());
			});

			RaisePropertiesInitialized();
			// Each macro-mode group is turned into one mode property. SubscribeMany keeps the
			// subscription from subscribeModeProperty for as long as that property stays in the
			// stream. Resulting changes are written to the property cache in one update section.
			_permissionsSubscription.Disposable = _macroPermissionProperties.Connect()
				.Group(x => x.MacroMode)
				.Transform(createModePropertyDescriptor)
				.Where(p => p != null)
				.SubscribeMany(subscribeModeProperty)
				.Subscribe(changes =>
				{
					using (CreateUpdateSection())
					{
						cache.Edit(updater =>
						{
							changes.ForEach(change =>
							{
								switch (change.Reason)
								{
									// Null descriptors, produced for None or unsupported modes,
									// match none of these cases and are ignored.
									case ChangeReason.Add when change.Current != null:
									case ChangeReason.Update when change.Current != null:
										AddObjectProperty(updater, change.Current);
										break;

									case ChangeReason.Remove when change.Current != null:
										// Removal wraps the descriptor in a new
										// PropertyDescriptorWrapper, which RemoveObjectProperty
										// receives.
										RemoveObjectProperty(updater, new PropertyDescriptorWrapper(change.Current));
										break;
								}
							});
						});
					}
				});
		}

		private IList<MacroPropertyDescriptor> createMacroProperties(IEnumerable<IEntityPermission> permissions)
		{
			return permissions.Select(createMacroPropertyDescriptor)
				.Where(property => property != null)
				.ToList();
		}

		/// <summary>
		/// The property name is the mode's enum name, and the other two arguments are resource keys
		/// for display text.
		/// </summary>
		private MacroModePropertyDescriptor createModePropertyDescriptor(IGroup<MacroPropertyDescriptor, string, MacroMode.TypeOneofCase> group)
		{
			switch (group.Key)
			{
				case MacroMode.TypeOneofCase.Autorule:
					return createModePropertyDescriptor(group.Cache, group.Key.ToString(), "MacroAutoRule", "MacroAutoRuleDescription");
				case MacroMode.TypeOneofCase.Continuous:
					return createModePropertyDescriptor(group.Cache, group.Key.ToString(), "MacroCycleRule", "MacroCycleRuleDescription");
				case MacroMode.TypeOneofCase.Common:
					return createModePropertyDescriptor(group.Cache, group.Key.ToString(), "MacroEventRule", "MacroEventRuleDescription");
				case MacroMode.TypeOneofCase.None:
					return null;
				default:
					Log.Warn($"Unsupported macro mode '{group.Key}' is skipped.");
					return null;
			}
		}

		private MacroModePropertyDescriptor createModePropertyDescriptor(IObservableCache<MacroPropertyDescriptor, string> properties, string name, string displayName, string description)
		{
			var typeDescriptor = new MacroModeTypeDescriptor(Role, properties, IsReadOnly);
			// Every mode descriptor shares this cache rather than getting its own.
			typeDescriptor.EntityPermissions = EntityPermissions;

			return new MacroModePropertyDescriptor(name, displayName, description, typeDescriptor, IsReadOnly);
		}

		private MacroPropertyDescriptor createMacroPropertyDescriptor(IEntityPermission item)
		{
			ISecuredEntity entity = item.Entity;

			// Entities that are not macros, or macros whose mode is None, get no descriptor.
			if (entity.As<IMacroEntity>() is not { } macroEntity || macroEntity.Mode == MacroMode.TypeOneofCase.None)
			{
				return null;
			}

			var permission = item;
			IReadOnlyCollection<IEntityPermission>? initialPermissions = _initialPermissions;

			// A matching entry in the initial snapshot takes precedence over the live permission
			// for the same entity.
			if (initialPermissions != null)
			{
				var initialPermission = initialPermissions.FirstOrDefault(permission => permission.Entity.Equals(entity));

				if (initialPermission != null)
				{
					permission = initialPermission;
				}
			}

			// The descriptor works on the object returned by Clone, not on the instance held in
			// EntityPermissions or _initialPermissions.
			permission = permission.Clone();

			// Leaves are read-only for an unrestricted role or a read-only descriptor.
			return new MacroPropertyDescriptor(permission, Role.IsUnrestricted || IsReadOnly);
		}

		private PropertyDescriptor createDefaultMacroAccessProperty()
		{
			Attribute[] attributes =
			{
				new DisplayNameAttribute("EntityPermissions_DisplayNameDefaultMacroAccess"),
				new CategoryAttribute("EntityPermissions_CategoryDefaultObjectPermissions"),
				new TypeConverterAttribute(typeof(DefaultEntityPermissionConverter))
			};

			// Only an unrestricted role makes this property read-only; IsReadOnly is not consulted
			// here.
			return ValuePropertyDescriptor.Create(PropertyName.DefaultMacroAccess, getDefaultMacroAccess(), attributes, isReadOnly: Role.IsUnrestricted);
		}

		private MacroAccess getDefaultMacroAccess()
		{
			// An unrestricted role always gets FullAccess. Otherwise, if DefaultMacroAccess was
			// set, that value wins over Role.GlobalPermissions.DefaultMacrosAccess.
			return !Role.IsUnrestricted ? PermissionFactory.Instance.GetMacroAccess(_defaultMacroAccess ?? Role.GlobalPermissions.DefaultMacrosAccess) : MacroAccess.FullAccess;
		}

		private IDisposable? subscribeModeProperty(MacroModePropertyDescriptor modeProperty)
		{
			// A null or differently typed mode property gets an empty subscription, so
			// SubscribeMany still receives a disposable.
			MacroModeTypeDescriptor? descriptor = modeProperty?.ModeTypeDescriptor as MacroModeTypeDescriptor;

			if (descriptor == null)
			{
				return Disposable.Empty;
			}

			// Recomputes the group summary whenever the group's permission set changes, writing it
			// only when it differs so that no update section opens needlessly.
			IDisposable permissionsChangedSubscription = descriptor.Permissions.Connect().QueryWhenChanged().Subscribe(query =>
			{
				var accessValue = getAccessValue(query.Items);

				if (descriptor.Value != accessValue)
				{
					using (CreateUpdateSection())
					{
						descriptor.Value = accessValue;
					}
				}
			});

			IDisposable descriptorPropertyChangedSubscription = Observable.FromEventPattern<ObjectPropertyChangedEventArgs>(
				h => descriptor.ObjectPropertyChanged += h, h => descriptor.ObjectPropertyChanged -= h).Subscribe(_ =>
			{
				// The group is marked modified only when its summary value flips between Unspecified
				// and Unselected; edits inside a group that already reads Unselected do not mark it
				// again.
				var oldAccessValue = descriptor.Value;
				descriptor.Value = getAccessValue(descriptor.Permissions.Items);

				if (oldAccessValue != descriptor.Value)
				{
					this[modeProperty.Name].IfHasValue(p => p.SetModified());
				}
			});

			// Both subscriptions end together when the mode property leaves the stream.
			return new CompositeDisposable(permissionsChangedSubscription, descriptorPropertyChangedSubscription);
		}

		private ResetAccess getAccessValue(IEnumerable<MacroPropertyDescriptor> properties)
		{
			// The result is Unspecified only if every macro in the group has Unspecified access; the
			// first macro with any other value gives Unselected. An empty group gives Unspecified.
			var result = ResetAccess.Unspecified;

			foreach (var property in properties)
			{
				if (!Equals(property.EntityPermission.Access.AccessValue, MacroAccess.Unspecified))
				{
					result = ResetAccess.Unselected;
					break;
				}
			}

			return result;
		}

		protected override EditingStatus HasChanges()
		{
			// An Invalid base status is returned without consulting nested descriptors.
			EditingStatus result = base.HasChanges();

			if (result == EditingStatus.Invalid)
			{
				return result;
			}

			foreach (var property in Properties)
			{
				if (property.WrappedProperty is IMacroModePropertyDescriptor macroModeProperty
					&& macroModeProperty.ModeTypeDescriptor != null)
				{
					// Statuses are combined with bitwise OR; the loop stops only when the combined
					// value equals Invalid exactly.
					result |= macroModeProperty.ModeTypeDescriptor.EditingStatus;

					if (result == EditingStatus.Invalid)
					{
						break;
					}
				}
			}

			return result;
		}

		protected override void AddObjectProperty(ISourceUpdater<PropertyDescriptorWrapper, PropertyName> updater, PropertyDescriptorWrapper objectProperty)
		{
			// After the base add, a mode property's nested descriptor forwards property changes,
			// Updated notifications on the default scheduler and editing-status changes to this
			// descriptor.
			base.AddObjectProperty(updater, objectProperty);

			if (objectProperty.WrappedProperty is IMacroModePropertyDescriptor macroModeProperty && macroModeProperty.ModeTypeDescriptor != null)
			{
				macroModeProperty.ModeTypeDescriptor.ObjectPropertyChanged += (sender, args) => OnObjectPropertyChanged(args);
				macroModeProperty.ModeTypeDescriptor.Updated.ObserveOnDefault().Subscribe(_ => OnUpdated());
				SubscribeToEditingStatusChangedOf(macroModeProperty.ModeTypeDescriptor);
			}
		}

		protected override IList<PropertyDescriptor> GetObjectPropertiesCollection()
		{
			// Properties here are built through the cache in CreateProperties, so any call to this
			// method throws.
			throw new NotSupportedException();
		}
	}
}
