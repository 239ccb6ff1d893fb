using System;
using System.Data;
using System.Runtime.Serialization;
using DRAREREX.Intellect.WorkTimeManagement.Contracts;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.WorkTime.Code;
using DRAREREX.Reporting.WorkTime.Models.Reports;
using DRAREREX.Utility;

namespace DRAREREX.Reporting.WorkTime.Models.Reports
{
    /// <summary>
    /// Отчет "Уровни доступа пользователей"
    /// </summary>
    [Serializable]
    [ReportMetadata(Name = REPORT_NAME, Guid = "E5B1B6FF-293E-456F-92E3-5C71A0B08804", DisplayName = DISPLAY_NAME_KEY, ResourceType = typeof(Resources))]
    internal class AccessLevelsUsers : DepartmentWorkTimeReport
    {
        #region Константы

        /// <summary>
        /// Наименование отчета для ссылки на форму генерации
        /// </summary>
        public const string REPORT_NAME = "Worktime/AccessLevelsUsers";

        /// <summary>
        /// Ключ к локализации названия отчета
        /// </summary>
        public const string DISPLAY_NAME_KEY = "access_levels_users";

        /// <summary>
        /// Шаблон отчета SharpShooter
        /// </summary>
        private const string SHARP_SHOOTER_TEMPLATE_RESOURCE = "access_levels_users_file_path";

        #endregion

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="storage">Хранилище данных</param>
        public AccessLevelsUsers(IWorkTimeStorage storage)
            : base(storage)
        {
        }

        /// <summary>
        /// Конструктор для сериализации
        /// </summary>
        /// <param name="info">Данные для сериализации</param>
        /// <param name="context">Контекст</param>
        protected AccessLevelsUsers(SerializationInfo info, StreamingContext context)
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
        }

        #endregion Сериализация экземпляра

        #region Методы

        /// <summary>
        /// Получить тип периода, за который можно сгенерировать данный отчет
        /// </summary>
        /// <returns>Тип периода</returns>
        protected override DatePeriodType? getAvailablePeriodTypes()
        {
            // Only the current day is offered for this report; the flags below in other reports
            // combine several period types with bitwise OR.
            return DatePeriodType.CurrentDay;
        }

        /// <summary>
        /// Получить данные для отчета
        /// </summary>
        /// <param name="generateDate">Дата, за которую сгенерировать отчет</param>
        /// <param name="parameters">Параметры для заполнения информационных ячеек шаблонного отчета </param>
        /// <param name="filePathResourceName">Имя ресурса для расчета пути к файлу отчета</param>
        /// <returns>Набор данных для печати</returns>
        internal override DataSet GetReportData(DateTime generateDate, out TemplateParameters parameters, out string filePathResourceName)
        {
            // All three dates are pinned to today's date, ignoring generateDate, so the printed
            // header always shows the day the report was built.
            parameters = new TemplateParameters()
            {
                CurrentDate = DateTime.Now.Date,
                StartDate = DateTime.Now.Date,
                EndDate = DateTime.Now.Date
            };

            // The template resource name is returned so the caller can resolve the template file
            // path.
            filePathResourceName = SHARP_SHOOTER_TEMPLATE_RESOURCE;

            // Only the selected persons filter the data; no date range is passed, since access
            // levels are a current state rather than events.
            return _storage.GetAccessLevelsUsersReportData(Persons);
        }

        #endregion Методы

        #region Константы и поля

        /// <summary>
        /// Ключ к доп. данным для вызова представления дерева списка отделов
        /// </summary>
        protected const string DEPARTMENTS_VIEWDATA_KEY = "DepartmentList";

        #endregion Константы и поля
    }
}
