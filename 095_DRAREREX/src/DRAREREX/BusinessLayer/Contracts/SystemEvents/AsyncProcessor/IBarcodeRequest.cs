using System;
using DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor;

namespace DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor
{
    /// <summary>
    /// Запрос на поиск трека штрих-кода.
    /// </summary>
    public interface IBarcodeRequest : ITrackRequest
    {
        /// <summary>
        /// Параметры поиска трека штрих-кода.
        /// </summary>
        BarcodeQueryParams Query { get; }

        /// <summary>
        /// Интервал точности поиска трека.
        /// </summary>
        TimeSpan Precision { get; }
    }
}
