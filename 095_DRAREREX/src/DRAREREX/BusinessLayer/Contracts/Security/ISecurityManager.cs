using System;

namespace DRAREREX.BusinessLayer.Contracts.Security
{
    /// <summary>
    /// Adds privacy restrictions and entity permissions to the base manager.
    /// </summary>
    public interface ISecurityManager : IBaseSecurityManager
    {
        PrivacyRestrictions PrivacyRestrictions { get; }
        IEntityPermissionsProvider EntityPermissions { get; }
        IObservable<bool> HasCurrentUserAccessToVideoWallDesktop();
        /// <summary>
        /// Raised once the security configuration (roles, users, rights) is reloaded after the server reported a change.
        /// </summary>
        event EventHandler SecurityConfigurationChanged;
        /// <summary>
        /// Asks for the security configuration to be reloaded once the changes of the moment are over (older set-up command).
        /// </summary>
        void UpdateSecurityConfigurationDelayed();
    }
}
