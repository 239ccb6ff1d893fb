using System.Collections.Generic;

namespace DRAREREX.Intellect.TrafficDetectorDataSource.Contract
{
    /// <summary>
    /// Детектор объекта мониторинга.
    /// </summary>
    public class Detector
    {
        /// <summary>
        /// Идентификатор детектора.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Наименование детектора.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Полосы движения детектора.
        /// </summary>
        public IEnumerable<Lane> Lanes { get; set; }

        /// <summary>
        /// Направление первой полосы движения детектора.
        /// </summary>
        public string ForwardLaneDirection { get; set; }

        /// <summary>
        /// Направление второй полосы движения детектора.
        /// </summary>
        public string BackwardLaneDirection { get; set; }
    }
}
