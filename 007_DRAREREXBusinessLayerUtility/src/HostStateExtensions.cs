using garvito.ngp.BusinessLayer;
using Norvivio.Bl.Events;

namespace DRAREREX.BusinessLayer.Utility
{
    /// <summary>
    /// The older root's host state questions (119 GetHostStatusInfoCommand), read from the host's current status.
    /// </summary>
    public static class HostStateExtensions
    {
        /// <summary>
        /// True while the host runs (its status is HostStarted).
        /// </summary>
        public static bool IsActive(this IHost host)
        {
            return host.HostStatus?.Status == HostStatus.Types.EHostState.HostStarted;
        }

        /// <summary>
        /// True unless the host belongs to another domain (Alien) or is kept out of this one (Forbidden).
        /// </summary>
        public static bool IsHostValid(this IHost host)
        {
            var state = host.HostStatus?.Status;
            return state != HostStatus.Types.EHostState.HostAlien && state != HostStatus.Types.EHostState.HostForbidden;
        }
    }
}
