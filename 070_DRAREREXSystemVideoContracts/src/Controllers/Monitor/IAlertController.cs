using System;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;

namespace DRAREREX.System.Video.Contracts.Controllers.Monitor
{
    /// <summary>
    /// Contract for raising, processing and reviewing alerts in monitor cells. Implementations are
    /// disposable, so the owner must dispose them when the monitor is torn down. The async methods
    /// return whether the alert was handled.
    /// </summary>
    public interface IAlertController : IDisposable
    {
        /// <summary>
        /// Fills video data with detector metadata if available.
        /// </summary>
        /// <param name="viewportId">The viewport identifier.</param>
        /// <param name="camera">The camera.</param>
        void FillVideoDataWithDetectorMetadataIfAvailable(int viewportId, ICameraAdapter camera);
        /// <summary>
        /// Updates the zone status appearance.
        /// </summary>
        /// <param name="zone">The zone.</param>
        void UpdateZoneStatusAppearance(ISecuredZoneProxy zone);
        /// <summary>
        /// Asynchronously raise alert.
        /// </summary>
        /// <param name="channel">The channel.</param>
        Task RaiseAlertAsync(IVideoChannel channel);
        /// <summary>
        /// Asynchronously process alert.
        /// </summary>
        /// <param name="alertId">The alert identifier.</param>
        /// <param name="zone">The zone.</param>
        /// <param name="token">The token.</param>
        Task<bool> ProcessAlertAsync(Guid alertId, ISecuredZoneProxy zone, CancellationToken token = default);
        /// <summary>
        /// Asynchronously begins the review alert.
        /// </summary>
        /// <param name="alertId">The alert identifier.</param>
        /// <param name="token">The token.</param>
        Task<bool> BeginAlertReviewAsync(Guid alertId, CancellationToken token);

        // Resolves the selected channel's alert with a severity, as the joystick's resolution buttons ask
        // (119 DesktopUsbCommandExecutor).
        Task AlertReactedRequestAsync(Norvivio.Bl.Events.AlertState.Types.ESeverity severity, string comment);
    }
}
