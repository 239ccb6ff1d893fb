/*
 * Extends the server security configuration provider with an entity permissions provider that is
 * chosen by server version and built lazily. Incoming permission changes are forwarded to that
 * provider. It is created on the first read of EntityPermissions or on the first change set, takes
 * the current user at that moment, and is added to Cleanup for disposal with this object.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Security;
using Norvivio.Bl.Security;
using DRAREREX.BusinessLayer.Contracts.Security.Permissions;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.Utility;
using Google.Protobuf.Collections;

namespace DRAREREX.BusinessLayer.Security
{
    public class MainAppServerSecurityConfigurationProvider : ServerSecurityConfigurationProvider
    {
        private readonly System.Lazy<IEntityPermissionsProvider> _entitiesPermissionsProvider;

        protected new IRootContainer Root
        {
            get => base.Root as IRootContainer;
            set => base.Root = value;
        }

        public MainAppServerSecurityConfigurationProvider(IRootContainer root)
            : base(root)
        {
            _entitiesPermissionsProvider = new System.Lazy<IEntityPermissionsProvider>(() =>
            {
                // If NgpVersion.Is460Branch returns true for the root, ObjectsPermissionsProvider
                // is used. Otherwise ObjectPermissionsInfoProvider is used.
                IEntityPermissionsProvider entityPermissionsProvider = DRAREREX.BusinessLayer.Utility.NgpVersion.Is460Branch(Root)
                    ? new ObjectsPermissionsProvider(Root)
                    : new ObjectPermissionsInfoProvider(Root);

                // Assigned once, when the lazy value is built; later changes to CurrentUser are
                // not passed on from here.
                entityPermissionsProvider.CurrentUser = CurrentUser;
                Cleanup.Add(entityPermissionsProvider);

                return entityPermissionsProvider;
            });
        }

        public IEntityPermissionsProvider EntityPermissions => _entitiesPermissionsProvider.Value;

        protected override void ApplyEntityPermissionsChanges(
            ConcurrentDictionary<string, IReadOnlyCollection<IEntityPermission>> permissions,
            MapField<string, GlobalPermissions> globalPermissionsMap)
        {
            // Reading Value builds the provider here if nothing has asked for it yet.
            _entitiesPermissionsProvider.Value.ApplyChanges(permissions, globalPermissionsMap);
        }
    }
}
