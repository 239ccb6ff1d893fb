using System;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor
{
    /// <summary>
    /// Запрос на поиск трека для конкретной камеры.
    /// </summary>
    public interface ITrackRequest
    {
        /// <summary>
        /// Идентификатор трассировки запроса.
        /// </summary>
        string TraceId { get; set; }

        /// <summary>
        /// Признак обрабатывается ли запрос на поиск трека в данный момент.
        /// </summary>
        bool IsWorking { get; set; }

        /// <summary>
        /// Уникальный идентификатор трека для которого был сформирован запрос.
        /// </summary>
        Guid TrackId { get; }

        /// <summary>
        /// Временной диапазон для которого осуществляется поиск.
        /// </summary>
        TimeRange Range { get; }

        /// <summary>
        /// Устройство записи для которого осуществляется поиск.
        /// </summary>
        ICameraAdapter Camera { get; }

        /// <summary>
        /// Механизм отмены запроса на поиск.
        /// </summary>
        global::System.Reactive.Disposables.CancellationDisposable Cancellation { get; }

        /// <summary>
        /// Признак принудительного запроса: он ставится в очередь, даже если такой же запрос уже выполняется.
        /// </summary>
        bool Force { get; set; }
    }
}
