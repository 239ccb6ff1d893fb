using System;
using Newtonsoft.Json;

namespace DRAREREX.Intellect.Auto.Models
{
    /// <summary>
    /// Мапинг параметров удаления
    /// </summary>
    public class OperatorLogParamJson_Delete
    {
        /// <summary>
        /// Идентификатор события
        /// </summary>
        public Guid id { get; set; }

        /// <summary>
        /// Номер
        /// </summary>
        public string plates { get; set; }

    }
}
