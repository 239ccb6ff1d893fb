using System;
using System.Data;
using System.Runtime.Serialization;
using DRAREREX.Intellect.WorkTimeManagement.Contracts;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Utility;
using DRAREREX.Reporting.WorkTime.Code;

namespace DRAREREX.Reporting.WorkTime.Models.Reports
{
    /// <summary>
    /// Отчет "Первый и последний проход"
    /// </summary>
    [Serializable]
    [ReportMetadata(Name = REPORT_NAME, Guid = "B505730F-5ED0-4E51-8FC0-01BA8B1DE45D", DisplayName = DISPLAY_NAME_KEY, ResourceType = typeof(Resources))]
    internal class FirstAndLastPass : DepartmentWorkTimeReport
    {
        #region Константы

        /// <summary>
        /// Наименование отчета для ссылки на форму генерации
        /// </summary>
        public const string REPORT_NAME = "Worktime/FirstAndLastPass";

        /// <summary>
        /// Ключ к локализации названия отчета
        /// </summary>
        public const string DISPLAY_NAME_KEY = "first_and_last_pass";

        /// <summary>
        /// Шаблон отчета SharpShooter
        /// </summary>
        private const string SHARP_SHOOTER_TEMPLATE_RESOURCE = "first_and_last_file_path";


        #endregion

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="storage">Хранилище данных</param>
        public FirstAndLastPass(IWorkTimeStorage storage)
            : base(storage)
        {
        }

        /// <summary>
        /// Конструктор для сериализации
        /// </summary>
        /// <param name="info">Данные для сериализации</param>
        /// <param name="context">Контекст</param>
        protected FirstAndLastPass(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #region Сериализация экземпляра

        /// <summary>
        /// Сериализация объекта в дату.
        /// </summary>
        /// <param name="si">Данные для сериализации.</param>
        /// <param name="context">Контекст.</param>
        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            base.GetObjectData(si, context);
        }

        #endregion Сериализация экземпляра

        #region Методы

        /// <summary>
        /// Получить данные для отчета
        /// </summary>
        /// <param name="generateDate">Дата, за которую сгенерировать отчет</param>
        /// <param name="parameters">Параметры для заполнения информационных ячеек шаблонного отчета </param>
        /// <param name="filePathResourceName">Имя ресурса для расчета пути к файлу отчета</param>
        /// <returns>Набор данных для печати</returns>
        internal override DataSet GetReportData(DateTime generateDate, out TemplateParameters parameters, out string filePathResourceName)
        {
            // isMonthly stays false unless the period check below switches both the template and
            // the query to monthly mode.
            bool isMonthly = false;
            // The period dates are filled first; the query below reads them from parameters.
            setReportTemplateParameters(generateDate, out parameters);
            filePathResourceName = SHARP_SHOOTER_TEMPLATE_RESOURCE;
            // A monthly period picks the template resource with a "_month" suffix, e.g.
            // "first_and_last_file_path_month", and that resource must exist.
            if (IsMonthly(generateDate))
            {
                filePathResourceName = filePathResourceName + "_month";
                isMonthly = true;
            }
            // The same flag goes to storage, so the data shape matches the chosen template.
            return _storage.GetFirstAndLastPassReportData(Persons, parameters.StartDate, parameters.EndDate, isMonthly);
        }

        /// <summary>
        /// Получить тип периода, за который можно сгенерировать данный отчет
        /// </summary>
        /// <returns>Тип периода</returns>
        protected override DatePeriodType? getAvailablePeriodTypes()
        {
            // Today, yesterday, workday, day-and-night and shift are the only periods offered.
            return DatePeriodType.CurrentDay | DatePeriodType.LastDay |
                   DatePeriodType.Shift | DatePeriodType.Day |
                   DatePeriodType.Shift;
        }

        #endregion Методы
    }
}
