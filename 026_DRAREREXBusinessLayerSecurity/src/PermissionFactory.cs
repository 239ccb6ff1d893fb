/*
 * Converts security permissions between two enum families: the legacy E-prefixed values found in
 * transport objects such as ObjectsPermissions, GroupPermissions and the permission info messages,
 * and the client-side access enums wrapped in entity and feature permissions. The static
 * constructor fills one lookup table per access kind by reading the AccessEnumAttribute on each
 * client enum member, and every instance shares those static tables. Incoming data goes through
 * the Create methods, which look values up in the tables and wrap them in EntityPermission or
 * FeaturePermission objects. Outgoing data goes through SetObjectPermissions, SetMacroPermissions
 * and the client-to-legacy getters, which read the attribute by reflection on each call. Group
 * folders also pass through fixed preset bundles and a merge step that fills Unspecified fields
 * from inherited access before sending.
 */
namespace DRAREREX.BusinessLayer.Security
{
    #region Using Directives

    using DRAREREX.BusinessLayer.Contracts.Security;
    using DRAREREX.BusinessLayer.Contracts.Security.Permissions;
    using DRAREREX.BusinessLayer.Security.Permissions;
    using Norvivio.Bl.Security;
    using ETelemetryPriority = Norvivio.Bl.Security.ETelemetryPriority;

    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using DRAREREX.Framework.UI.Utility;
    using DRAREREX.Framework.Utility;

    #endregion

