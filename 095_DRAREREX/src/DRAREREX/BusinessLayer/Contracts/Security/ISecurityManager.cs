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
    }
}
