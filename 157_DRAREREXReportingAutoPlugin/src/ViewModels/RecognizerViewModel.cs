using System;

namespace DRAREREX.Reporting.AutoPlugin.ViewModels
{
    /// <summary>
    /// Класс для вывода списка в диалоге в боковой панели.
    /// </summary>
    public class RecognizerViewModel
    {
        /// <summary>
        /// Качество видео потока.
        /// </summary>
        public int Compress { get; set; }
        /// <summary>
        /// Имя пользователя для аутентификации на видеосервере.
        /// </summary>
        public string Login { get; set; }

        /// <summary>
        /// Пароль пользователя для аутентификации на видеосервере.
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// Пароль открытия кадра.
        /// </summary>
        public string ArchPassword { get; set; }

        /// <summary>
        /// Смещение времени.
        /// </summary>
        public int CamMonitorShift { get; set; }

        /// <summary>
        /// Номер соединения.
        /// </summary>
        public int ConnectionParameters { get; set; }
        /// <summary>
        /// Номер потока.
        /// </summary>
        public int StreamNumber { get; set; }

        /// <summary>
        /// Имя сущности.
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Дата начала периода отчета.
        /// </summary>
        public DateTime PeriodFrom { get; set; }
        /// <summary>
        /// Дата окончания периода отчета.
        /// </summary>
        public DateTime PeriodTo { get; set; }
        /// <summary>
        /// JSON список распознавателей, по которым отбираются данные.
        /// </summary>
        public string Recognizers { get; set; }
        /// <summary>
        /// JSON список классов ТС, по которым отбираются данные.
        /// </summary>
        public string VehicleTypes { get; set; }
        /// <summary>
        /// JSON список классов ТС, для формирования формы выбора классов.
        /// </summary>
        public string VehicleTypesJson { get; set; }
        /// <summary>
        /// Номер ТС, по которому отбираются данные.
        /// </summary>
        public string FindNumber { get; set; }
    }
}
