using System;
using DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor;

namespace DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor
{
    /// <summary>
    /// Запрос на поиск трека лица.
    /// </summary>
    public interface IFaceRequest : ITrackRequest
    {
        /// <summary>
        /// Параметры поиска трека лица.
        /// </summary>
        FaceQueryParams Query { get; }

        /// <summary>
        /// Интервал точности поиска трека.
        /// </summary>
        TimeSpan Precision { get; }
    }
}
