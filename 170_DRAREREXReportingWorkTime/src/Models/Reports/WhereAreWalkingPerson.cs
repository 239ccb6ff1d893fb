using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;
using System.Web.Mvc;
using DRAREREX.Intellect.WorkTimeManagement.Contracts;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Utility;
using DRAREREX.Reporting.WorkTime.Code;

namespace DRAREREX.Reporting.WorkTime.Models.Reports
{
    /// <summary>
    /// Отчет "Где ходит человек"
    /// </summary>
    [Serializable]
    [ReportMetadata(Name = REPORT_NAME, Guid = "14BD2EA3-3B49-4376-B1B6-30F3C251C416", DisplayName = DISPLAY_NAME_KEY, ResourceType = typeof(Resources))]
    internal class WhereAreWalkingPerson : DepartmentWorkTimeReport
    {
        #region Константы
     
        /// <summary>
        /// Наименование отчета для ссылки на форму генерации
        /// </summary>
        public const string REPORT_NAME = "Worktime/WhereAreWalkingPerson";

        /// <summary>
        /// Ключ к локализации названия отчета
        /// </summary>
        public const string DISPLAY_NAME_KEY = "where_are_walking_person";
       
        /// <summary>
        /// Ключ к доп. данным для вызова представления дерева списка считывателей
        /// </summary>
        protected const string READERS_VIEWDATA_KEY = "ReadersList";

        /// <summary>
        /// Шаблон отчета SharpShooter
        /// </summary>
        private const string SHARP_SHOOTER_TEMPLATE_RESOURCE = "where_are_walking_person_file_path";

        #endregion Константы

        #region Поля

        /// <summary>
        /// Список считывателей
        /// </summary>
        protected IEnumerable<IReadersOfAccess> _readers;

        #endregion Поля

        #region Конструктор

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="storage">Хранилище данных</param>
        public WhereAreWalkingPerson(IWorkTimeStorage storage)
            : base(storage)
        {
			// Readers use "Type:Id" values, and all of them start selected.
			_readers = storage.GetReaders();
			Readers = _readers.Select(d => d.Type + ":" + d.Id).ToArray();
        }

        /// <summary>
        /// Конструктор для сериализации
        /// </summary>
        /// <param name="info">Данные для сериализации</param>
        /// <param name="context">Контекст</param>
        protected WhereAreWalkingPerson(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #endregion Конструктор

        #region Свойства ввода

        /// <summary>
        /// Считыватель
        /// </summary>
        [TreeView(READERS_VIEWDATA_KEY, IsRequired = true), LocalizedDisplayName("Readers_String", ResourceType = typeof(Resources))]
        public IEnumerable<string> Readers { get; set; }
        #endregion Свойства ввода

        #region InitializeAdditionalViewData

        /// <summary>
        /// Получить фиксированный доп объект ViewData, который будет  использоваться при генерации представления
        /// Что бы получить доп объект ViewData с динамическими параметрами, необходимо переопределить метод GetViewData
        /// </summary>
        /// <returns>доп объект ViewData</returns>
		protected override void InitializeAdditionalViewData(AdditionalViewData data)
		{
            // The departments and period types are added again after the base call, so the keys
            // must not already be in data or Add may fail.
            base.InitializeAdditionalViewData(data);
            data.Add(DEPARTMENTS_VIEWDATA_KEY, getAvailableDepartments());
			data.Add("AvailablePeriodTypes", getAvailablePeriodTypes());
            data.Add(READERS_VIEWDATA_KEY, getAvailableReaders());
        }
        
        /// <summary>
        /// Nothing is written, so a deserialized instance carries none of its own or base state.
        /// </summary>
        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
        }

        /// <summary>
        /// Получить тип периода, за который можно сгенерировать данный отчет
        /// </summary>
        /// <returns>Тип периода</returns>
        protected override DatePeriodType? getAvailablePeriodTypes()
        {
            // Five period types are offered as flags.
            return DatePeriodType.LastDay | DatePeriodType.CurrentDay |
                    DatePeriodType.Shift | DatePeriodType.Day | DatePeriodType.Shift;
        }
        
        /// <summary>
        /// The value format must match the "Type:Id" strings from the constructor so that Selected
        /// works.
        /// </summary>
        protected IEnumerable<SelectTreeItem> getAvailableReaders()
        {
            return _readers.Select(d => new SelectTreeItem
            {
                Value = (d.Type + ":" + d.Id),
                Text = d.Name,
                Name = "Readers",
                Selected = Readers.Contains(d.Type + ":" + d.Id),
            });
        }

        #endregion InitializeAdditionalViewData

        /// <summary>
        /// Получить данные для отчета
        /// </summary>
        /// <param name="generateDate">Дата, за которую сгенерировать отчет</param>
        /// <param name="parameters">Параметры для заполнения информационных ячеек шаблонного отчета </param>
        /// <param name="filePathResourceName">Имя ресурса для расчета пути к файлу отчета</param>
        /// <returns>Набор данных для печати</returns>
        internal override DataSet GetReportData(DateTime generateDate, out TemplateParameters parameters, out string filePathResourceName)
        {
            // Parameters must be set before the query because the date range comes from them.
            setReportTemplateParameters(generateDate, out parameters);
            filePathResourceName = SHARP_SHOOTER_TEMPLATE_RESOURCE;
            // The "Type:Id" reader strings are passed as they are, so the storage must split them
            // itself.
            return _storage.GetWhereAreWalkingPersonReportData(Persons, Readers, parameters.StartDate, parameters.EndDate);
        }
	}
}
