/*
 * Security manager for the main application. It uses MainAppServerSecurityConfigurationProvider
 * and exposes that provider's entity permissions. Privacy restrictions are computed on first read
 * and cached. The cache is cleared when the current user changes, so the next read computes them
 * again for the new user.
 */
using System;
using Norvivio.Bl.Security;
using DRAREREX.BusinessLayer.Configuration;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Contracts.Security.Permissions;
using DRAREREX.BusinessLayer.Security;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using System.Reactive.Linq;

namespace DRAREREX.BusinessLayer.Security
{
    public class SecurityManager : BaseSecurityManager<IRootContainer>, ISecurityManager
    {
        /// <summary>
        /// Nullable so that null marks the cache as empty, since PrivacyRestrictions is a value
        /// type.
        /// </summary>
        private PrivacyRestrictions? _privacyRestrictions;

        protected new MainAppServerSecurityConfigurationProvider NblSecurityConfigurationProvider
        {
            // Yields null when the base holds a provider of another type.
            get => base.NblSecurityConfigurationProvider as MainAppServerSecurityConfigurationProvider;
            set => base.NblSecurityConfigurationProvider = value;
        }

        public SecurityManager(IRootContainer root)
            : base(root)
        {
        }

        public PrivacyRestrictions PrivacyRestrictions
        {
            get
            {
                if (_privacyRestrictions == null)
                {
                    // Built from this manager, so the result reflects the user that is current at
                    // the time of this read.
                    var privacyRestrictions = PrivacyRestrictions.Create(this);
                    _privacyRestrictions = privacyRestrictions;
                    return privacyRestrictions;
                }

                return _privacyRestrictions.Value;
            }
        }

        public IEntityPermissionsProvider EntityPermissions => NblSecurityConfigurationProvider.EntityPermissions;

        public IObservable<bool> HasCurrentUserAccessToVideoWallDesktop()
        {
            return NblSecurityConfigurationProvider.EntityPermissions.HasCurrentUserAccessToVideoWallDesktop();
        }

        protected override void CreateSecurityConfigurationProvider()
        {
            NblSecurityConfigurationProvider = new MainAppServerSecurityConfigurationProvider(Root);
        }

        protected override void OnCurrentUserChanged()
        {
            base.OnCurrentUserChanged();
            // Cleared after the base handling runs, so the next read rebuilds the restrictions for
            // the new user.
            _privacyRestrictions = null;
        }
    }
}
