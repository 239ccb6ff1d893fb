using System;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.Contracts
{
    /// <summary>
    /// Host services events interface
    /// </summary>
    public interface INotifyHostEvents
    {
        /// <summary>
        /// Raised when the host cleans up stored events.
        /// </summary>
        event EventHandler<EventsCleanupArgs> EventsCleanup;

        /// <summary>
        /// Raised when the host asks the user interface to perform an action.
        /// </summary>
        event EventHandler<GuiActionArgs> GuiActionEvent;

        /// <summary>
        ///  Событие измения статуса лицензионных объектов
        /// </summary>
        event EventHandler<LicenseServiceStatusArgs> LicenseServiceStatusChanged;

        /// <summary>
        /// Статистика устройств
        /// </summary>
        event EventHandler<EndpointStatisticsEventArgs> EndpointStatisticsChanged;


        /// <summary>
        /// Raised ahead of license expiry so the user can be warned.
        /// </summary>
        event EventHandler LicenseExpiredSoon;
    }
}
