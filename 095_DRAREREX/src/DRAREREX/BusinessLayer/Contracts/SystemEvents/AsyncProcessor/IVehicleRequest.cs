using System;
using DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor;

namespace DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor
{
    /// <summary>
    /// Запрос на поиск трека ТС.
    /// </summary>
    public interface IVehicleRequest : ITrackRequest
    {
        /// <summary>
        /// Параметры поиска трека ТС (read by 083's VehicleAsyncProcessor).
        /// </summary>
        VehicleQueryParams Query { get; }

        /// <summary>
        /// Входит ли поиск по ГРЗ.
        /// </summary>
        bool IsLPR { get; }

        /// <summary>
        /// Текст по которому произоисходит поиск по ГРЗ.
        /// <example>LPRText='%12345'</example>
        /// <example>LPRText='%123%45'</example>
        /// </summary>
        string LPRText { get; }

        /// <summary>
        /// Имя подсистемы поиска ТС.
        /// </summary>
        string DetectorTypeName { get; }

        /// <summary>
        /// Интервал точности поиска трека.
        /// </summary>
        TimeSpan Precision { get; }
    }
}
