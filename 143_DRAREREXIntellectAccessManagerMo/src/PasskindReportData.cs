using System;
using DRAREREX.Intellect.DataTypes.Enums;
using DRAREREX.Intellect.DataTypes.TableModels;

namespace DRAREREX.Intellect.AccessManager.Models
{
    /// <summary>
    /// данные для отчета Пользователи картой по типу
    /// </summary>
    public class PasskindReportData
    {
        /// <summary>
        /// Guid персоны
        /// </summary>
        public string PersonId { get; set; }
        /// <summary>
        /// Статус карты
        /// </summary>
        public StatusPasskind Status{ get; set; }
        /// <summary>
        /// Дата начала срока действия
        /// </summary>
        public string PassStartDate { get; set; }
        /// <summary>
        /// Дата окончания срока действия
        /// </summary>
        public string PassEndDate { get; set; }
        /// <summary>
        /// Тип карты
        /// </summary>
        public string PassType { get; set; }
        /// <summary>
        /// Кем выдана
        /// </summary>
        public string IssuedBy { get; set; }
        /// <summary>
        /// ФИО
        /// </summary>
        public string PersonFullName { get; set; }
        /// <summary>
        /// Предок подразделения
        /// </summary>
        public string ParentDepartmentName { get; set; }
        /// <summary>
        /// Подразделения
        /// </summary>
        public string DepartmentName { get; set; }
        /// <summary>
        /// Guid подразделения
        /// </summary>
        public string DepartmentId { get; set; }
        /// <summary>
        /// Должность
        /// </summary>
        public string Post { get; set; }

        /// <summary>
        /// Access levels as one text value for the report row.
        /// </summary>
        public string LevelsAccess { get; set; }
        
    }
}
