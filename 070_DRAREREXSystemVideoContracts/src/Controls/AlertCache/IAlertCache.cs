using System;
using System.Collections.Generic;
using DRAREREX.System.Video.Contracts.Controls.AlertSelector;

namespace DRAREREX.System.Video.Contracts.Controls.AlertCache
{
    /// <summary>
    /// Disposable, so the owner must dispose the cache when the alert view is closed.
    /// </summary>
    public interface IAlertCache : IBaseAlertCache, IDisposable
    {
        /// <summary>
        /// Получить коллекцию алертов.
        /// </summary>
        /// <param name="count">количество.</param>
        /// <returns>Коллекция алертов.</returns>
        IEnumerable<IAlertInfo> GetAlertInfoCollection(int count);

        /// <summary>
        /// Обработать коллекцию алертов.
        /// </summary>
        /// <param name="count">количество алертов для обработки.</param>
        void ProcessAlertInfoCollection(int count);

        /// <summary>
        /// Получить последний еще не отображавшийся алерт.
        /// </summary>
        /// <param name="displayedAlerts">отображавшиеся алерты.</param>
        /// <returns>Последний еще не отображавшийся алерт.</returns>
        IAlertInfo GetLatestNotDisplayedAlert(IList<IAlertInfo> displayedAlerts);
    }
}
