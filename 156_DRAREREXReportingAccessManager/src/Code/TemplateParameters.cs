using System;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Code;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.AccessManager.Models.Reports;

namespace DRAREREX.Reporting.AccessManager.Code
{
    /// <summary>
    /// Values handed to report templates for this area, on top of those in ATemplateParameters.
    /// Unset text fields stay null, unset DateTime fields hold DateTime.MinValue, unset flags are
    /// false and Nhours is zero, so templates see those values for anything the caller leaves out.
    /// </summary>
    public class TemplateParameters : ATemplateParameters
    {
        /// <summary>
        /// Название организации
        /// </summary>
        public string OrganizationName { get; set; }
        /// <summary>
        /// Название подразделение
        /// </summary>
        public string DepartmentName { get; set; }
        /// <summary>
        /// Название участка
        /// </summary>
        public string RegionName { get; set; }
        /// <summary>
        /// Имя сотрудника
        /// </summary>
        public string PersonName { get; set; }
        /// <summary>
        /// Дата начала 
        /// </summary>
        public DateTime StartDate { get; set; }
        /// <summary>
        /// Дата конца
        /// </summary>
        public DateTime EndDate { get; set; }
        /// <summary>
        /// Текущее д.в.
        /// </summary>
        public DateTime CurrentDate { get; set; }
        /// <summary>
        /// Отображает вхоы и выходы
        /// </summary>
        public Boolean DisplayEnterAndExits { get; set; }
        /// <summary>
        /// Тип отчета
        /// </summary>
        public String ReportT { get; set; }
        /// <summary>
        /// Название отчета
        /// </summary>
        public String ReportName { get; set; }
        /// <summary>
        /// Количество часов ежедневной работы
        /// </summary>
        public Int32 Nhours { get; set; }
        /// <summary>
        /// Карта заблокирована
        /// </summary>
        public Boolean Locked { get; set; }
        /// <summary>
        /// Карта дезактивирована
        /// </summary>
        public Boolean Disabled { get; set; }
        /// <summary>
        /// Пропуск просрочен
        /// </summary>
        public Boolean Expired { get; set; }
        /// <summary>
        /// Проход не найден
        /// </summary>
        public Boolean NoData { get; set; }
        /// <summary>
        /// Название поля группировки
        /// </summary>
        public String Groupfield_DisplayName { get; set; }
        /// <summary>
        /// Период
        /// </summary>
        public String Period { get; set; }
    }
}
