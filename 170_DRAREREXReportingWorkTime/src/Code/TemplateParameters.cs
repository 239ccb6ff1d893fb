using DRAREREX.Reporting.Plugin.Code;

namespace DRAREREX.Reporting.WorkTime.Code
{
    /// <summary>
    /// Параметры шаблона отчета
    /// </summary>
    public class TemplateParameters : ATemplateParameters
    {
        /// <summary>
        /// Массив имен полей, которые видны в шаблоне
        /// </summary>
        public string[] Columns { get; set; }

        /// <summary>
        /// Поле, по которому сотрудники (в общем случае - объекты детального отчета) упорядочиваются в пределах группы
        /// </summary>
        public string SortField { get; set; }

        /// <summary>
        /// Поле, по которму объекты детального отчета группируются (если не указано - объекты детального отчета не группируются)
        /// </summary>
        public string GroupField { get; set; }

        /// <summary>
        /// Название организации для шаблона отчета 
        /// </summary>
        public string OrganizationName { get; set; }

        /// <summary>
        /// Имя департамента для шаблона отчета
        /// </summary>
        public string DepartmentName { get; set; }

        /// <summary>
        /// Name of the region shown in the report template header, next to the organization and
        /// department names; it is filled in by the code that builds the template parameters.
        /// </summary>
        public string RegionName { get; set; }

        /// <summary>
        /// Имя должности для шаблона отчета
        /// </summary>
        public string PersonName { get; set; }

        /// <summary>
        /// Дата начала запрашиваемого периода
        /// </summary>
        public System.DateTime StartDate { get; set; }

        /// <summary>
        /// Перод в строковом виде для шаблона отчета.
        /// </summary>
        public string TimeString { get; set; }

        /// <summary>
        /// Дата конца запрашиваемого периода
        /// </summary>
        public System.DateTime EndDate { get; set; }

        /// <summary>
        /// Текущая дата
        /// </summary>
        public System.DateTime CurrentDate { get; set; }

        /// <summary>
        /// Отображать входы и выходы
        /// </summary>
        public bool DisplayEnterAndExits { get; set; }

        /// <summary>
        /// Отображать комментарий о колонки на итоговом общем листе
        /// </summary>
        public bool DisplayColumnCommentInGeneralReport { get; set; }

        /// <summary>
        /// Разделять отделы по разным страницам общего отчета
        /// </summary>
        public bool PrintDepartmentsOnSeparateSheets { get; set; }

        /// <summary>
        /// Отобразить итоги
        /// </summary>
        public bool SubtotalVisible { get; set; }

        /// <summary>
        /// Заголовок отчета
        /// </summary>
        public string ReportT { get; set; }

        /// <summary>
        /// Отображать итоги для каждого сотрудника
        /// </summary>
        public bool ShowTotalForEveryPerson { get; set; }

        /// <summary>
        /// Сообщение, если нет данных
        /// </summary>
        public string MessageIfEmpty { get; set; }

        /// <summary>
        /// Нет данных
        /// </summary>
        public bool NoData { get; set; }
    }
}