    /// <summary>
    /// Creates permission objects based on enumerated permissions.
    /// </summary>
    public class PermissionFactory : 
        IPermissionFactory, 
        IPermissionMapper
    {
        /// <summary>
        /// Each table maps a legacy value to the client enum member whose AccessEnumAttribute names
        /// it. The tables are written only by the build methods during static construction and are
        /// only read afterwards, so a lookup from any thread sees a fully built table.
        /// </summary>
        private static readonly ConcurrentDictionary<EFeatureAccess, FeatureAccess> _featureAccessEnums;
        private static readonly ConcurrentDictionary<EMapAccess, MapAccess> _mapAccessEnums;
        private static readonly ConcurrentDictionary<ECameraAccess, CameraAccess> _cameraAccessEnums;
        private static readonly ConcurrentDictionary<EMicrophoneAccess, MicrophoneAccess> _microphoneAccessEnums;
        private static readonly ConcurrentDictionary<EArchiveAccess, ArchiveAccess> _archiveAccessEnums;
        private static readonly ConcurrentDictionary<EAcfaAccess, AcfaAccess> _acfaAccessEnums;
        private static readonly ConcurrentDictionary<EVideowallAccess, VideowallAccess> _videoWallAccessEnums;
        private static readonly ConcurrentDictionary<EAlertAccess, AlertAccess> _alertAccessEnums;
        private static readonly ConcurrentDictionary<EUserRightsSetupAccess, UserRightsSetupAccess> _userRightsSetupAccessEnums;
        private static readonly ConcurrentDictionary<EBookmarkAccess, BookmarkAccess> _commentAccessEnums;
        private static readonly ConcurrentDictionary<ETelemetryPriority, TelemetryPriority> _telemetryPrioritiesEnums;
        private static readonly ConcurrentDictionary<EMacrosAccess, MacroAccess> _macroAccessEnums;
        private static readonly ConcurrentDictionary<EPluginAccess, PluginAccess> _pluginAccessEnums;

        /// <summary>
        /// A plain Dictionary is enough here because nothing writes to it after the static
        /// constructor. Callers treat a GroupAccess without a bundle differently:
        /// SetObjectPermissions uses the indexer and gets KeyNotFoundException, while
        /// CreateFolderEntityPermission(preset) substitutes a bundle.
        /// </summary>
        private static readonly Dictionary<GroupAccess, GroupPermissions> _groupPermissions;
        /// <summary>
        /// Lazy creates the shared instance on the first read of Instance, and its default mode
        /// creates it at most once even when the first reads are concurrent. The public constructor
        /// stays usable, and any instance behaves the same because all state is static.
        /// </summary>
        private static readonly Lazy<IPermissionFactory> _lazy;
        
        /// <summary>
        /// The runtime runs this constructor before any member of the type is used, so every method
        /// can rely on populated tables. A client member without AccessEnumAttribute gets no entry.
        /// If two client members name the same legacy value, the one enumerated later by
        /// Enum.GetValues wins because the build methods assign through the indexer.
        /// </summary>
        static PermissionFactory()
        {
            _featureAccessEnums = new ConcurrentDictionary<EFeatureAccess, FeatureAccess>();
            _mapAccessEnums = new ConcurrentDictionary<EMapAccess, MapAccess>();
            _cameraAccessEnums = new ConcurrentDictionary<ECameraAccess, CameraAccess>();
            _microphoneAccessEnums = new ConcurrentDictionary<EMicrophoneAccess, MicrophoneAccess>();
            _archiveAccessEnums = new ConcurrentDictionary<EArchiveAccess, ArchiveAccess>();
            _acfaAccessEnums = new ConcurrentDictionary<EAcfaAccess, AcfaAccess>();
            _videoWallAccessEnums = new ConcurrentDictionary<EVideowallAccess, VideowallAccess>();
            _alertAccessEnums = new ConcurrentDictionary<EAlertAccess, AlertAccess>();
            _userRightsSetupAccessEnums = new ConcurrentDictionary<EUserRightsSetupAccess, UserRightsSetupAccess>();
            _commentAccessEnums = new ConcurrentDictionary<EBookmarkAccess, BookmarkAccess>();
            _telemetryPrioritiesEnums = new ConcurrentDictionary<ETelemetryPriority, TelemetryPriority>();
            _macroAccessEnums = new ConcurrentDictionary<EMacrosAccess, MacroAccess>();
            _pluginAccessEnums = new ConcurrentDictionary<EPluginAccess, PluginAccess>();

            // These preset bundles are used in two places: SetObjectPermissions sends them to the
            // server as is, and CreateFolderEntityPermission(preset) turns them into client
            // permissions. Editing a bundle changes both directions. Deny is also the fallback for
            // presets that aren't listed here. The keys are 095's GroupAccess levels (a group level is
            // a camera level, value for value); the older control and view presets have no level there.
            _groupPermissions = new Dictionary<GroupAccess, GroupPermissions>
            {
                [GroupAccess.FullAccess] = new GroupPermissions
                {
                    CameraAccess = ECameraAccess.FullAccess,
                    MicrophoneAccess = EMicrophoneAccess.FullAccess,
                    TelemetryPriority = ETelemetryPriority.TelemetryPriorityLowest,
                    AcfaAccess = EAcfaAccess.View
                },
                [GroupAccess.MonitoringArchive] = new GroupPermissions
                {
                    CameraAccess = ECameraAccess.Archive,
                    MicrophoneAccess = EMicrophoneAccess.MicrophoneAccessUnspecified,
                    TelemetryPriority = ETelemetryPriority.TelemetryPriorityLowest,
                    AcfaAccess = EAcfaAccess.View
                },
                [GroupAccess.NoAccess] = new GroupPermissions
                {
                    CameraAccess = ECameraAccess.Deny,
                    MicrophoneAccess = EMicrophoneAccess.Deny,
                    TelemetryPriority = ETelemetryPriority.TelemetryPriorityNoAccess,
                    AcfaAccess = EAcfaAccess.Deny
                }
            };

            _lazy = new Lazy<IPermissionFactory>(() =>
                new PermissionFactory());

            // Feature access has its own builder because None and the all-bits value must be
            // skipped before attributes are read.
            buildFeatureAccessEnums();
            // Each call fills a separate table, so their order does not matter.
            buildEntityAccessEnums<ECameraAccess, CameraAccess>(_cameraAccessEnums);
            buildEntityAccessEnums<EArchiveAccess, ArchiveAccess>(_archiveAccessEnums);
            buildEntityAccessEnums<EAcfaAccess, AcfaAccess>(_acfaAccessEnums);
            buildEntityAccessEnums<EMicrophoneAccess, MicrophoneAccess>(_microphoneAccessEnums);
            buildEntityAccessEnums<EVideowallAccess, VideowallAccess>(_videoWallAccessEnums);
            buildEntityAccessEnums<EMapAccess, MapAccess>(_mapAccessEnums);
            buildEntityAccessEnums<EAlertAccess, AlertAccess>(_alertAccessEnums);
            buildEntityAccessEnums<EUserRightsSetupAccess, UserRightsSetupAccess>(_userRightsSetupAccessEnums);
            buildEntityAccessEnums<EBookmarkAccess, BookmarkAccess>(_commentAccessEnums);
            buildEntityAccessEnums<ETelemetryPriority, TelemetryPriority>(_telemetryPrioritiesEnums);
            buildEntityAccessEnums<EMacrosAccess, MacroAccess>(_macroAccessEnums);
            buildEntityAccessEnums<EPluginAccess, PluginAccess>(_pluginAccessEnums);
        }

        /// <summary>
        /// Gets the singleton instance of the factory.
        /// </summary>
        public static IPermissionFactory Instance => _lazy.Value;

        /// <summary>
        /// Creates an entity permission.
        /// </summary>
        /// <typeparam name="T">The type of the permissions.</typeparam>
        /// <param name="entity">The secured entity.</param>
        /// <param name="access">The access permissions.</param>
        /// <param name="inherited">Whether the permission is inherited.</param>
        /// <returns></returns>
        public IEntityPermission CreateEntityPermission<T>(
            ISecuredEntity entity,
            T access,
            bool inherited = false)
            where T : IComparable
        {
            var permissions = new GenericEntityAccess<T>(access);
            // For an inherited permission, the given access becomes the inherited value and the
            // editable target starts at default(T), the zero member of T. Otherwise the access is
            // the target and there is no inherited value. Example: CameraAccess.Archive with
            // inherited true gives target default(CameraAccess) and inherited Archive.
            var inheritedPermissions = inherited ? permissions : null;
            var targetPermissions = inherited ? new GenericEntityAccess<T>(default(T)) : permissions;
            return new EntityPermission(entity, targetPermissions, inheritedPermissions);
        }

        /// <summary>
        /// Creates a feature permission based on the entity permission.
        /// </summary>
        /// <param name="permissions">The API permission object.</param>
        /// <returns></returns>
        public IFeaturePermission CreateFeaturePermission(GlobalPermissions permissions)
        {
            // Starting from None means a null or empty list yields a permission with no features
            // rather than null.
            var entityPermission = new FeaturePermission(FeatureAccess.None);
            if (permissions.FeatureAccess == null ||
                permissions.FeatureAccess.Count == 0)
            {
                return entityPermission;
            }

            // Legacy values without a table entry are dropped by GetFeatureAccess(IList), so a
            // list of only unknown values also ends as None.
            entityPermission.Access = GetFeatureAccess(permissions.FeatureAccess);
            return entityPermission;
        }

        /// <summary>
        /// Sets object permissions based on provided permissions object.
        /// </summary>
        public void SetObjectPermissions(IEntityPermission permission, ObjectsPermissions objectsPermissions, IDictionary<string, GroupPermissions> groupPermissions)
        {
            // Dispatch is by the runtime type of the access value, checked in this order. The
            // first match writes one entry keyed by EntityName and returns, and a value of any
            // other type writes nothing. Writing through the indexer replaces an earlier entry for
            // the same entity.
            var access = permission.Access.AccessValue;
            if (access is CameraAccess)
            {
                // The value is converted by reading the AccessEnumAttribute on its member, so a
                // member without one is sent as default(ECameraAccess).
                objectsPermissions.CameraAccess[permission.EntityName] = getAccessEnum<ECameraAccess>(permission.Access.AccessValue);
                return;
            }

            if (access is MicrophoneAccess)
            {
                objectsPermissions.MicrophoneAccess[permission.EntityName] = getAccessEnum<EMicrophoneAccess>(permission.Access.AccessValue);
                return;
            }

            // TelemetryAccess and TelemetryPriority values both go into the same TelemetryPriority
            // dictionary, each converted through the attribute on its own member.
            if (access is TelemetryAccess || access is TelemetryPriority)
            {
                objectsPermissions.TelemetryPriority[permission.EntityName] = getAccessEnum<ETelemetryPriority>(permission.Access.AccessValue);
                return;
            }

            if (access is ArchiveAccess)
            {
                objectsPermissions.ArchiveAccess[permission.EntityName] = getAccessEnum<EArchiveAccess>(permission.Access.AccessValue);
                return;
            }

            if (access is AcfaAccess)
            {
                objectsPermissions.AcfaAccess[permission.EntityName] = getAccessEnum<EAcfaAccess>(permission.Access.AccessValue);
                return;
            }

            if (access is VideowallAccess)
            {
                objectsPermissions.VideowallAccess[permission.EntityName] = getAccessEnum<EVideowallAccess>(permission.Access.AccessValue);
                return;
            }

            // This check reads permission.Access itself, not its AccessValue. Because it sits
            // before the GroupAccess check, an editable group folder is written as a merged bundle
            // into groupPermissions rather than objectsPermissions.
            if (permission.Access is GroupFolderEntityAccess)
            {
				// Fields the editable copy leaves Unspecified are taken from the inherited access
				// before conversion, so inherited values are sent for them.
				var merged = mergeGroupFolderPermissionsForTransport(permission);
				// Each merged client value is turned back into its legacy value through its
				// attribute. A value without one becomes the legacy enum's default.
				groupPermissions[permission.EntityName] = new GroupPermissions
                {
                    CameraAccess = getAccessEnum<ECameraAccess>(merged.CameraAccess),
                    MicrophoneAccess = getAccessEnum<EMicrophoneAccess>(merged.MicrophoneAccess),
                    TelemetryPriority = getAccessEnum<ETelemetryPriority>(merged.TelemetryPriority),
                    AcfaAccess = getAccessEnum<EAcfaAccess>(merged.AcfaAccess),
                };
                return;
            }

            // A preset is sent as its stored bundle from _groupPermissions. The indexer throws
            // KeyNotFoundException for a GroupAccess that has no bundle.
            if (permission.Access.AccessValue is GroupAccess groupAccess)
            {
                groupPermissions[permission.EntityName] = _groupPermissions[groupAccess];
                return;
            }

            if (permission.Access.AccessValue is PluginAccess)
            {
                objectsPermissions.PluginAccess[permission.EntityName] = getAccessEnum<EPluginAccess>(permission.Access.AccessValue);
                return;
            }
        }

        /// <summary>
        /// Sets macro permissions based on provided permissions object.
        /// </summary>
        public void SetMacroPermissions(IEntityPermission permission, IDictionary<string, EMacrosAccess> permissions)
        {
            // Only MacroAccess values are handled, and any other kind is ignored. Add throws
            // ArgumentException if the dictionary already holds the entity name, so each macro
            // entity must be passed once per dictionary.
            var access = permission.Access.AccessValue;
            if (access is MacroAccess)
            {
                // The cast is safe because of the type test above; the conversion reads the
                // member's attribute.
                permissions.Add(permission.EntityName, GetMacroAccess((MacroAccess)access));
            }
        }

        /// <summary>
        /// Maps legacy map access value to new map access value.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public MapAccess GetMapAccess(EMapAccess value)
        {
            // Each legacy-to-client getter returns a fixed fallback for a value that isn't mapped,
            // so an unknown server value never throws. The fallbacks differ by kind: map, alert,
            // bookmark, archive and microphone fall back to ViewAccess, user rights to
            // PermissionsDeny, and camera to UseAccess. In 095's levels: view is ViewOnly (map, alert),
            // Monitoring (microphone), the lowest bookmark level; archive, video wall and macro access
            // is only forbid or full, so their view is full; camera use is full, as the use-all preset.
            return !_mapAccessEnums.TryGetValue(value, out MapAccess mapAccess)
                ? MapAccess.ViewOnly
                : mapAccess;
        }

        /// <summary>
        /// Maps map access value to legacy map access value.
        /// </summary>
        public EMapAccess GetMapAccess(MapAccess mapAccess)
        {
            // Every client-to-legacy getter reads the member's attribute by reflection on each
            // call instead of using the tables. A member without the attribute returns
            // default(EMapAccess).
            return getAccessEnum<EMapAccess, MapAccess>(mapAccess);
        }

        /// <summary>
        /// Maps legacy alert value to new alert permission value.
        /// </summary>
        /// <param name="alertAccess">Alert access.</param>
        /// <returns></returns>
        public AlertAccess GetAlertAccess(EAlertAccess alertAccess)
        {
            // An alert value without a table entry falls back to ViewOnly.
            return !_alertAccessEnums.TryGetValue(alertAccess, out AlertAccess value)
                ? AlertAccess.ViewOnly
                : value;
        }

        /// <summary>
        /// Maps alert access to legacy alert value.
        /// </summary>
        /// <param name="alertAccess">Alert access.</param>
        /// <returns></returns>
        public EAlertAccess GetAlertAccess(AlertAccess alertAccess)
        {
            return getAccessEnum<EAlertAccess, AlertAccess>(alertAccess);
        }

        /// <summary>
        /// Maps legacy user rights access permissions to user rights access.
        /// </summary>
        /// <param name="access">User rights access permissions.</param>
        /// <returns></returns>
        public UserRightsSetupAccess GetUserRightsSetupAccess(EUserRightsSetupAccess access)
        {
            // A user rights value without a table entry falls back to NoAccess.
            return !_userRightsSetupAccessEnums.TryGetValue(access, out UserRightsSetupAccess value)
                ? UserRightsSetupAccess.NoAccess
                : value;
        }

        /// <summary>
        /// Maps user rights access permissions to legacy user rights access value.
        /// </summary>
        /// <param name="access">User rights access permissions.</param>
        /// <returns></returns>
        public EUserRightsSetupAccess GetUserRightsSetupAccess(UserRightsSetupAccess access)
        {
            return getAccessEnum<EUserRightsSetupAccess, UserRightsSetupAccess>(access);
        }

        /// <summary>
        /// Maps legacy bookmark value to new bookmark access value.
        /// </summary>
        /// <param name="bookmarkAccess"></param>
        /// <returns></returns>
        public BookmarkAccess GetBookmarkAccess(EBookmarkAccess bookmarkAccess)
        {
            // A bookmark value without a table entry falls back to NoAccess.
            return !_commentAccessEnums.TryGetValue(bookmarkAccess, out BookmarkAccess value)
                ? BookmarkAccess.NoAccess
                : value;
        }

        /// <summary>
        /// Maps bookmark access to legacy bookmark value.
        /// </summary>
        public EBookmarkAccess GetBookmarkAccess(BookmarkAccess bookmarkAccess)
        {
            return getAccessEnum<EBookmarkAccess, BookmarkAccess>(bookmarkAccess);
        }

        /// <summary>
        /// Maps legacy CameraAccess value to new CameraAccess value.
        /// </summary>
        public CameraAccess GetCameraAccess(ECameraAccess cameraAccess)
        {
            // A camera value without a table entry falls back to FullAccess here.
            // mapToGroupFolderPermissions gives CameraAccess.Unspecified for the same miss.
            return !_cameraAccessEnums.TryGetValue(cameraAccess, out var value)
                ? CameraAccess.FullAccess
                : value;
        }

        /// <summary>
        /// Maps CameraAccess value to old CameraAccess value.
        /// </summary>
        public ECameraAccess GetCameraAccess(CameraAccess cameraAccess)
        {
            return getAccessEnum<ECameraAccess, CameraAccess>(cameraAccess);
        }

        /// <summary>
        /// Maps legacy ArchiveAccess value to new ArchiveAccess value.
        /// </summary>
        public ArchiveAccess GetArchiveAccess(EArchiveAccess archiveAccess)
        {
            // An archive value without a table entry falls back to FullAccess.
            return !_archiveAccessEnums.TryGetValue(archiveAccess, out var value) 
                ? ArchiveAccess.FullAccess
                : value;
        }

        /// <summary>
        /// Maps ArchiveAccess value to old ArchiveAccess value.
        /// </summary>
        public EArchiveAccess GetArchiveAccess(ArchiveAccess archiveAccess)
        {
            return getAccessEnum<EArchiveAccess, ArchiveAccess>(archiveAccess);
        }

        /// <summary>
        /// Converts through the Acfa table, with AcfaAccess.View for any value that has no entry.
        /// </summary>
        public AcfaAccess GetAcfaAccess(EAcfaAccess acfaAccess)
        {
            return !_acfaAccessEnums.TryGetValue(acfaAccess, out var value)
                ? AcfaAccess.View
                : value;
        }

        /// <summary>
        /// Reverse direction through the member's AccessEnumAttribute, giving default(EAcfaAccess)
        /// when the attribute is absent.
        /// </summary>
        public EAcfaAccess GetAcfaAccess(AcfaAccess acfaAccess)
        {
            return getAccessEnum<EAcfaAccess, AcfaAccess>(acfaAccess);
        }
        
        /// <summary>
        /// Maps legacy microphone value to new MicrophoneAccess value.
        /// </summary>
        public MicrophoneAccess GetMicrophoneAccess(EMicrophoneAccess microphoneAccess)
        {
            // A microphone value without a table entry falls back to Monitoring.
            return !_microphoneAccessEnums.TryGetValue(microphoneAccess, out var value)
                ? MicrophoneAccess.Monitoring
                : value;
        }

        /// <summary>
        /// Maps MicrophoneAccess value to old microphone value.
        /// </summary>
        public EMicrophoneAccess GetMicrophoneAccess(MicrophoneAccess microphoneAccess)
        {
            return getAccessEnum<EMicrophoneAccess, MicrophoneAccess>(microphoneAccess);
        }

        /// <summary>
        /// Maps legacy TelemetryPriority value to new TelemetryPriority value.
        /// </summary>
        public TelemetryPriority GetTelemetryPriority(ETelemetryPriority telemetryPriority)
        {
            // A telemetry value without a table entry falls back to Lowest.
            return !_telemetryPrioritiesEnums.TryGetValue(telemetryPriority, out var value)
                ? TelemetryPriority.Lowest
                : value;
        }

        /// <summary>
        /// Maps TelemetryPriority value to old TelemetryPriority value.
        /// </summary>
        public ETelemetryPriority GetTelemetryPriority(TelemetryPriority telemetryPriority)
        {
            return getAccessEnum<ETelemetryPriority, TelemetryPriority>(telemetryPriority);
        }

        public VideowallAccess GetVideowallAccess(EVideowallAccess videowallAccess)
        {
            // A video wall value without a table entry falls back to FullAccess.
            return !_videoWallAccessEnums.TryGetValue(videowallAccess, out var value)
                ? VideowallAccess.FullAccess
                : value;
        }

        public EVideowallAccess GetVideowallAccess(VideowallAccess videowallAccess)
        {
            return getAccessEnum<EVideowallAccess, VideowallAccess>(videowallAccess);
        }


        /// <summary>
        /// Maps legacy MacrosAccess value to new MacrosAccess value.
        /// </summary>
        public MacroAccess GetMacroAccess(EMacrosAccess macrosAccess)
        {
            // A macro value without a table entry falls back to FullAccess.
            return !_macroAccessEnums.TryGetValue(macrosAccess, out var value)
                ? MacroAccess.FullAccess
                : value;
        }

        /// <summary>
        /// Maps MacrosAccess value to old MacrosAccess value.
        /// </summary>
        public EMacrosAccess GetMacroAccess(MacroAccess macrosAccess)
        {
            return getAccessEnum<EMacrosAccess, MacroAccess>(macrosAccess);
        }

        /// <summary>
        /// Maps legacy plugin value to new plugin access value.
        /// </summary>
        /// <param name="access"></param>
        /// <returns></returns>
        public PluginAccess GetPluginAccess(EPluginAccess access)
        {
            // A plugin value without a table entry falls back to ViewAccess.
            return !_pluginAccessEnums.TryGetValue(access, out var value)
                ? PluginAccess.ViewAccess
                : value;
        }

        /// <summary>
        /// Maps plugin access value to legacy plugin access value.
        /// </summary>
        public EPluginAccess GetPluginAccess(PluginAccess access)
        {
            return getAccessEnum<EPluginAccess, PluginAccess>(access);
        }

        /// <summary>
        /// Creates entity permissions based on provided permission object.
        /// </summary>
        public IEnumerable<IEntityPermission> CreateEntityPermissions(IReadOnlyCollection<ISecuredEntity> entities, ObjectsPermissions permissions)
        {
            // As an iterator, this method runs nothing until enumeration starts. The null check
            // and the dictionary build below happen at that point, and enumerating twice repeats
            // them.
            if (permissions == null)
            {
                yield break;
            }
            
            // Entities are matched by AccessPoint, ignoring case. ToDictionary throws
            // ArgumentException when two entities share an AccessPoint under that comparison, and
            // the throw happens when enumeration begins.
            var entitiesDictionary = entities.ToDictionary(entity => entity.AccessPoint, StringComparer.OrdinalIgnoreCase);

            // Each kind yields a non-inherited permission for every key that names a known entity
            // and whose value has a table entry; anything else is skipped silently. One entity can
            // therefore yield several permissions, in the order camera, archive, Acfa, telemetry,
            // microphone, video wall, plugin.
            foreach (var permission in permissions.CameraAccess)
            {
                if (entitiesDictionary.TryGetValue(permission.Key, out var entity) &&
                    _cameraAccessEnums.TryGetValue(permission.Value, out var value))
                {
                    yield return CreateEntityPermission(entity, value);

                    continue;
                }
            }

            foreach (var permission in permissions.ArchiveAccess)
            {
                if (entitiesDictionary.TryGetValue(permission.Key, out var entity) &&
                    _archiveAccessEnums.TryGetValue(permission.Value, out var value))
                {
                    yield return CreateEntityPermission(entity, value);

                    continue;
                }
            }

            foreach (var permission in permissions.AcfaAccess)
            {
                if (entitiesDictionary.TryGetValue(permission.Key, out var entity) &&
                    _acfaAccessEnums.TryGetValue(permission.Value, out var value))
                {
                    yield return CreateEntityPermission(entity, value);

                    continue;
                }
            }

            foreach (var permission in permissions.TelemetryPriority)
            {
                if (entitiesDictionary.TryGetValue(permission.Key, out var entity) &&
                    _telemetryPrioritiesEnums.TryGetValue(permission.Value, out var value))
                {
                    yield return CreateEntityPermission(entity, value);

                    continue;
                }
            }

            foreach (var permission in permissions.MicrophoneAccess)
            {
                if (entitiesDictionary.TryGetValue(permission.Key, out var entity) &&
                    _microphoneAccessEnums.TryGetValue(permission.Value, out var value))
                {
                    yield return CreateEntityPermission(entity, value);

                    continue;
                }
            }

            // Need to create entity permissions for all entities with video walls.
            foreach (var permission in permissions.VideowallAccess.Keys)
            {
                if (entitiesDictionary.TryGetValue(permission, out var entity))
                {
                    // An unspecified video wall value is treated as VideowallAccessFull before
                    // lookup. An entity listed as unspecified still gets a permission as long as
                    // the full value has a table entry.
                    var permissionEnum = permissions.VideowallAccess[permission] == EVideowallAccess.VideowallAccessUnspecified
                        ? EVideowallAccess.VideowallAccessFull
                        : permissions.VideowallAccess[permission];

                    if (_videoWallAccessEnums.TryGetValue(permissionEnum, out var value))
                    {
                        yield return CreateEntityPermission(entity, value);
                    }
                }
            }

            // Need to create plugin permissions for all entities with plugins.
            foreach (var permission in permissions.PluginAccess.Keys)
            {
                if (entitiesDictionary.TryGetValue(permission, out var entity))
                {
                    // In the same way, an unspecified plugin value becomes PluginAccessRead before
                    // lookup.
                    var permissionEnum = permissions.PluginAccess[permission] == EPluginAccess.PluginAccessUnspecified
                        ? EPluginAccess.PluginAccessRead
                        : permissions.PluginAccess[permission];

                    if (_pluginAccessEnums.TryGetValue(permissionEnum, out var value))
                    {
                        yield return CreateEntityPermission(entity, value);
                    }
                }
            }
        }

        /// <summary>
        /// Creates an entity permission based on the permissions info object passed.
        /// </summary>
        public IEntityPermission CreateEntityPermissionFromInfo(ISecuredEntity entity, ObjectPermissionsInfo permissions)
        {
            // Reads only the sub-permission that PermissionCase names. It returns null for any
            // case not listed and for a value with no table entry, so callers must handle null.
            switch (permissions.PermissionCase)
            {
                case ObjectPermissionsInfo.PermissionOneofCase.CameraPermissions:
                    if (_cameraAccessEnums.TryGetValue(permissions.CameraPermissions.CameraAccess, out var cameraAccess))
                    {
                        // Inherited is passed through, so an inherited value lands in the
                        // inherited slot and the editable access starts at default(CameraAccess).
                        return CreateEntityPermission(entity, cameraAccess, permissions.Inherited);
                    }
                    break;

                case ObjectPermissionsInfo.PermissionOneofCase.ArchivePermissions:
                    if (_archiveAccessEnums.TryGetValue(permissions.ArchivePermissions.ArchiveAccess,
                        out var archiveAccess))
                    {
                        return CreateEntityPermission(entity, archiveAccess, permissions.Inherited);
                    }
                    break;
                case ObjectPermissionsInfo.PermissionOneofCase.AcfaPermissions:
                    if (_acfaAccessEnums.TryGetValue(permissions.AcfaPermissions.AcfaAccess,
                            out var acfaAccess))
                    {
                        return CreateEntityPermission(entity, acfaAccess, permissions.Inherited);
                    }
                    break;

                case ObjectPermissionsInfo.PermissionOneofCase.MicrophonePermissions:
                    if (_microphoneAccessEnums.TryGetValue(permissions.MicrophonePermissions.MicrophoneAccess,
                        out var microphoneAccess))
                    {
                        return CreateEntityPermission(entity, microphoneAccess, permissions.Inherited);
                    }
                    break;

                case ObjectPermissionsInfo.PermissionOneofCase.TelemetryPermissions:
                    if (_telemetryPrioritiesEnums.TryGetValue(permissions.TelemetryPermissions.TelemetryPriority,
                        out var priority))
                    {
                        return CreateEntityPermission(entity, priority, permissions.Inherited);
                    }
                    break;

                case ObjectPermissionsInfo.PermissionOneofCase.VideowallPermissions:
                    if (_videoWallAccessEnums.TryGetValue(permissions.VideowallPermissions.VideowallAccess,
                        out var videoWallAccess))
                    {
                        return CreateEntityPermission(entity, videoWallAccess, permissions.Inherited);
                    }
                    break;

                case ObjectPermissionsInfo.PermissionOneofCase.PluginPermissions:
                    if (_pluginAccessEnums.TryGetValue(permissions.PluginPermissions.PluginAccess,
                        out var pluginAccess))
                    {
                        return CreateEntityPermission(entity, pluginAccess, permissions.Inherited);
                    }
                    break;
            }

            return null;
        }

        public IEntityPermission CreateEntityPermissionFromInfo(ISecuredEntity entity, MacrosAccessData permissions)
        {
            // A value without an entry gives null, not a fallback. GetMacroAccess(EMacrosAccess)
            // instead falls back to FullAccess.
            if (!_macroAccessEnums.TryGetValue(permissions.Access, out var macroAccess))
            {
                return null;
            }

            return CreateEntityPermission(entity, macroAccess, permissions.Inherited);
        }

        /// <summary>
        /// Creates entity permissions based on provided permission object.
        /// </summary>
        public IEnumerable<IEntityPermission> CreateEntityPermissions(IDictionary<ISecuredEntity, GroupPermissions> permissions)
        {
            // Also lazy: nothing runs until enumeration. Each pair yields one non-inherited folder
            // permission, in the dictionary's enumeration order, and the yielded items are never
            // null.
            if (permissions == null)
            {
                yield break;
            }

            foreach (var permission in permissions)
            {
                yield return CreateFolderEntityPermission(permission.Key, permission.Value);
            }
        }

        public IEntityPermission CreateEntityPermissionFromInfo(
            ISecuredEntity entity,
            GroupPermissionsInfo permissions)
        {
            // Null info and info without GroupPermissions both yield null.
            var source = permissions?.GroupPermissions;
            if (source == null)
            {
                return null;
            }

            var editable = new GroupFolderEntityAccess(mapToGroupFolderPermissions(source));
            // For an inherited folder, the received bundle becomes the inherited access and the
            // editable access is a fresh GroupFolderPermissions. When saving,
            // mergeGroupFolderPermissionsForTransport fills the editable copy's Unspecified fields
            // from this inherited one.
            if (permissions.Inherited)
            {
                var placeholder = new GroupFolderEntityAccess(new GroupFolderPermissions());
                return new EntityPermission(entity, placeholder, editable.Clone());
            }

            // A non-inherited folder carries no inherited access, so the merge step sends the
            // editable values unchanged.
            return new EntityPermission(entity, editable);
        }

        /// <summary>
        /// Creates an entity permission based on the permissions received from the API.
        /// </summary>
        public IEntityPermission CreateFolderEntityPermission(
            ISecuredEntity entity,
            GroupPermissions permissions)
        {
            // No inherited access is set, even when the bundle came from a preset.
            return new EntityPermission(
                entity,
                new GroupFolderEntityAccess(mapToGroupFolderPermissions(permissions)));
        }

        /// <summary>
        /// Creates an entity permission based on the permissions received from the API.
        /// </summary>
        public IEntityPermission CreateFolderEntityPermission(
            ISecuredEntity entity,
            GroupAccess preset)
        {
            if (!_groupPermissions.TryGetValue(preset, out var permissions))
            {
                permissions = _groupPermissions[GroupAccess.NoAccess];
            }

            // Example: MonitoringArchive sends ECameraAccess.Archive through the camera table. Its
            // MicrophoneAccessUnspecified becomes the client member whose attribute names it, or
            // MicrophoneAccess.Unspecified if no member does.
            return CreateFolderEntityPermission(entity, permissions);
        }

        public IEntityPermission CreateFolderEntityPermissionPlaceholder(ISecuredEntity entity)
        {
            // Both slots start from a fresh GroupFolderPermissions, so until one is assigned, the
            // merge step has only those fresh values to send.
            var placeholder = new GroupFolderEntityAccess(new GroupFolderPermissions());
            return new EntityPermission(entity, placeholder, placeholder.Clone());
        }

        /// <summary>
        /// Each legacy field goes through its table. A value without an entry becomes the client
        /// Unspecified member, not the fallbacks the single-value getters use. Example: the
        /// NoAccess preset's ECameraAccess.Deny becomes the CameraAccess member whose attribute
        /// names Deny.
        /// </summary>
        private GroupFolderPermissions mapToGroupFolderPermissions(GroupPermissions gp)
        {
            return new GroupFolderPermissions
            {
                CameraAccess = _cameraAccessEnums.TryGetValue(gp.CameraAccess, out var camera)
                    ? camera
                    : CameraAccess.Unspecified,
                MicrophoneAccess = _microphoneAccessEnums.TryGetValue(gp.MicrophoneAccess, out var mic)
                    ? mic
                    : MicrophoneAccess.Unspecified,
                TelemetryPriority = _telemetryPrioritiesEnums.TryGetValue(gp.TelemetryPriority, out var tel)
                    ? tel
                    : TelemetryPriority.Unspecified,
                AcfaAccess = _acfaAccessEnums.TryGetValue(gp.AcfaAccess, out var acfa)
                    ? acfa
                    : AcfaAccess.Unspecified
            };
        }

        /// <summary>
        /// True for null or when all four fields are Unspecified; a single set field makes it
        /// false.
        /// </summary>
        private static bool isUnspecified(GroupFolderPermissions p)
        {
            // Treat null as unspecified.
            if (p == null)
            {
                return true;
            }
            return p.CameraAccess == CameraAccess.Unspecified
                   && p.MicrophoneAccess == MicrophoneAccess.Unspecified
                   && p.TelemetryPriority == TelemetryPriority.Unspecified
                   && p.AcfaAccess == AcfaAccess.Unspecified;
        }

        /// <summary>
        /// Builds the bundle sent for a group folder. It uses the editable values alone when there
        /// is no inherited access, and otherwise merges field by field. Example: editable camera
        /// Archive with inherited camera FullAccess sends Archive, and editable microphone
        /// Unspecified with inherited Monitoring sends Monitoring.
        /// </summary>
        private static GroupFolderPermissions mergeGroupFolderPermissionsForTransport(
            IEntityPermission permission)
        {
            // A non-folder access yields a fresh, empty bundle.
            if (!(permission.Access is GroupFolderEntityAccess editable))
            {
                return new GroupFolderPermissions();
            }
            var sent = editable.Permissions;
            // Without inherited access, the editable values are sent as they are, Unspecified
            // fields included.
            if (!(permission.InheritedAccess is GroupFolderEntityAccess inherited))
            {
                return sent;
            }

            return new GroupFolderPermissions
            {
                CameraAccess = sent.CameraAccess == CameraAccess.Unspecified
                    ? inherited.Permissions.CameraAccess
                    : sent.CameraAccess,
                MicrophoneAccess = sent.MicrophoneAccess == MicrophoneAccess.Unspecified
                    ? inherited.Permissions.MicrophoneAccess
                    : sent.MicrophoneAccess,
                TelemetryPriority = sent.TelemetryPriority == TelemetryPriority.Unspecified
                    ? inherited.Permissions.TelemetryPriority
                    : sent.TelemetryPriority,
                AcfaAccess = sent.AcfaAccess == AcfaAccess.Unspecified
                    ? inherited.Permissions.AcfaAccess
                    : sent.AcfaAccess
            };
        }

        /// <summary>
        /// Creates a list of permissions based on the feature access object.
        /// </summary>
        public IEnumerable<EFeatureAccess> GetFeatureAccess(IFeaturePermission featurePermission)
        {
            // Null gives an empty sequence. A non-null permission with no listed flag set gives
            // FeatureAccessForbidAll instead, so a real permission never yields an empty result.
            // Result order follows ConcurrentDictionary enumeration, which is not guaranteed.
            if  (featurePermission == null)
            {
                return Enumerable.Empty<EFeatureAccess>();
            }

            var result = _featureAccessEnums
                .Where(entry => featurePermission.Access.IsSet(entry.Value))
                .Select(entry => entry.Key)
                .ToList();

            if (result.Any())
            {
                return result;
            }

            return EFeatureAccess.FeatureAccessForbidAll.Yield();
        }

        /// <summary>
        /// Creates a feature access object from the list of permissions.
        /// </summary>
        public FeatureAccess GetFeatureAccess(IList<EFeatureAccess> permissions)
        {
            // Starts from None and ORs in the flag of each recognised legacy value; unknown values
            // and duplicates change nothing. Example: two legacy values mapped to flags 1 and 4
            // give 5, and listing either one twice still gives 5.
            var featureAccess = FeatureAccess.None;
            foreach (var permission in permissions)
            {
                if (_featureAccessEnums.TryGetValue(permission, out var value))
                {
                    featureAccess |= value;
                }
            }

            return featureAccess;
        }

        /// <summary>
        /// Converts a feature access object to a list of enumerated permissions.
        /// </summary>
        public IList<EFeatureAccess> GetFeatureAccess(FeatureAccess featureAccess)
        {
            // Unlike the IFeaturePermission overload, this one has no ForbidAll fallback, so a
            // value with no listed flag set gives an empty list.
            return _featureAccessEnums
                .Where(entry => featureAccess.IsSet(entry.Value))
                .Select(entry => entry.Key)
                .ToList();
        }

        /// <summary>
        /// The value -1, which is all bits and reached through unchecked, and None are filtered
        /// out, so neither becomes a table entry or gets ORed in. Every other member with an
        /// attribute maps its legacy value to that member.
        /// </summary>
        private static void buildFeatureAccessEnums()
        {
            Enum.GetValues(typeof(FeatureAccess))
                .Cast<FeatureAccess>()
                .Where(value => value != unchecked((FeatureAccess) (-1)) && value != FeatureAccess.None)
                .ForEach(value =>
                {
                    if (tryGetAccessEnum(value, out EFeatureAccess key))
                    {
                        _featureAccessEnums[key] = value;
                    }
                });
        }

        /// <summary>
        /// The constraints only require IComparable, but TValue must be an enum type, or
        /// Enum.GetValues throws ArgumentException.
        /// </summary>
        private static void buildEntityAccessEnums<TKey, TValue>(ConcurrentDictionary<TKey, TValue> dictionary)
            where TKey : IComparable
            where TValue : IComparable
        {
            Enum.GetValues(typeof(TValue))
                .Cast<TValue>()
                .ForEach(value =>
                {
                    if (tryGetAccessEnum(value, out TKey key))
                    {
                        dictionary[key] = value;
                    }
                });
        }

        /// <summary>
        /// Overload for call sites that know the source type. It boxes the value and defers to the
        /// object-based overload.
        /// </summary>
        private static TResult getAccessEnum<TResult, TValue>(TValue value)
        {
            return getAccessEnum<TResult>(value);
        }

        private static TResult getAccessEnum<TResult>(object value)
        {
            // The success flag is ignored, so a member without the attribute silently becomes
            // default(TResult).
            tryGetAccessEnum(value, out TResult key);
            return key;
        }

        private static bool tryGetAccessEnum<TResult>(object value, out TResult key)
        {
            // Finds the enum field whose name equals value.ToString() and reads its
            // AccessEnumAttribute. The value must be a non-null named member: for a flag
            // combination or an undefined number, ToString gives no field name, GetField returns
            // null, and the chained call throws NullReferenceException.
            if (value.GetType().GetField(value.ToString())
                .GetCustomAttributes(typeof(AccessEnumAttribute), false)
                .FirstOrDefault() is AccessEnumAttribute attribute)
            {
                // The cast through object lets the generic method return the attribute's stored
                // value as TResult.
                key = (TResult)(object)attribute.Value;
                return true;
            }

            // Members without the attribute report false with the default value, which the build
            // methods use to skip them.
            key = default(TResult);
            return false;
        }
    }
}
