using System;

namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// The guarded zone of a camera: armed or disarmed; ArmedStateChanged tells of a change from
    /// any side.
    /// </summary>
    public partial interface IZone
    {
        event EventHandler ArmedStateChanged;

        bool Armed { get; set; }

        ICamera Camera { get; }

        /// <summary>Alerts of the zone not yet classified (older business-layer root).</summary>
        System.Collections.Generic.IEnumerable<Impl.IAlert> ActiveAlerts { get; }

        /// <summary>Raised when an alert of the zone is raised or changes its review state.</summary>
        event EventHandler<Impl.AlertEventArgs> AlertStateChanged;

        /// <summary>The domain's current user raises an alert in the zone; null when the server raised none.</summary>
        Impl.IAlert RaiseAlert();

        /// <summary>The domain's current user takes the alert for review.</summary>
        void BeginAlertReview(Guid alertId);

        /// <summary>The domain's current user classifies the alert, which completes it.</summary>
        void CompleteAlertReview(Guid alertId, AlertSeverity severity);
    }
}
