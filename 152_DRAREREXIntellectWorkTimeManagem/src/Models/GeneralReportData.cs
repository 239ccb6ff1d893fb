namespace DRAREREX.Intellect.WorkTimeManagement.Models
{
    /// <summary>
    /// Данные по статистике явок
    /// </summary>
    public class GeneralReportData
    {
        /// <summary>
        /// Отдел
        /// </summary>
        public string DepartmentName { get; set; }

        /// <summary>
        /// Код отдела
        /// </summary>
        public string DepartmentId { get; set; }

        /// <summary>
        /// Человек в отделе
        /// </summary>
        public int CountPersonsOnDep { get; set; }

        /// <summary>
        /// Всего человек
        /// </summary>
        public int CountTotal { get; set; }

        /// <summary>
        /// Тип поля, к которому была сделана группировка (например, для поля группировка по отделам, в качестве значения будет храниться код отдела)
        /// </summary>
        public string Field { get; set; }

        /// <summary>
        /// Номер записи
        /// </summary>
        public int Order { get; set; }
    }
}
