using System;

namespace DRAREREX.Intellect.WorkTimeManagement.Models
{
    /// <summary>
    /// События фотоидентификации
    /// </summary>
    public class PhotoidentificationEventsData
    {
        /// <summary>
        /// Время
        /// </summary>
        public DateTime date { get; set; }

        /// <summary>
        /// Владелец
        /// </summary>
        public string owner { get; set; }

        /// <summary>
        /// Событие
        /// </summary>
        public string Event { get; set; }
       
        /// <summary>
        /// Id инициатора
        /// </summary>
        public string id_initiator { get; set; }

        /// <summary>
        /// Владелец пропуска
        /// </summary>
        public string person { get; set; }

        /// <summary>
        /// Пропуск
        /// </summary>
        public string card { get; set; }

        /// <summary>
        /// Реакция
        /// </summary>
        public string react { get; set; }

        /// <summary>
        /// Имя оператора
        /// </summary>
        public string operatorName { get; set; }
        
        /// <summary>
        /// Объект
        /// </summary>
        public string obj_name { get; set; }
      
        /// <summary>
        /// Gid объекта
        /// </summary>
        public string obj_id { get; set; }
       
        /// <summary>
        /// Отдел
        /// </summary>
        public string Department_name { get; set; }
        
    }
}
