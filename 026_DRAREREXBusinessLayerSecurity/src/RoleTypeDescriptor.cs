/*
 * Presents one role's settings and permissions as property-grid descriptors, and turns edits into
 * save requests published on three observables. The property list combines the role's browsable
 * properties with generated access, feature-flag and personal-data descriptors, while default
 * entity and macro permissions live in two child descriptors created lazily on first access. Save
 * builds an add, modify or remove request, then publishes global and entity permission changes,
 * then clears IsCreating, which starts loading entity permissions. Editing status is the combined
 * flags of this object's properties, the separate default videowall property and both child
 * descriptors.
 */
using Norvivio.Bl.Security;
using DynamicData;
using DynamicData.Binding;
using DynamicData.Kernel;
using Google.Protobuf.Collections;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Contracts.Security.Permissions;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.BusinessLayer.NblServices;
using DRAREREX.BusinessLayer.Security.Converters;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace DRAREREX.BusinessLayer.Security
{
	/// <summary>
	/// Role-specific descriptor; the IRole it wraps is exposed as Role, and its edits are read back
	/// through property values rather than written to the role object.
	/// </summary>
	public sealed class RoleTypeDescriptor : SecurityObjectTypeDescriptor<IRole>,
	                                         IRoleTypeDescriptor
	{
		/// <summary>
		/// The root supplies the security manager to the base class and is kept for time zone
		/// lookups and for building the child descriptors; both serial disposables are added to
		/// Cleanup so their current subscriptions end with this object.
		/// </summary>
		public RoleTypeDescriptor(bool                   isCreating,
		                          IRole                  role,
		                          bool                   isReadOnly,
		                          IRootContainer         root,
		                          RoleTypeConverter      roleTypeConverter)
			: base(isCreating, role, isReadOnly, root.SecurityManager)
		{
			_root = root;
			_roleTypeConverter = roleTypeConverter;

			Cleanup.Add(_entityPermissionSubscription);
			Cleanup.Add(_defaultPropertiesSubscription);
		}


		/// <summary>
		/// Only the change to true does work: it loads entity and macro permissions through both
		/// child descriptors, creating them if needed. Setting false only records the value, and
		/// setting the current value returns before any change is raised.
		/// </summary>
		public bool LoadEntityPermissionsRequired
		{
			get => _loadEntityPermissionsRequired;
			set
			{
				if (_loadEntityPermissionsRequired == value)
					return;

				SetAndRaise(ref _loadEntityPermissionsRequired, value);

				if (value)
				{
					ensureEntityPermissionsLoaded();
				}
			}
		}

		public override TypeConverter GetConverter() => _roleTypeConverter;

		public IObservable<ChangeConfigRequest> SaveChangesRequested => _saveChangeRequests;

		public IObservable<IReadOnlyCollection<IEntityPermission>> SaveEntityPermissionsRequested => _saveEntityPermissionsRequests;

		public IObservable<GlobalPermissions> SaveGlobalPermissionsRequested => _saveGlobalPermissionsRequests;

		public IRole Role => SecurityObject;

		public Guid SupervisorId
		{
			// Once the property collection exists the edited value is returned, otherwise the
			// value stored on the role; the same pattern holds for the three properties below.
			get => IsPropertyCollectionInitialized ? GetPropertyValue<Guid>("SupervisorId") : Role.SupervisorId;
			set => SetPropertyValue("SupervisorId", value);
		}

		public Guid SupervisorForExportId
		{
			get => IsPropertyCollectionInitialized ? GetPropertyValue<Guid>("SupervisorForExportId") : Role.SupervisorForExportId;
			set => SetPropertyValue("SupervisorForExportId", value);
		}

		public string TimeZone
		{
			get => IsPropertyCollectionInitialized ? GetPropertyValue<string>("TimeZone") : Role.TimeZone;
			set => SetPropertyValue("TimeZone", value);
		}

		public string Comment
		{
			get => IsPropertyCollectionInitialized ? GetPropertyValue<string>("Comment") : Role.Comment;
			set => SetPropertyValue("Comment", value);
		}

		/// <summary>
		/// First access creates the child, subscribes to its editing status and caches it in the
		/// field, so later reads reuse the same instance.
		/// </summary>
		public IDeviceEntitiesTypeDescriptor EntityPermissionDescriptor => _entityPermissionDescriptor ?? createRoleEntityTypeDescriptor();

		/// <summary>
		/// Same lazy creation as above, for macro permissions.
		/// </summary>
		public IMacroTypeDescriptor MacroPermissionsDescriptor => _macroPermissionsDescriptor ?? createMacroTypeDescriptor();

		public override bool IsCreating
		{
			get => base.IsCreating;
			set
			{
				// The old value is read before the base setter runs so the transition from
				// creating to existing can be detected afterwards.
				var isCreating = IsCreating;

				base.IsCreating = value;

				if (_entityPermissionDescriptor != null)
					_entityPermissionDescriptor.IsCreating = value;

				if (_macroPermissionsDescriptor != null)
					_macroPermissionsDescriptor.IsCreating = value;

				// Setting LoadEntityPermissionsRequired to true loads only when it was false, so
				// the explicit call covers a flag that was already true.
				if (isCreating && !value)
				{
					LoadEntityPermissionsRequired = true;
					ensureEntityPermissionsLoaded();
				}
			}
		}

		/// <summary>
		/// The base and both existing children are updated with the same object before the
		/// properties are reset to the new values.
		/// </summary>
		public override void Update(object wrappedObject)
		{
			base.Update(wrappedObject);

			_entityPermissionDescriptor?.Update(wrappedObject);
			_macroPermissionsDescriptor?.Update(wrappedObject);

			ResetProperties();
		}

		/// <summary>
		/// Does nothing before properties are created or after disposal.
		/// </summary>
		public override void ResetProperties()
		{
			if (!IsPropertyCollectionInitialized
				|| IsDisposed)
			{
				return;
			}

			// Runs before base.ResetProperties so its IsModified filter sees the edits as they
			// stood before the base reset.
			resetVideowallProperties();

			base.ResetProperties();

			_entityPermissionDescriptor?.ResetProperties();
			_macroPermissionsDescriptor?.ResetProperties();
		}

		/// <summary>
		/// Videowall entries sit in this object's property list, mirrored from the entity
		/// descriptor in CreateProperties, but belong to that descriptor, so each modified one is
		/// reset there by name; nothing happens if the child was never created.
		/// </summary>
		private void resetVideowallProperties()
		{
			if (_entityPermissionDescriptor == null)
				return;

			Properties.Where(x => x.IsModified() && x.WrappedProperty is EntityAccessPropertyDescriptor)
			          .ForEach(x => _entityPermissionDescriptor.ResetProperty(x.Name));
		}

		public override void Save()
		{
			// An unmodified role publishes nothing, and IsCreating stays unchanged.
			if (!this.IsModified())
				return;

			var changes = new ChangeConfigRequest();
			if (IsRemoving)
			{
				// A role removed while still being created was never saved, so no removal is sent.
				if (!IsCreating)
					changes.RemovedRoles.Add(Sid.ToString());
			}
			else
			{
				var supervisorId = SupervisorId;
				var supervisorForExportId = SupervisorForExportId;
				// An empty time zone is sent as an empty string and a value that parses as a GUID
				// is sent unchanged. Any other text is matched by display name against the time
				// zone manager and replaced by that zone's Id, or sent as typed if the manager is
				// absent or no name matches.
				var timeZoneId = !string.IsNullOrEmpty(TimeZone)
					? (!Guid.TryParse(TimeZone, out _)
						? _root
						  .TimeZoneManager
						  ?.TimeZones
						  .Items
						  .FirstOrDefault(o => o.Name == TimeZone)
						  ?.Id ?? TimeZone
						: TimeZone)
					: string.Empty;
				// Guid.Empty supervisors and a null comment are sent as empty strings; the Sid
				// string serves as the role's index.
				var role = new Norvivio.Bl.Security.Role
				{
					Name = Name,
					Index = Sid.ToString(),
					Supervisor = supervisorId == Guid.Empty ? string.Empty : supervisorId.ToString(),
					ExportSupervisor = supervisorForExportId == Guid.Empty ? string.Empty : supervisorForExportId.ToString(),
					TimezoneId = timeZoneId,
					Comment = Comment ?? string.Empty,
				};
				if (IsCreating)
				{
					changes.AddedRoles.Add(role);
				}
				else
				{
					changes.ModifiedRoles.Add(role);
				}
			}
			// An empty request, such as a removal during creation, is not published.
			if (!changes.IsEmpty)
			{
				_saveChangeRequests.OnNext(changes);
			}

			// Permission changes are captured in every branch, before IsCreating is cleared,
			// because the capture reads IsCreating to decide whether a new role sends its full
			// global permissions.
			capturePermissionsChanges();

			// For a newly created role this transition also triggers loading of its entity
			// permissions through the IsCreating setter.
			IsCreating = false;
		}

		public override void Dispose()
		{
			// Both children are disposed before the base class.
			_macroPermissionsDescriptor?.Dispose();
			_entityPermissionDescriptor?.Dispose();

			base.Dispose();
		}

		protected override void RemoveProperties()
		{
			// The videowall mirror subscription is cleared before the base removes the properties
			// it feeds.
			_entityPermissionSubscription.Disposable = null;

			base.RemoveProperties();
		}

		protected override void CreateProperties(SourceCache<PropertyDescriptorWrapper, PropertyName> cache)
		{
			// Assigning to a SerialDisposable disposes the previous value. The lambda reads the
			// field when it runs, so on a second call it unsubscribes the old videowall property,
			// which is still stored because the replacement is created only after this line.
			_defaultPropertiesSubscription.Disposable = Disposable.Create(() =>
			{
				UnsubscribeFromEditingStatusChangedOf(_defaultVideoWallAccessProperty);
			});

			// Must run before the global permissions are read, because they read
			// _defaultVideoWallAccessProperty without a null check. Until then HasChanges counts
			// it as unchanged.
			createDefaultVideowallAccessProperty();

			// All generated descriptors are added in one cache edit, so subscribers see a single
			// batch.
			cache.Edit(updater => getProperties().ForEach(property => AddObjectProperty(updater, property)));

			RaisePropertiesInitialized();

			// Keeps this object's cache in step with the entity descriptor's videowall access
			// properties. Add and Update put the property in, Remove takes out a wrapper built
			// around it, and other change reasons are ignored. Each batch runs inside an update
			// section.
			_entityPermissionSubscription.Disposable = _entityPermissionDescriptor.EntityAccessProperties
			                                                             .Connect(p => p.DeviceType == DeviceType.Videowall, true)
			                                                             .Subscribe(changes => {
				                                                             using (CreateUpdateSection())
				                                                             {
					                                                             cache.Edit(updater =>
					                                                             {
						                                                             changes.ForEach(change => {
							                                                             switch (change.Reason)
							                                                             {
								                                                             case ChangeReason.Add:
								                                                             case ChangeReason.Update:
									                                                             AddObjectProperty(updater, change.Current);
									                                                             break;
								                                                             case ChangeReason.Remove:
									                                                             RemoveObjectProperty(updater, new PropertyDescriptorWrapper(change.Current));
									                                                             break;
							                                                             }
						                                                             });
					                                                             });
				                                                             }
			                                                             });
		}

		/// <summary>
		/// The sequence is lazy and is built anew on each enumeration. Name and the two supervisor
		/// properties follow IsReadOnly alone, while TimeZone and Comment are also read-only for
		/// unrestricted roles.
		/// </summary>
		private IEnumerable<PropertyDescriptor> getProperties()
		{
			var isUnrestricted = Role.IsUnrestricted;
			var isReadonly = IsReadOnly || isUnrestricted;
			// Only browsable role properties with one of the five names below produce a
			// descriptor; all other names fall through the switch.
			foreach (var property in TypeDescriptor.GetProperties(Role)
													.Cast<PropertyDescriptor>()
				                                    .Where(property => property.Attributes[typeof(BrowsableAttribute)].Equals(BrowsableAttribute.Yes)))
			{
				switch(property.Name)
				{
					case "Name":
						yield return new RoleNamePropertyDescriptor(property, ((INamedComponent)Role).Name,
							                                        IsReadOnly);
						break;
					case "SupervisorId":
						yield return new SupervisorPropertyDescriptor(property, Role.SupervisorId, IsReadOnly,
																	  _roleTypeConverter);
						break;

					case "SupervisorForExportId":
						yield return new SupervisorPropertyDescriptor(property, Role.SupervisorForExportId, IsReadOnly,
							                                          _roleTypeConverter);
						break;

					case "TimeZone":
						yield return new TimeZonePropertyDescriptor(property, 
							                                        Role.TimeZone, isReadonly,
							                                        new TimeZoneTypeConverter(_root.TimeZoneManager));
						break;
						
					case "Comment":
						yield return new ValuePropertyDescriptor( property, Role.Comment, isReadonly);
						break;
				}
			}

			// These seven descriptors are always added, after the role's own properties.
			yield return createMapAccessProperty(isUnrestricted);
			yield return createAlertAccessProperty(isUnrestricted);
			yield return createWatermarkingAccessProperty(isUnrestricted);
			yield return createBookmarkAccessProperty(isUnrestricted);
			yield return createUserRightsAccessProperty(isUnrestricted);
			yield return createArchiveViewRestrictionsProperty(isUnrestricted);
			yield return createAllowPasswordChangeByUserProperty(isUnrestricted);

			// A single feature permission object is shared by every feature descriptor created
			// below, so a change made through one of them is seen by all.
			var featurePermission = PermissionFactory.Instance.CreateFeaturePermission(Role.GlobalPermissions);
			foreach (var field in typeof(FeatureAccess).GetFields(BindingFlags.Static | BindingFlags.Public))
			{
				// Fields without a BrowsableAttribute are kept; only an explicit Browsable(false)
				// skips a field.
				var browsableAttribute = field.GetCustomAttributes(true).OfType<BrowsableAttribute>().FirstOrDefault();
				if (browsableAttribute is { Browsable: false })
					continue;

				var isAccessible = false;
				var featureAccess = (FeatureAccess)field.GetValue(null);
				// Skipped flags are the zero value, the all-bits mask and AllowShowFacesInLive,
				// which is controlled through ProhibitFaceRecognition below.
				if (featureAccess == 0 || featureAccess == ~FeatureAccess.None || featureAccess == FeatureAccess.AllowShowFacesInLive)
				{
					continue;
				}

				// This flag's checkbox comes from the ProhibitClientSpecialOptionsSetup
				// restriction rather than from the access bit: it is checked unless that
				// restriction is true, for example when it is null, and always checked for an
				// unrestricted role.
				if (featureAccess == FeatureAccess.SpecialFeaturesSetup)
				{
					yield return new FeatureAccessPropertyDescriptor(featurePermission, featureAccess, isUnrestricted || Role.GlobalPermissions.Restrictions?.ProhibitClientSpecialOptionsSetup != true, isReadonly);
					continue;
				}

				// Every other flag is checked when its bit is set in the shared access value or
				// the role is unrestricted.
				if ((featurePermission.Access & featureAccess) != 0 || isUnrestricted)
				{
					isAccessible = true;
				}

				yield return new FeatureAccessPropertyDescriptor(featurePermission, featureAccess, isAccessible, isReadonly);
			}


			// The four descriptors below share this one restrictions instance, a Clone of the
			// role's own restrictions or a new instance when there are none.
			var personalData = Role.GlobalPermissions.Restrictions?.PersonalData?.Clone() ?? new PersonalDataRestrictions();
			// Unrestricted and newly created roles keep whatever ProhibitFaceRecognition value is
			// already present.
			if (!isUnrestricted && !IsCreating && featurePermission != null)
			{
				var currentValue = featurePermission.Access.HasFlag(FeatureAccess.AllowShowFacesInLive);
				// For existing roles without an explicit value, ProhibitFaceRecognition is taken
				// from the AllowShowFacesInLive flag and inverted. For example, flag set gives
				// false. An explicit value is kept.
				personalData.ProhibitFaceRecognition ??= !currentValue;
			}

			yield return new PersonalDataRestrictionsPropertyDescriptor(personalData, nameof(PersonalDataRestrictions.ProhibitFaceRecognition), isReadonly);
			yield return new PersonalDataRestrictionsPropertyDescriptor(personalData, nameof(PersonalDataRestrictions.ProhibitLicensePlateRecognition), isReadonly);
			yield return new PersonalDataRestrictionsPropertyDescriptor(personalData, nameof(PersonalDataRestrictions.ProhibitSimilaritySearch), isReadonly);
			yield return new PersonalDataRestrictionsPropertyDescriptor(personalData, nameof(PersonalDataRestrictions.ProhibitVehicleRecognition), isReadonly);
		}

		protected override EditingStatus HasChanges()
		{
			// EditingStatus values are combined as flags; a default videowall property that does
			// not exist yet counts as Unchanged.
			var result = base.HasChanges() | (_defaultVideoWallAccessProperty?.EditingStatus ?? EditingStatus.Unchanged);
			
			if (_entityPermissionDescriptor != null)
				result |= _entityPermissionDescriptor.EditingStatus;

			if (_macroPermissionsDescriptor != null)
				result |= _macroPermissionsDescriptor.EditingStatus;
			
			return result;
		}

		/// <summary>
		/// With onlyModified true and nothing modified, an empty GlobalPermissions is returned,
		/// which capturePermissionsChanges compares with a new instance to skip publishing.
		/// Otherwise a complete set is built from the current descriptor values.
		/// </summary>
		public GlobalPermissions GetGlobalPermissions(bool onlyModified = false)
		{
			var globalPermissions = new GlobalPermissions();

			var featureAccessDescriptors = Properties.Where(p => p.WrappedProperty is FeatureAccessPropertyDescriptor).ToList();

			// ValueOrDefault gives null for a name missing from the cache.
			var mapAccess = this[PropertyName.MapAccess].ValueOrDefault();
			var alertAccessDescriptor = this[PropertyName.AlertAccess].ValueOrDefault();
			var userRightsAccess = this[PropertyName.UserRightsSetupAccess].ValueOrDefault();
			var bookmarkPropertyDescriptor = this[PropertyName.BookmarkAccess].ValueOrDefault();
			var archiveViewRestrictions = this[PropertyName.ArchiveViewRestrictions].ValueOrDefault();
			// These reads create the entity and macro child descriptors if they do not exist yet.
			var cameraAccess = EntityPermissionDescriptor[PropertyName.DefaultCameraAccess].ValueOrDefault();
			var acfaAccess = EntityPermissionDescriptor[PropertyName.DefaultAcfaAccess].ValueOrDefault();
			var microphoneAccess = EntityPermissionDescriptor[PropertyName.DefaultMicrophoneAccess].ValueOrDefault();
			var telemetryPriority = EntityPermissionDescriptor[PropertyName.DefaultTelemetryPriority].ValueOrDefault();
			var pluginAccess = EntityPermissionDescriptor[PropertyName.DefaultPluginAccess].ValueOrDefault();
			var archiveAccess = EntityPermissionDescriptor.ArchiveEntitiesTypeDescriptor[PropertyName.DefaultArchiveAccess].ValueOrDefault();
			var macroAccess = MacroPermissionsDescriptor[PropertyName.DefaultMacroAccess].ValueOrDefault();
			var commonGlobalRestrictions = this[PropertyName.GlobalRestrictions].ValueOrDefault();
			var allowPasswordChangeByUser = this[PropertyName.AllowPasswordChangeByUser].ValueOrDefault();
			var globalRestrictions = Properties.Where(p => p.WrappedProperty is PersonalDataRestrictionsPropertyDescriptor).ToList();

			// These descriptors serve only this modified check; the default entity accesses
			// written below come from the Default properties instead.
			if (onlyModified
				&& !featureAccessDescriptors.Concat(new[]
												    {
													    mapAccess,
													    alertAccessDescriptor,
													    bookmarkPropertyDescriptor,
													    userRightsAccess,
													    cameraAccess,
													    acfaAccess,
													    microphoneAccess,
													    telemetryPriority,
													    pluginAccess,
													    archiveAccess,
													    _defaultVideoWallAccessProperty,
													    macroAccess,
													    archiveViewRestrictions,
													    commonGlobalRestrictions,
													    allowPasswordChangeByUser,
												    })
					    .Concat(globalRestrictions)
					    .Any(p => p.IsModified()))
			{
				return globalPermissions;
			}

			var permissionFactory = PermissionFactory.Instance;
			
			// UnrestrictedAccess follows the role, so a restricted role stays restricted.
			globalPermissions.UnrestrictedAccess = Role.IsUnrestricted ? EUnrestrictedAccess.UnrestrictedAccessYes : EUnrestrictedAccess.UnrestrictedAccessNo;
			var prohibitFaceRecognitionDescriptor = globalRestrictions.FirstOrDefault(p =>
			{
				var accessible = p.WrappedProperty;
				return accessible is PersonalDataRestrictionsPropertyDescriptor && accessible.Name == nameof(PersonalDataRestrictions.ProhibitFaceRecognition);
			});
			// For unrestricted roles the AllowShowFacesInLive bit is left as it is, since all
			// feature bits are sent for them anyway.
			if (prohibitFaceRecognitionDescriptor != null
				&& !Role.IsUnrestricted)
			{
				var value = prohibitFaceRecognitionDescriptor.GetValue(this);
				if (value is bool pr)
				{
					var firstOrDefault = featureAccessDescriptors.FirstOrDefault();
					// The first feature descriptor is enough because all of them share the same
					// FeaturePermission, so this edit reaches the value sent below.
					var featurePermissionProp = firstOrDefault?.WrappedProperty.As<FeatureAccessPropertyDescriptor>();
					var featurePermission = featurePermissionProp?.FeaturePermission;
					if (featurePermission != null)
					{
						// The bit is the inverse of the prohibit value, as getProperties reads it,
						// so prohibiting turns AllowShowFacesInLive off.
						if (pr)
						{
							featurePermission.Access &= ~FeatureAccess.AllowShowFacesInLive;
						}
						else
						{
							featurePermission.Access |= FeatureAccess.AllowShowFacesInLive;
						}
					}
				}
			}

			// Unrestricted roles send every feature bit; otherwise the shared permission's access
			// value is sent, including the face bit adjusted above.
			globalPermissions.FeatureAccess.Add(Role.IsUnrestricted
				                                    ? permissionFactory.GetFeatureAccess(~FeatureAccess.None)
													: permissionFactory.GetFeatureAccess(featureAccessDescriptors.First()
				                                                                                             .WrappedProperty
				                                                                                             .As<FeatureAccessPropertyDescriptor>()
				                                                                                             .FeaturePermission));
			
			// Each cast relies on the descriptor holding a value of the matching access enum.
			globalPermissions.MapsAccess = permissionFactory.GetMapAccess((MapAccess)mapAccess.GetValue(this));
			globalPermissions.AlertAccess = permissionFactory.GetAlertAccess((AlertAccess)alertAccessDescriptor.GetValue(this));
			globalPermissions.UserRightsSetupAccess = permissionFactory.GetUserRightsSetupAccess((UserRightsSetupAccess)userRightsAccess.GetValue(this));
			globalPermissions.BookmarkAccess = permissionFactory.GetBookmarkAccess((BookmarkAccess)bookmarkPropertyDescriptor.GetValue(this));
			globalPermissions.DefaultCameraAccess = DefaultCameraAccess;
			globalPermissions.DefaultAcfaAccess = DefaultAcfaAccess;
			globalPermissions.DefaultMicrophoneAccess = DefaultMicrophoneAccess;
			globalPermissions.DefaultTelemetryPriority = DefaultTelemetryPriority;
			globalPermissions.DefaultPluginAccess = DefaultPluginAccess;
			globalPermissions.DefaultArchiveAccess = DefaultArchiveAccess;
			globalPermissions.DefaultVideowallAccess = DefaultVideowallAccess;
			globalPermissions.DefaultMacrosAccess = DefaultMacroAccess;
			// A null depth means unrestricted viewing and sends RestrictArchiveDepth false with 0
			// hours; a value of 48 sends true with 48 hours.
			var depthHours = (ulong?)archiveViewRestrictions.GetValue(this);
			globalPermissions.ArchiveViewRestrictions = new ArchiveViewRestrictions()
			{
				RestrictArchiveDepth = depthHours.HasValue,
				ArchiveDepthHours = (uint)depthHours.GetValueOrDefault()
			};

			// PersonalData is the instance shared by all four personal-data descriptors, so its
			// current edits are sent.
			globalPermissions.Restrictions = new GlobalRestrictions
			{
				ForceUsernameWatermarking = (bool?)commonGlobalRestrictions.GetValue(this),
				PersonalData = globalRestrictions.First().WrappedProperty.As<PersonalDataRestrictionsPropertyDescriptor>().Restrictions,
				ProhibitClientSpecialOptionsSetup = !Role.IsUnrestricted && !((featureAccessDescriptors.FirstOrDefault(x => x.Name == "SpecialFeaturesSetup")?.Value as bool?) ?? true),
				ProhibitPasswordChange = !((bool?)allowPasswordChangeByUser.GetValue(this)).GetValueOrDefault(true)
			};
			
			return globalPermissions;
		}

		/// <summary>
		/// Videowall entries come from this object's mirrored properties, because their modified
		/// state is tracked here, while device and macro entries come from their child descriptors.
		/// </summary>
		public IReadOnlyCollection<IEntityPermission> GetEntityPermissions(bool onlyModified = false)
		{
			return EntityPermissionDescriptor.GetEntityPermissions(onlyModified)
			                                 .Concat(collectVideowallPermissions(onlyModified))
			                                 .Concat(MacroPermissionsDescriptor.GetEntityPermissions(onlyModified))
			                                 .ToList();
		}

		private IReadOnlyCollection<IEntityPermission> collectVideowallPermissions(bool onlyModified = false)
		{
			var result = new List<IEntityPermission>();
			foreach (var pd in Properties)
			{
				if(pd.WrappedProperty is EntityAccessPropertyDescriptor p)
				{
					// With onlyModified false every videowall entry is included.
					if (pd.IsModified() || !onlyModified)
						result.Add(p.EntityPermission);
				}
			}

			return result;
		}

		public void SetInitialPermissions(IReadOnlyCollection<IEntityPermission> entityPermissions)
		{
			// A null collection is treated as empty. Macro entries also go to the macro
			// descriptor, while the full list, macros included, is applied through the security
			// manager.
			var permissions = entityPermissions?.ToList() ?? new List<IEntityPermission>();
			MacroPermissionsDescriptor.SetInitialPermissions(permissions.Where(p => p.Entity.Type == DeviceType.Macro));
			_root.SecurityManager.EntityPermissions.ApplyInitialPermissions(Role, permissions);
		}

		/// <summary>
		/// This and the following default accesses, apart from videowall, delegate to a child
		/// descriptor and create it on first use.
		/// </summary>
		public ECameraAccess DefaultCameraAccess
		{
			get => EntityPermissionDescriptor.DefaultCameraAccess;
			set => EntityPermissionDescriptor.DefaultCameraAccess = value;
		}

		public EAcfaAccess DefaultAcfaAccess
		{
			get => EntityPermissionDescriptor.DefaultAcfaAccess;
			set => EntityPermissionDescriptor.DefaultAcfaAccess = value;
		}

		public EMicrophoneAccess DefaultMicrophoneAccess
		{
			get => EntityPermissionDescriptor.DefaultMicrophoneAccess;
			set => EntityPermissionDescriptor.DefaultMicrophoneAccess = value;
		}

		public Norvivio.Bl.Security.ETelemetryPriority DefaultTelemetryPriority
		{
			get => EntityPermissionDescriptor.DefaultTelemetryPriority;
			set => EntityPermissionDescriptor.DefaultTelemetryPriority = value;
		}

		public EArchiveAccess DefaultArchiveAccess
		{
			get => EntityPermissionDescriptor.DefaultArchiveAccess;
			set => EntityPermissionDescriptor.DefaultArchiveAccess = value;
		}

		public EPluginAccess DefaultPluginAccess
		{
			get => EntityPermissionDescriptor.DefaultPluginAccess;
			set => EntityPermissionDescriptor.DefaultPluginAccess = value;
		}

		/// <summary>
		/// Asymmetric: the getter reads the live property value, while the setter only stores a
		/// value used the next time that property is created. A value set after creation is
		/// therefore not returned here until properties are rebuilt.
		/// </summary>
		public EVideowallAccess DefaultVideowallAccess
		{
			get => PermissionFactory.Instance.GetVideowallAccess((VideowallAccess)_defaultVideoWallAccessProperty.Value);
			set => _defaultVideowallAccess = value;
		}

		public EMacrosAccess DefaultMacroAccess
		{
			get => MacroPermissionsDescriptor.DefaultMacroAccess;
			set => MacroPermissionsDescriptor.DefaultMacroAccess = value;
		}

		private void capturePermissionsChanges()
		{
			// Unrestricted roles publish no permission changes.
			if (Role.IsUnrestricted)
				return;

			// A new role sends its full global permissions, while an existing role sends only when
			// something changed; entity permissions are always limited to modified entries.
			var globalPermissions = GetGlobalPermissions(!IsCreating);
			var entityPermissions = GetEntityPermissions(true);

			// Equality with a fresh instance detects the empty result that GetGlobalPermissions
			// returns when nothing was modified.
			if (!globalPermissions.Equals(new GlobalPermissions()))
			{
				_saveGlobalPermissionsRequests.OnNext(globalPermissions);
			}

			if (entityPermissions.Any())
			{
				_saveEntityPermissionsRequests.OnNext(entityPermissions);
			}
		}

		private void ensureEntityPermissionsLoaded()
		{
			EntityPermissionDescriptor.EnsureEntityPermissionsLoaded();
			MacroPermissionsDescriptor.EnsureEntityPermissionsLoaded();
		}
		
		private DeviceEntitiesTypeDescriptor createRoleEntityTypeDescriptor()
		{
			// The field is set before subscribing, so the lazy property returns this instance from
			// now on; property changes in the child are raised again as this object's own.
			_entityPermissionDescriptor = new DeviceEntitiesTypeDescriptor(IsCreating, Role, !IsReadOnly, _root);

			SubscribeToEditingStatusChangedOf(_entityPermissionDescriptor);
			_entityPermissionDescriptor.ObjectPropertyChanged += (sender, args) => OnObjectPropertyChanged(args);

			return _entityPermissionDescriptor;
		}

		private MacroTypeDescriptor createMacroTypeDescriptor()
		{
			// Same wiring as the entity descriptor, for macro permissions.
			_macroPermissionsDescriptor = new MacroTypeDescriptor( IsCreating, Role,IsReadOnly, _root);

			SubscribeToEditingStatusChangedOf(_macroPermissionsDescriptor);
			_macroPermissionsDescriptor.ObjectPropertyChanged += (sender, args) => OnObjectPropertyChanged(args);

			return _macroPermissionsDescriptor;
		}
		
		private PropertyDescriptor createMapAccessProperty(bool isUnrestricted)
		{
			var attr = new Attribute[]
			           {
				           new DisplayNameAttribute("MapAccessPropertyDescriptor_DisplayName"),
				           new DescriptionAttribute("MapAccessPropertyDescriptor_Description"),
				           new CategoryAttribute("MapAccessPropertyDescriptor_Category"),
				           new TypeConverterAttribute(typeof(LocalizableEnumTypeConverter))
			           };

			// Unrestricted roles show Full no matter what is stored and are read-only; the other
			// access properties below follow the same pattern.
			return ValuePropertyDescriptor.Create(PropertyName.MapAccess, 
				                                  isUnrestricted
				                                  ? MapAccess.Full
				                                  : PermissionFactory.Instance.GetMapAccess(Role.GlobalPermissions.MapsAccess),
				                                  attr, IsReadOnly | isUnrestricted);
		}

		private PropertyDescriptor createAlertAccessProperty(bool isUnrestricted)
		{
			var attr = new Attribute[]
			           {
				           new DisplayNameAttribute("FeatureAccessPropertyDescriptor_DisplayNamePendingAlertsTab"),
				           new DescriptionAttribute("FeatureAccessPropertyDescriptor_DescriptionPendingAlertsTab"),
				           new CategoryAttribute("FeatureAccessPropertyDescriptor_CategoryFunctionsPermissions"),
				           new TypeConverterAttribute(typeof(LocalizableEnumTypeConverter))
			           };

			return ValuePropertyDescriptor.Create(PropertyName.AlertAccess,
				                                  isUnrestricted
				                                  ? AlertAccess.Full
				                                  : PermissionFactory.Instance.GetAlertAccess(Role.GlobalPermissions.AlertAccess),
				                                  attr, IsReadOnly | isUnrestricted);
		}


		private PropertyDescriptor createUserRightsAccessProperty(bool isUnrestricted)
		{
			var attr = new Attribute[]
			           {
				           new DisplayNameAttribute("FeatureAccessPropertyDescriptor_DisplayNameUserRightsSetup"),
				           new DescriptionAttribute("FeatureAccessPropertyDescriptor_DescriptionUserRightsSetup"),
				           new CategoryAttribute("FeatureAccessPropertyDescriptor_CategorySettingsPermissions"),
				           new TypeConverterAttribute(typeof(LocalizableEnumTypeConverter))
			           };

			return ValuePropertyDescriptor.Create(PropertyName.UserRightsSetupAccess,
				                                  isUnrestricted
				                                  ? UserRightsSetupAccess.All
				                                  : PermissionFactory.Instance.GetUserRightsSetupAccess(Role.GlobalPermissions.UserRightsSetupAccess),
				                                  attr, IsReadOnly | isUnrestricted);
		}

		private PropertyDescriptor createBookmarkAccessProperty(bool isUnrestricted)
		{
			var attr = new Attribute[]
			           {
				           new DisplayNameAttribute("FeatureAccessPropertyDescriptor_DisplayNameBookmark"),
				           new DescriptionAttribute("FeatureAccessPropertyDescriptor_DescriptionNameBookmark"),
				           new CategoryAttribute("FeatureAccessPropertyDescriptor_CategoryFunctionsPermissions"),
				           new TypeConverterAttribute(typeof(LocalizableEnumTypeConverter))
			           };

			return ValuePropertyDescriptor.Create(PropertyName.BookmarkAccess,
				                                  isUnrestricted
				                                  ? BookmarkAccess.CreateProtectEditDelete
				                                  : PermissionFactory.Instance.GetBookmarkAccess(Role.GlobalPermissions.BookmarkAccess),
				                                  attr, IsReadOnly | isUnrestricted);
		}

		/// <summary>
		/// Kept outside the property cache in its own field, but subscribed so that its edits count
		/// in HasChanges.
		/// </summary>
		private void createDefaultVideowallAccessProperty()
		{
			var attr = new Attribute[]
			           {
				           new DisplayNameAttribute("EntityPermissions_DisplayNameDefaultVidiowallAccess"),
				           new CategoryAttribute("EntityPermissions_CategoryDefaultObjectPermissions"),
				           new TypeConverterAttribute(typeof(DefaultEntityPermissionConverter))
			           };

			// The value comes from FullAccess for unrestricted roles, else from a value set
			// through DefaultVideowallAccess, else from the role's stored default. It is read-only
			// only for unrestricted roles.
			var videowallAccessDescriptor = new PropertyDescriptorWrapper(
				ValuePropertyDescriptor.Create(PropertyName.DefaultVideoWallAccess,
				                               Role.IsUnrestricted
				                               ? VideowallAccess.FullAccess
				                               : PermissionFactory.Instance.GetVideowallAccess(_defaultVideowallAccess ?? Role.GlobalPermissions.DefaultVideowallAccess),
				                               attr, Role.IsUnrestricted));

			SubscribeToEditingStatusChangedOf(videowallAccessDescriptor);

			_defaultVideoWallAccessProperty = videowallAccessDescriptor;
		}

		private PropertyDescriptor createArchiveViewRestrictionsProperty(bool isUnrestricted)
		{
			var attr = new Attribute[]
					   {
						   new DisplayNameAttribute(StringResources.ArchiveViewRestrictionPropertyDescriptor_DisplayName),
						   new DescriptionAttribute(StringResources.ArchiveViewRestrictionPropertyDescriptor_Descriprion)
					   };

			var restrictions = Role.GlobalPermissions.ArchiveViewRestrictions;
			// Null stands for no depth restriction; with RestrictArchiveDepth true and 72 hours
			// the property shows 72.
			var value = restrictions?.RestrictArchiveDepth == true ? (ulong?)restrictions.ArchiveDepthHours : null;
			
			return ValuePropertyDescriptor.Create(PropertyName.ArchiveViewRestrictions, value, attr, IsReadOnly || isUnrestricted);
		}
		
		private PropertyDescriptor createWatermarkingAccessProperty(bool isUnrestricted)
		{
			var attr = new Attribute[]
					   {
						   new DisplayNameAttribute(StringResources.GlobalRestrictions_ForceUsernameWatermarking_PropertyDescriptor_DisplayName),
						   new DescriptionAttribute(StringResources.GlobalRestrictions_ForceUsernameWatermarking_PropertyDescriptor_Descriprion),
						   new CategoryAttribute("FeatureAccessPropertyDescriptor_CategoryFunctionsPermissions"),
						   new TypeConverterAttribute(typeof(ForceUsernameWatermarkingConverter))
					   };
			// Null is kept as its own state, separate from true and false, and is sent back
			// unchanged.
			var value = Role.GlobalPermissions.Restrictions?.ForceUsernameWatermarking;
			
			return ValuePropertyDescriptor.Create(PropertyName.GlobalRestrictions, value, attr, IsReadOnly || isUnrestricted);
		}

		private PropertyDescriptor createAllowPasswordChangeByUserProperty(bool isUnrestricted)
		{
			var attr = new Attribute[]
					   {
						   new DisplayNameAttribute(StringResources.GlobalRestrictions_ProhibitPasswordChange_PropertyDescriptor_DisplayName),
						   new DescriptionAttribute(StringResources.GlobalRestrictions_ProhibitPasswordChange_PropertyDescriptor_Descriprion),
						   new CategoryAttribute("FeatureAccessPropertyDescriptor_CategorySettingsPermissions")
					   };
			// The property shows the inverse of the stored prohibit flag, so missing restrictions
			// show password changes as allowed.
			var value = Role.GlobalPermissions.Restrictions?.ProhibitPasswordChange == true;

			return ValuePropertyDescriptor.Create(PropertyName.AllowPasswordChangeByUser, !value, attr, IsReadOnly || isUnrestricted);
		}
		
		private readonly IRootContainer _root;
		private readonly RoleTypeConverter _roleTypeConverter;
		/// <summary>
		/// The three subjects carry Save's output: role configuration changes, entity permission
		/// lists and global permissions.
		/// </summary>
		private readonly Subject<ChangeConfigRequest> _saveChangeRequests = new Subject<ChangeConfigRequest>();
		private readonly Subject<IReadOnlyCollection<IEntityPermission>> _saveEntityPermissionsRequests = new Subject<IReadOnlyCollection<IEntityPermission>>();
		private readonly Subject<GlobalPermissions> _saveGlobalPermissionsRequests = new Subject<GlobalPermissions>();
		/// <summary>
		/// Null until first accessed through its lazy property; code that uses the field directly
		/// checks for null.
		/// </summary>
		private DeviceEntitiesTypeDescriptor _entityPermissionDescriptor;
		private MacroTypeDescriptor _macroPermissionsDescriptor;
		/// <summary>
		/// Holds the videowall mirror subscription from CreateProperties; replacing or clearing its
		/// value disposes the previous subscription.
		/// </summary>
		private readonly SerialDisposable _entityPermissionSubscription = new SerialDisposable();
		/// <summary>
		/// Holds the cleanup that unsubscribes from the default videowall property's editing
		/// status.
		/// </summary>
		private readonly SerialDisposable _defaultPropertiesSubscription = new SerialDisposable();
		private PropertyDescriptorWrapper _defaultVideoWallAccessProperty;
		/// <summary>
		/// Pending default videowall access that overrides the role's stored value the next time
		/// that property is created.
		/// </summary>
		private EVideowallAccess? _defaultVideowallAccess;
		private bool _loadEntityPermissionsRequired;
	}
}
