using DRAREREX.Reporting.WorkTime;
using System;
using System.Web;
using DRAREREX.Reporting.Plugin.Templating;

namespace DRAREREX.Reporting.Worktime.Code
{
    /// <summary>
    /// Класс входных параметров шаблонного отчета
    /// </summary>
    public class TemplateParameters
    {
        /// <summary>
        /// Название организации
        /// </summary>
        public string OrganizationName { get; set; }

        /// <summary>
        /// Название подразделения
        /// </summary>
        public string DepartmentName { get; set; }

        /// <summary>
        /// Название региона
        /// </summary>
        public string RegionName { get; set; }

        /// <summary>
        /// Фамилия сотрудника, по которому запрашиваются данные
        /// </summary>
        public string PersonName { get; set; }

        /// <summary>
        /// Начало периода отчета
        /// </summary>
        public DateTime StartDate { get; set; }

        /// <summary>
        /// Конец периода отчета
        /// </summary>
        public DateTime EndDate { get; set; }

        /// <summary>
        /// Текущая дата
        /// </summary>
        public DateTime CurrentDate { get; set; }

        /// <summary>
        /// Вывод проходов так же, как входов и выходов
        /// </summary>
        public bool DisplayEnterAndExits { get; set; }

        /// <summary>
        /// Тип отчета
        /// </summary>
        public string ReportT { get; set; }
    }
}
