using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor;

namespace DRAREREX.System.Video.Contracts.Model.AsyncProcessor
{
    /// <summary>
    /// Аргументы собития окончания выполнения запроса на получение трэка штрих-кодов.
    /// </summary>
    public class BarcodeRequestCompletedEventArgs: EventArgs
    {
        /// <summary>
        /// Выполненный запрос.
        /// </summary>
        public readonly IBarcodeRequest Request;

        /// <summary>
        /// Результирующий набор найденных событий.
        /// </summary>
        public readonly IEnumerable<DetectorEventArgs> Ranges;

        /// <summary>
        /// Конструктор класса <see cref="BarcodeRequestCompletedEventArgs"/>. 
        /// </summary>
        public BarcodeRequestCompletedEventArgs(IBarcodeRequest request, IEnumerable<DetectorEventArgs> ranges)
        {
            // Both references are kept as passed, with no copy made. A lazy sequence is evaluated
            // again on each enumeration, and every handler sees later changes the producer makes
            // to it.
            Request = request;
            Ranges = ranges;
        }
    }
}
