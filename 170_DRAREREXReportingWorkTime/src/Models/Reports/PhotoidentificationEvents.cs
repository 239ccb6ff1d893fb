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
    /// Отчет по событиям фотоидентификации
    /// </summary>
    [Serializable]
    [ReportMetadata(Name = REPORT_NAME, Guid = "423D6F46-D9D5-4FA8-AD04-CBEF73495B9D", DisplayName = DISPLAY_NAME_KEY, ResourceType = typeof(Resources))]
    internal class PhotoidentificationEvents : DepartmentWorkTimeReport
    {
        #region Константы
        /// <summary>
        /// Наименование отчета для ссылки на форму генерации
        /// </summary>
        public const string REPORT_NAME = "Worktime/PhotoidentificationEventsReport";

        /// <summary>
        /// Ключ к локализации названия отчета
        /// </summary>
        public const string DISPLAY_NAME_KEY = "photoidentification_events";

        /// <summary>
        /// Шаблон отчета SharpShooter
        /// </summary>
        protected const string SHARP_SHOOTER_TEMPLATE_RESOURCE = "photoidentification_events_file_path";

        /// <summary>
        /// Ключ к доп. данным для вызова представления дерева списка операторов
        /// </summary>
        protected const string OPERATORS_VIEWDATA_KEY = "OperatorsList";

        /// <summary>
        /// Ключ к доп. данным для вызова представления дерева списка ведомых
        /// </summary>
        protected const string SLAVES_VIEWDATA_KEY = "SlavesList";

        /// <summary>
        /// Ключ к доп. данным для вызова представления дерева списка событий
        /// </summary>
        protected const string EVENTS_VIEWDATA_KEY = "EventsList";

        /// <summary>
        /// Ключ к доп. данным для вызова представления дерева списка реакций
        /// </summary>
        protected const string REACTS_VIEWDATA_KEY = "ReactsList";

        /// <summary>
        /// Ключ к доп. данным для вызова представления дерева событий и реакций
        /// </summary>
        protected const string EVENTS_REACTS_VIEWDATA_KEY = "EventsReactsList";
        #endregion Константы

        #region Поля

        /// <summary>
        /// Список Ведомых
        /// </summary>
        protected IEnumerable<ISlave> _slaves;

        /// <summary>
        /// Список событий
        /// </summary>
        protected IEnumerable<IEvents> _events;

        /// <summary>
        /// Список реакций
        /// </summary>
        protected IEnumerable<IOperatorAction> _reacts;

        /// <summary>
        /// Список операторов
        /// </summary>
        protected IEnumerable<IPerson> _operators;

        #endregion Поля

        #region Конструктор

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="storage">Хранилище данных</param>
        public PhotoidentificationEvents(IWorkTimeStorage storage) : base(storage)
        {
            // Every operator is preselected by default, so a fresh report covers all operators
            // until the form narrows the choice.
            _operators = _storage.GetIntellectUsers();
            Operators = _operators.Select(d => d.Id).ToArray();

            // Slave ids are preselected in full as well; the tree items compare against these same
            // ids.
            _slaves = _storage.GetSlaves();
            Slaves = _slaves.Select(d => d.Id).ToArray();

            _events = _storage.GetEvents();
            // Events and reactions share one property, so each value carries an "Ev:" or "Re:"
            // prefix to keep an event and a reaction with the same Action apart. Union also drops
            // duplicate strings, so two events with an equal Action yield one entry.
            Events = _events.Select(d => "Ev:" + d.Action).Union(_storage.GetReacts().Select(d => "Re:" + d.Action)).ToArray();
            // GetReacts is called twice in this constructor; both calls feed only the selection
            // and the cached field.
            _reacts = _storage.GetReacts();
        }

        /// <summary>
        /// Конструктор для сериализации
        /// </summary>
        /// <param name="info">Данные для сериализации</param>
        /// <param name="context">Контекст</param>
        protected PhotoidentificationEvents(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            foreach (SerializationEntry entry in info)
            {
                switch (entry.Name)
                {
                    case "Operators": Operators = entry.Value as IEnumerable<string>; break;
                    case "Slaves": Slaves = entry.Value as IEnumerable<string>; break;
                    case "Events": Events = entry.Value as IEnumerable<string>; break;
                }
            }
        }

        #endregion Конструктор

        #region Свойства ввода

        /// <summary>
        /// Оператор
        /// </summary>
        [TreeView(OPERATORS_VIEWDATA_KEY, IsRequired = true), LocalizedDisplayName("Operators_id", ResourceType = typeof(Resources))]
        public IEnumerable<string> Operators { get; set; }

        /// <summary>
        /// Ведомый
        /// </summary>
        [LocalizedDisplayName("Slaves_id", ResourceType = typeof(Resources))]
        [TreeView(SLAVES_VIEWDATA_KEY, IsRequired = true)]
        public IEnumerable<string> Slaves { get; set; }

        /// <summary>
        /// Событие/реакция
        /// </summary>
        [LocalizedDisplayName("EventsReacts_id", ResourceType = typeof(Resources))]
        [TreeView(EVENTS_REACTS_VIEWDATA_KEY, IsRequired = true)]
        public IEnumerable<string> Events { get; set; }

        #endregion Свойства ввода

        #region InitializeAdditionalViewData

        /// <summary>
        /// Получить фиксированный доп объект ViewData, который будет использоваться  при генерации представления
        /// Что бы получить доп объект ViewData с динамическими параметрами, необходимо переопределить метод GetViewData
        /// </summary>
        /// <returns>доп объект ViewData</returns>
        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            // The base entries are added first; the keys added here must differ from the base ones
            // or Add may collide.
            base.InitializeAdditionalViewData(data);

            // Only the combined events-and-reactions tree is registered; the separate events and
            // reactions keys are not added here.
            data.Add(OPERATORS_VIEWDATA_KEY, getOperatorsList());
            data.Add(SLAVES_VIEWDATA_KEY, getSlaveList());
            data.Add(EVENTS_REACTS_VIEWDATA_KEY, getEventList());
        }

        protected IEnumerable<SelectTreeItem> getOperatorsList()
        {
            // The list is built lazily from a fresh storage call, so Selected is evaluated against
            // Operators when the view enumerates it. The "*" name is shown as the localized
            // administrator label.
            return _storage.GetIntellectUsers().Select(s => new SelectTreeItem
            {
                Value = s.Id,
                Text = (s.Name == "*" ? Resources.Admin : s.Name),
                Name = "Operators",
                Selected = Operators.Contains(s.Id)
            });
        }

        /// <summary>
        /// Slaves have no separate display name here, so the id is used as the text.
        /// </summary>
        protected IEnumerable<SelectTreeItem> getSlaveList()
        {
            return _storage.GetSlaves().Select(s => new SelectTreeItem
            {
                Value = s.Id,
                Text = s.Id,
                Name = "Slaves",
                Selected = Slaves.Contains(s.Id)
            });

        }
        
        /// <summary>
        /// Two parent nodes group events and reactions; children use the same "Ev:"/"Re:" prefixes
        /// as the constructor so that Selected matches the stored Events values.
        /// </summary>
        protected IEnumerable<SelectTreeItem> getEventList()
        {
            IEnumerable<SelectTreeItem> list = new List<SelectTreeItem>
            {
                new SelectTreeItem
                {
                    // The parent node has no Value or Name, so it only groups and is not submitted
                    // as a selection.
                    Text = Resources.EventsList,
                    Children = _storage.GetEvents().Select(s => new SelectTreeItem
                    {
                        Value = ("Ev:" + s.Action),
                        Text = s.Name,
                        Name = "Events",
                        Selected = Events.Contains("Ev:" + s.Action)
                    })
                 
                },
                new SelectTreeItem
                {
                    Text = Resources.ReactsList,
                    Children = _storage.GetReacts().Select(s => new SelectTreeItem
                    {
                        Value = ("Re:" + s.Action),
                        Text = s.Action,
                        Name = "Events",
                        Selected = Events.Contains("Re:" + s.Action)
                    })
                    
                }
            };
                 
            // Children are lazy Select queries, so storage is queried again each time the tree is
            // enumerated.
            return list;
        }

        #endregion InitializeAdditionalViewData

        /// <summary>
        /// Сериализация объекта в дату.
        /// </summary>
        /// <param name="si">Данные для сериализации.</param>
        /// <param name="context">Контекст.</param>
        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            // Base state is written first, then the operator, slave and event selections.
            base.GetObjectData(si, context);
            si.AddValue("Operators", Operators == null ? null : Operators.ToArray(), typeof(string[]));
            si.AddValue("Slaves", Slaves == null ? null : Slaves.ToArray(), typeof(string[]));
            si.AddValue("Events", Events == null ? null : Events.ToArray(), typeof(string[]));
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
            // Parameters must be set before the query because StartDate and EndDate come from
            // them.
            setReportTemplateParameters(generateDate, out parameters);
            filePathResourceName = SHARP_SHOOTER_TEMPLATE_RESOURCE;
            // The prefixed Events values are passed as they are, so the storage side must read the
            // "Ev:"/"Re:" prefixes.
            return _storage.GetPhotoidentificationEventsReportData(Persons, Operators, Slaves, Events, parameters.StartDate, parameters.EndDate);
        }

        /// <summary>
        /// Получить тип периода, за который можно сгенерировать данный отчет
        /// </summary>
        /// <returns>Тип периода</returns>
        protected override DatePeriodType? getAvailablePeriodTypes()
        {
            // Five period types are allowed, combined as flags.
            return DatePeriodType.LastDay | DatePeriodType.CurrentDay |
                    DatePeriodType.Shift | DatePeriodType.Day | DatePeriodType.Shift;
        }

    }
}
