namespace DRAREREX.Intellect.AccessManager.Models
{
    /// <summary>
    /// данные для отчета Пользователи по лекциям
    /// </summary>
    public class AccessLevelsUsersData
    {
        /// <summary>
        /// Id персоны
        /// </summary>
        public string PersonId { get; set; }
        /// <summary>
        /// Табельный номер
        /// </summary>
        public string Tabnum { get; set; }
        /// <summary>
        /// Ссылки на лекции через запятую
        /// </summary>
        public string LevelsNames { get; set; }
        /// <summary>
        /// Наименование точки прохода
        /// </summary>
        public string PointName { get; set; }
        /// <summary>
        /// ФИО Персоны
        /// </summary>
        public string PersonFullName { get; set; }
        /// <summary>
        /// Предок подразделения
        /// </summary>
        public string ParentDepartmentName { get; set; }
        /// <summary>
        /// Подразделени
        /// </summary>
        public string DepartmentName { get; set; }
        /// <summary>
        /// Id Подразделения
        /// </summary>
        public string DepartmentId { get; set; }
        /// <summary>
        /// Должность
        /// </summary>
        public string Post { get; set; }
    }
}
