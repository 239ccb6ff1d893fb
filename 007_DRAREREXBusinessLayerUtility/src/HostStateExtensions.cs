using System.Linq;
using garvito.ngp.BusinessLayer;
using Norvivio.Bl.Events;

namespace DRAREREX.BusinessLayer.Utility
{
    /// <summary>
    /// The older root's host state questions (119 GetHostStatusInfoCommand, ArchiveSearchModeMomentQuestSwitcher).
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

        /// <summary>
        /// True when the host keeps a VMDA (object metadata) database (119 ArchiveSearchModeMomentQuestSwitcher).
        /// </summary>
        public static bool CheckVmdaDbActivated(this IHost host)
        {
            return host.VmdaDatabases.Count > 0;
        }

        /// <summary>
        /// True when a camera of the host records the tracks of its objects.
        /// </summary>
        public static bool CheckAnyTrackRecord(this IHost host)
        {
            return host.Cameras.Any(camera => camera.IsRecordingObjectsTrackingEnabled());
        }
    }
}
