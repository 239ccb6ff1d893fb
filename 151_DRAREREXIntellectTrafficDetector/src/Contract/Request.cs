using System;
using System.Collections.Generic;

namespace DRAREREX.Intellect.TrafficDetectorDataSource.Contract
{
    /// <summary>
    /// Параметры отчетов. 
    /// </summary>
    public class Request
    {
        /// <summary>
        /// Дата начала отчетного периода.
        /// </summary>
        public DateTime From { get; set; }
        /// <summary>
        /// Дата окончания отчетного периода.
        /// </summary>
        public DateTime To { get; set; }
        /// <summary>
        /// Идентификатор детектора.
        /// </summary>
        public string DetectorId { get; set; }
        /// <summary>
        /// Список идентификаторов полос движения.
        /// </summary>
        public IEnumerable<int> Lanes { get; set; }
        /// <summary>
        /// Критерий классификации траспортных средств.
        /// </summary>
        public CategorizationCriterion CategorizationCriterion { get; set; }
        /// <summary>
        /// Список идентификаторов категорий транспортных средств.
        /// </summary>
        public IEnumerable<int> Categories { get; set; }
    }
}
