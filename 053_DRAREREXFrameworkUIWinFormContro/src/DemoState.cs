using DRAREREX.BusinessLayer.Contracts;
using System;
using DRAREREX.BusinessLayer.Utility;

namespace DRAREREX.Framework.UI.WinFormControls
{
    /// <summary>
    /// DemoState implement
    /// </summary>
    public class DemoState
    {

        /// <summary>
        /// IsDemoMode implement
        /// </summary>
        public bool IsDemoMode { get; private set; }

        /// <summary>
        /// ExpiredAt implement
        /// </summary>
        public DateTime ExpiredAt { get; private set; }

        /// <summary>
        /// IsShowExpiredAt implement
        /// </summary>
        public bool IsShowExpiredAt { get; set; }

        /// <summary>
        /// Gets whether the service is unavailable.
        /// </summary>
        public bool IsUnavailable { get; }

        /// <summary>
        /// ContinueButtonActive implement
        /// </summary>
        public bool ContinueButtonActive { get; private set; }

        /// <summary>
        /// CloseButtonActive implement
        /// </summary>
        public bool CloseButtonActive { get; private set; }

        /// <summary>
        /// ActivateButtonActive implement
        /// </summary>
        public bool ActivateButtonActive { get; private set; }

        /// <summary>
        /// DemoState implement
        /// </summary>
        /// <param name="root"></param>
        public DemoState(IRootContainer root)
        {
            // Demo mode needs both the demo flag and a valid period; a demo license without
            // ValidPeriod is not treated as demo.
            IsDemoMode = root.License.IsDemo && root.License.ValidPeriod != null;
            IsUnavailable = root.License.ServiceStatus == Norvivio.Bl.License.LicenseServiceStatus.LsUnavailable;

            // Activation is always offered, whatever the status.
            ActivateButtonActive = true;
            // Доступ разрешен - можно продолжать, доступ открыт - можно продолжать, доступ закрыт - закрываемся
            ContinueButtonActive = root.License.ServiceStatus.IsValid();
            // Continue and Close are exact opposites, so exactly one of them is active.
            CloseButtonActive = !root.License.ServiceStatus.IsValid();

            ExpiredAt = root.License.EndsAt;
            // The expiry date is shown only while the license is expiring and the service is
            // active.
            IsShowExpiredAt = root.License.IsExpiring && root.License.ServiceStatus.IsActive();
        }
    }
}
