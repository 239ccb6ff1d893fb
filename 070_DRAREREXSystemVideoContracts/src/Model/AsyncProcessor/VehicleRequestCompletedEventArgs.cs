using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor;

namespace DRAREREX.System.Video.Contracts.Model.AsyncProcessor
{
    /// <summary>
    /// Аргументы собития окончания выполнения запроса на получение трэка ТС.
    /// </summary>
    public class VehicleRequestCompletedEventArgs: EventArgs
    {
        /// <summary>
        /// Выполненный запрос.
        /// </summary>
        public readonly IVehicleRequest Request;

        /// <summary>
        /// Результирующий набор найденных событий.
        /// </summary>
        public readonly IList<DetectorEventArgs> Ranges;

        /// <summary>
        /// Конструктор класса <see cref="VehicleRequestCompletedEventArgs"/>. 
        /// </summary>
        public VehicleRequestCompletedEventArgs(IVehicleRequest request, IList<DetectorEventArgs> ranges)
        {
            // The list is stored by reference. Changes the producer makes after raising the event
            // are visible to handlers.
            Request = request;
            Ranges = ranges;
        }
    }
}
