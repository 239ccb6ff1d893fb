using System.Web.Mvc;

namespace DRAREREX.Reporting.Pos.ViewModels
{
    /// <summary>
    /// Connection and display settings passed to the page's video and event client.
    /// </summary>
    public class SweatheartingViewModel
    {
        /// <summary>
        /// Использование сжатия при передаче общей информации
        /// </summary>
        public int Compress { get; set; }

        /// <summary>
        /// Логин
        /// </summary>
        public string Login { get; set; }

        /// <summary>
        /// Пароль
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// Пароль для доступа к архивным данным
        /// </summary>
        public string ArchPassword { get; set; }

        /// <summary>
        /// Сдвиг времени камеры относительно device time сервера
        /// </summary>
        public int CamMonitorShift { get; set; }

        /// <summary>
        /// Способ подключения: 
        ///     0- Direct standard, 
        ///     1- Direct не стандартное соединение (non at-first standard), 
        ///     2- Direct не стандартное соединение (non at-first not standard), 
        ///     3- через RAS (Dialup), 
        ///     4- через RAS (Dialup) без буфера, 
        ///     5- Заказное соединение, 
        ///     0x10- RAS IDLE с запросом по запросу
        /// </summary>
        public int ConnectionParam { get; set; }

        /// <summary>
        /// Номер потока
        /// </summary>
        public int StreamNumber { get; set; }

        /// <summary>
        /// Показываемая функция транспортного потока
        /// -1 - все функции
        /// </summary>
        public int FunctionNumber { get; set; }

        /// <summary>
        /// Status colors, the status list and the enabled statuses are each passed to the page as a
        /// single string.
        /// </summary>
        public string StatusBackgroundColors { get; set; }

        public string StatusTextColors { get; set; }

        public string EventStatusList { get; set; }

        public string EnableEventStatuses { get; set; }

        /// <summary>
        /// Terminal choices for the page's terminal drop-down.
        /// </summary>
        public SelectListItem[] PosTerminalList { get; set; }
    }
}
