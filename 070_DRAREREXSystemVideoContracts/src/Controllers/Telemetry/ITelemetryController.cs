using System;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using System.Threading.Tasks;

namespace DRAREREX.System.Video.Contracts.Controllers.Telemetry
{
    /// <summary>
    /// Pan/tilt/zoom session control over one camera. Commands are expected only while a session is
    /// active. SessionLost reports that the session was lost.
    /// </summary>
    public interface ITelemetryController : ITelemetryServiceProxy, IDisposable
    {
        event EventHandler SessionLost;
        event EventHandler UnlockPressed;

        /// <summary>
        /// Returns whether a session was actually released.
        /// </summary>
        bool ReleaseSession();
        bool IsSessionActive { get; }
        /// <summary>
        /// A playback control holding the session; while one is attached a disconnect keeps the session claimed.
        /// </summary>
        object PlaybackControl { get; }
        bool IsIdle { get; }

        /// <summary>
        /// Resolves to false when the telemetry connection fails.
        /// </summary>
        Task<bool> ConnectTelemetryServiceAsync(ICameraAdapter cameraAdapter);
        void DisconnectTelemetryService();
        /// <summary>
        /// Zooms to the given area, expressed as a RectangleF.
        /// </summary>
        Task ZoomToAreaAsync(RectangleF zoomedArea);
        void RecallPreset(int number);
    }
}
