using System;
namespace DRAREREX.Reporting.Pos.ViewModels
{
    /// <summary>
    /// Представляет модель события.
    /// Класс используется для доступа к свойствам анонимного объекта в Linq-запросе 
    /// (анонимные типы данных автоматически получают модификатор internal, 
    /// что не позволяет увидеть их откуда нибудь снаружи сборки).
    /// </summary>
    public class StatusHistoryModel
    {
        /// <summary>
        /// Название события
        /// </summary>
        public String EventName { get; set; }

        /// <summary>
        /// Дата события и данные журнала о событии
        /// </summary>
        public String Data { get; set; }
    }

    /// <summary>
    /// One event for the view: its terminal, cashier, status and comment.
    /// </summary>
    public class SweatheartingEventViewModel
    {
        public string EventId { get; set; }
        public DateTime DateTime { get; set; }
        public string PosId { get; set; }
        public string PosName { get; set; }
        public string CashierNumber { get; set; }
        public string CashierName { get; set; }
        /// <summary>
        /// StatusId and StatusName describe the event's current status; Comment is free text.
        /// </summary>
        public string StatusId { get; set; }
        public string StatusName { get; set; }
        public string Comment { get; set; }
    }
}
