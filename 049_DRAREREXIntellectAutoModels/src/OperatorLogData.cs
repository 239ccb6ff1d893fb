using System;


namespace DRAREREX.Intellect.Auto.Models
{
    /// <summary>
    /// Мапинг полей "Использование программы"
    /// </summary>
    public class OperatorLogData
    {
        /// <summary>
        /// Дата действия
        /// </summary>
        public DateTime Date { get; set; }

        /// <summary>
        /// Имя клиента
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// Имя компьютера
        /// </summary>
        public string ComputerName { get; set; }

        /// <summary>
        /// Действия
        /// </summary>
        public string Action { get; set; }

        /// <summary>
        /// Мапинг Action
        /// </summary>
        public string ActionDisplayName { get; set; }

        /// <summary>
        /// Номер автомобиля
        /// </summary>
        public string PlateNumber { get; set; }

        /// <summary>
        /// Дополнительные параметры
        /// </summary>
        public string Parameters { get; set; }
    }
}
