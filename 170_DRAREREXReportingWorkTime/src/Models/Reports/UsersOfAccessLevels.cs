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
    /// Отчет "Пользователи с уровнем доступа/считывателем"
    /// </summary>
    [Serializable]
    [ReportMetadata(Name = REPORT_NAME, Guid = "17632226-C727-4ADE-A532-31C43EB0F063", DisplayName = DISPLAY_NAME_KEY, ResourceType = typeof(Resources))]
    internal class UsersOfAccessLevels : WorkTimeReport
    {
        #region Константы
     
        /// <summary>
        /// Наименование отчета для ссылки на форму генерации
        /// </summary>
        public const string REPORT_NAME = "Worktime/UsersOfAccessLevels";

        /// <summary>
        /// Ключ к локализации названия отчета
        /// </summary>
        public const string DISPLAY_NAME_KEY = "users_of_access_levels";

        /// <summary>
        /// Шаблон отчета SharpShooter
        /// </summary>
        private const string SHARP_SHOOTER_TEMPLATE_RESOURCE = "users_of_access_levels_file_path";

        /// <summary>
        /// Ключ к доп. данным для вызова представления дерева списка уровней доступа
        /// </summary>
        protected const string ACCESS_VIEWDATA_KEY = "AccessList";

        /// <summary>
        /// Ключ к доп. данным для вызова представления дерева списка считывателей
        /// </summary>
        protected const string READERS_VIEWDATA_KEY = "ReadersList";
        /// <summary>
        /// Ключ к доп. данным для вызова представления  списка типов отчетов
        /// </summary>
        protected const string REPORTTYPE_VIEWDATA_KEY = "ReportType";

        #endregion Константы

        #region Поля

        /// <summary>
        /// Список считывателей
        /// </summary>
        protected IEnumerable<IReadersOfAccess> _readers;

        /// <summary>
        /// Список уровней доступа
        /// </summary>
        protected IEnumerable<IAccessLevels> _access;

        #endregion Поля

        #region Конструктор

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="storage">Хранилище данных</param>
        public UsersOfAccessLevels(IWorkTimeStorage storage)
            : base(storage)
        {
            // Reader values combine Type and Id as "Type:Id", so readers of different types with
            // equal ids stay distinct. Every reader starts selected.
            _readers = storage.GetReaders();
            Readers = _readers.Select(d => d.Type + ":" + d.Id).ToArray();
            _access = storage.GetAccessLevels();
            // All access levels start selected.
            Access = _access.Select(d => d.Id).ToArray();
        }

        /// <summary>
        /// Конструктор для сериализации
        /// </summary>
        /// <param name="info">Данные для сериализации</param>
        /// <param name="context">Контекст</param>
        protected UsersOfAccessLevels(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            _readers = _storage.GetReaders();
            _access = _storage.GetAccessLevels();
            Access = (IEnumerable<string>)info.GetValue(ReflectionUtility.GetMemberName(() => Access), typeof(IEnumerable<string>));
            Readers = (IEnumerable<string>)info.GetValue(ReflectionUtility.GetMemberName(() => Readers), typeof(IEnumerable<string>));
        }

        #endregion Конструктор

        #region Свойства ввода

        /// <summary>
        /// Уровень доступа
        /// </summary>
        [TreeView(ACCESS_VIEWDATA_KEY, IsRequired = true), LocalizedDisplayName("Access_String", ResourceType = typeof(Resources))]
        public IEnumerable<string> Access { get; set; }

        /// <summary>
        /// Считыватель
        /// </summary>
        [TreeView(READERS_VIEWDATA_KEY, IsRequired = true), LocalizedDisplayName("Readers_String", ResourceType = typeof(Resources))]
        public IEnumerable<string> Readers { get; set; }

        /// <summary>
        /// Вариант формирования отчета по уровням/по считывателям
        /// </summary>
        [DropDownListView(ViewDataKey = REPORTTYPE_VIEWDATA_KEY, IsRequired = true), LocalizedDisplayName("Report_Type", ResourceType = typeof(Resources))]
        public string ReportT { get; set; }

        #endregion Свойства ввода

        #region InitializeAdditionalViewData

        /// <summary>
        /// Получить фиксированный доп объект ViewData, который будет использоваться при генерации представления
        /// Что бы получить доп объект ViewData с динамическими параметрами, необходимо переопределить метод GetViewData
        /// </summary>
        /// <returns>доп объект ViewData</returns>
        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            // Two trees, a report-type list and the period types are added on top of the base view
            // data.
            base.InitializeAdditionalViewData(data);
            data.Add(ACCESS_VIEWDATA_KEY, getAvailableAccess());
            data.Add(READERS_VIEWDATA_KEY, getAvailableReaders());
            // Value "0" means by access level and "1" means by reader; GetReportData treats any
            // value other than "0" as by reader.
            data.Add(REPORTTYPE_VIEWDATA_KEY, new[]
            {
                new SelectListItem
                {
                    // By access level is the default selection.
                    Text= Resources.ByAccess, 
                    Value = "0", 
                    Selected = true
                }, 
                new SelectListItem
                {
                    Text = Resources.ByReaders, 
                    Value = "1", 
                    Selected = false
                }, 
            });
            // Only the current day is offered as the period.
            data.Add("AvailablePeriodTypes", DatePeriodType.CurrentDay);
        }
            
        /// <summary>
        /// The special names "*" and "-" are replaced with the localized full-access and no-access
        /// labels.
        /// </summary>
        protected IEnumerable<SelectTreeItem> getAvailableAccess()
        {
            return _access.Select(d => new SelectTreeItem
            {
                Value = d.Id,
                Text = d.Name == "*" ? Resources.FullAccess : (d.Name == "-" ? Resources.NoAccess :  d.Name),
                Name = "Access",
                Selected = Access.Contains(d.Id),
            });
        }
            
        /// <summary>
        /// The value format must match the "Type:Id" strings built in the constructor, or nothing
        /// shows as selected.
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
        /// Сериализация объекта в дату.
        /// </summary>
        /// <param name="si">Данные для сериализации.</param>
        /// <param name="context">Контекст.</param>
        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            // Access and Readers are stored under their member names; ReportT is not written.
            base.GetObjectData(si, context);

            si.AddValue(ReflectionUtility.GetMemberName(() => Access), Access);
            si.AddValue(ReflectionUtility.GetMemberName(() => Readers), Readers);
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
            // A null or empty ReportT also counts as by reader, because only an exact "0" selects
            // by access level.
            bool isByReaders = ReportT != "0";
            // No date range is set, since this report reflects current assignments; ReportT is
            // passed on so the template can tell which variant it shows.
            parameters = new TemplateParameters()
            {
                CurrentDate = DateTime.Now.Date, 
                ReportT = ReportT
            };

            filePathResourceName = SHARP_SHOOTER_TEMPLATE_RESOURCE;
            // Persons is not used here because this report derives from WorkTimeReport rather than
            // the department report.
            return _storage.GetUsersOfAccessReadersReportData(Access, Readers, isByReaders);
        }
    }
}
