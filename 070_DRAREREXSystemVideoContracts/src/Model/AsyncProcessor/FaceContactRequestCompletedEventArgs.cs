using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor;

namespace DRAREREX.System.Video.Contracts.Model.AsyncProcessor
{
    /// <summary>
    /// Аргументы собития окончания выполнения запроса на получение списка контактов лиц.
    /// </summary>
    public class FaceContactRequestCompletedEventArgs: EventArgs
    {
        /// <summary>
        /// Выполненный запрос.
        /// </summary>
        public readonly IFaceRequest Request;

        /// <summary>
        /// Результирующий набор найденных событий.
        /// </summary>
        public readonly IEnumerable<DetectorEventArgs> Ranges;

        /// <summary>
        /// Конструктор класса <see cref="FaceContactRequestCompletedEventArgs"/>. 
        /// </summary>
        public FaceContactRequestCompletedEventArgs(IFaceRequest request, IEnumerable<DetectorEventArgs> ranges)
        {
            // The sequence is kept by reference. If it is lazy, each handler that enumerates it
            // runs the query again.
            Request = request;
            Ranges = ranges;
        }
    }
}
