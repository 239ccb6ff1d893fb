using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using DynamicData;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.Utility;
using Norvivio.Bl.Events;

namespace DRAREREX.BusinessLayer.Contracts
{
    public interface IAlertManager : IDisposable
	{
		/// <summary>
		/// Все тревоги
		/// </summary>
		IObservableCache<IAlert, Guid> All { get; }
		/// <summary>
		/// "Живые" тревоги
		/// </summary>
		IObservableCache<IAlert, Guid> Live { get; }
		/// <summary>
		/// This is a sorted view of the alerts, keyed by the alert Guid like the caches above.
		/// </summary>
		IObservable<ISortedChangeSet<IAlert, Guid>> OrderedByTime { get; }
        /// <summary>
        /// Zones are keyed by a string, while GetZone below looks a zone up by domain and name.
        /// </summary>
        IObservableCache<ISecuredZoneProxy, string> Zones { get; }

        /// <summary>
        /// This finds the secured zone for a camera.
        /// </summary>
        ISecuredZoneProxy GetZone(ICameraAdapter camera);

        ISecuredZoneProxy GetZone(string domain, string name);

        void RemoveZone(ISecuredZoneProxy zone);

        /// <summary>
        /// Отправить запрос брокерам об истории тревог
        /// </summary>
        Task<IReadOnlyList<IAlert>> QueryAlertsAsync(string domain, string[] zones, TimeRange rangeRaised, CancellationToken token);

        /// <summary>
        /// Поднять тревогу с элементом управления
        /// </summary>
        Task<bool> RaiseAlertAsync(string domain, string zone);

        /// <summary>
        /// Взять тревогу на рассмотрение
        /// </summary>
        Task<bool> BeginAlertReviewAsync(Guid alertId, CancellationToken token = default(CancellationToken)); 
        /// <summary>
        /// This is the board variant of beginning a review; unlike BeginAlertReviewAsync, the token
        /// has no default.
        /// </summary>
        Task<bool> BeginAlertReviewInBoardAsync(Guid alertId, CancellationToken token);
        /// <summary>
        /// This raises the alert to the given priority for the given user role. The result tells
        /// whether it succeeded.
        /// </summary>
        Task<bool> EscalateAlertAsync(Guid alertId, EAlertPriority priority, string userRole);
        /// <summary>
        /// Завершить рассмотрение тревоги
        /// </summary>
        Task<bool> CompleteAlertReviewAsync(Guid alertId, AlertState.Types.ESeverity severity, string comment = "");

        /// <summary>
        /// Отменить рассмотрение тревоги
        /// </summary>
        Task<bool> CancelAlertReviewAsync(Guid alertId, CancellationToken token = default(CancellationToken));

        /// <summary>
        /// Продолжить рассмотрение тревоги
        /// </summary>
        Task<bool> ContinueAlertReviewAsync(Guid alertId);
	}
}
