using System.Linq;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using garvito.ngp.BusinessLayer.Archive;

namespace DRAREREX.System.Video.Controllers
{
    /// <summary>
    /// The camera adapter's offline analytics, as ImportPanelController cancels an import.
    /// </summary>
    internal static class CameraAdapterOfflineAnalyticsExtensions
    {
        /// <summary>
        /// Stops every replication with offline analytics that runs on the camera's archives.
        /// </summary>
        public static void StopOfflineAnalytics(this ICameraAdapter cameraAdapter)
        {
            var camera = cameraAdapter.Camera;
            foreach (var binding in camera.Archives
                .SelectMany(archive => archive.GetBindings<IOfflineAnaliticsSupported>(camera.Name))
                .Where(binding => binding.IsReplicationInProgress))
            {
                binding.StopReplicationAndOfflineAnalytics();
            }
        }
    }
}
