using System;

namespace DRAREREX.Intellect.DataTypes.TableModels
{
    /// <summary>
    /// One event-log entry; Date, Time and Time2 may hold the date and time parts separately.
    /// </summary>
    public class ProtocolData
    {
        /// <summary>
        /// Тип объекта
        /// </summary>
        public String ObjType { set; get; }
        /// <summary>
        /// Идентификатор объекта
        /// </summary>
        public String ObjId { set; get; }
        /// <summary>
        /// Действие
        /// </summary>
        public String Action { set; get; }
        /// <summary>
        /// Регион
        /// </summary>
        public String RegionId { set; get; }
        /// <summary>
        /// Параметр 0
        /// </summary>
        public String Param0 { set; get; }
        /// <summary>
        /// Параметр 1
        /// </summary>
        public String Param1 { set; get; }
        /// <summary>
        /// Параметр 2
        /// </summary>
        public String Param2 { set; get; }
        /// <summary>
        /// Параметр 3
        /// </summary>
        public String Param3 { set; get; }
        /// <summary>
        /// Пользовательский параметр
        /// </summary>
        public String UserParam { set; get; }
        /// <summary>
        /// Дата действия
        /// </summary>
        public DateTime Date { set; get; }
        /// <summary>
        /// Время действия
        /// </summary>
        public DateTime? Time { set; get; }
        /// <summary>
        /// Время действия(отдельно для времени)
        /// </summary>
        public DateTime? Time2 { set; get; }
        /// <summary>
        /// Владелец
        /// </summary>
        public String Owner { set; get; }
        /// <summary>
        /// Минимальная дата события
        /// </summary>
        public DateTime MinDate { set; get; }
        /// <summary>
        /// Максимальная дата события
        /// </summary>
        public DateTime MaxDate { set; get; }
    }
}
