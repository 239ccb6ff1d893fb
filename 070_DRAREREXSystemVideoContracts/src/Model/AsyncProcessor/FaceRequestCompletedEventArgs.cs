using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor;

namespace DRAREREX.System.Video.Contracts.Model.AsyncProcessor
{
    /// <summary>
    /// Аргументы собития окончания выполнения запроса на получение трэка лица.
    /// </summary>
    public class FaceRequestCompletedEventArgs: EventArgs
    {
        /// <summary>
        /// Выполненный запрос.
        /// </summary>
        public readonly IFaceRequest Request;

        /// <summary>
        /// Результирующий набор найденных событий со значениями сходства найденных лиц.
        /// </summary>
        public readonly IDictionary<DetectorEventArgs, float> Ranges;

        /// <summary>
        /// Конструктор класса <see cref="FaceRequestCompletedEventArgs"/>. 
        /// </summary>
        public FaceRequestCompletedEventArgs(IFaceRequest request, IDictionary<DetectorEventArgs, float> ranges)
        {
            // Results are keyed by DetectorEventArgs, each paired with its similarity value.
            // Lookups by key depend on how DetectorEventArgs defines equality.
            Request = request;
            Ranges = ranges;
        }
    }
}
