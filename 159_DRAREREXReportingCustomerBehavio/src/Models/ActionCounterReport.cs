namespace DRAREREX.Reporting.CustomerBehaviorPlugin.Models
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;

    using DRAREREX.Intellect.Analytics.Contract;
    using DRAREREX.Reporting.Plugin.Attributes;
    using DRAREREX.Reporting.Plugin.Templating;

    /// <summary>
    /// Модель для отчета-подсчета количества действий на всех камерах.
    /// </summary>
    [ReportMetadata(Name = REPORT_NAME, 
        DisplayName = "ActionCounterReport", ResourceType = typeof(Resources))]
    [Serializable]
    public class ActionCounterReport : BaseCounterReport
    {
        /// <summary>
        /// Имя отчета.
        /// </summary>
        public const string REPORT_NAME = "CustomerBehavior/ActionCounterReport";

        /// <summary>
        /// Ключ для хранения словаря действий для вывода общим списком в одном контроле.
        /// </summary>
        private const string ACTION_VIEWDATA_KEY = "Actions";

        /// <summary>
        /// Initializes a new instance of the <see cref="ActionCounterReport" /> class.
        /// </summary>
        /// <param name="storage">Хранилище аналитики, можно передать null, чтобы не формировать отчет</param>
        internal ActionCounterReport(IAnalyticsStorage storage)
            : base(storage)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ActionCounterReport" /> class.
        /// Oбеспечивает десериализацию объекта.
        /// </summary>
        /// <param name="info">Данные сериализации.</param>
        /// <param name="context">Контекст сериализации.</param>
        protected ActionCounterReport(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Инициализаирует словарь для параметров контроллера
        /// </summary>
        /// <param name="data">Словарь для параметров контроллера</param>
        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            // The base entries are added first so this key sits alongside them in the same view
            // data the controller receives.
            base.InitializeAdditionalViewData(data);
            // Each option takes its value from Name ("IN" or "OUT") and its shown text from Id (the
            // localized resource), with "IN" passed as the selected value; whatever value is posted
            // becomes Action.
            data.Add(
                ACTION_VIEWDATA_KEY, 
                new System.Web.Mvc.SelectList(
                     new[]
                        {
                            new { Id = Resources.ActionIn, Name = "IN" },
                            new { Id = Resources.ActionOut, Name = "OUT" }
                        },
                     "Name",
                     "Id",
                     "IN"));
        }

        /// <summary>
        /// Получает или задает действие для запроса статистики. Может принимать значения IN или OUT.
        /// </summary>
        [LocalizedDisplayName("Action", ResourceType = typeof(Resources))]
        [DropDownListView(
            ViewDataKey = ACTION_VIEWDATA_KEY,
            IsRequired = true,
            IsEditable = false)]
        public string Action { get; set; }

        /// <summary>
        /// Получает максимальное значение временного ряда за указанный период по источникам, для которых составляется отчет.
        /// </summary>
        /// <param name="from">Начало запрашиваемого периода.</param>
        /// <param name="to">Конец запрашиваемого периода.</param>
        /// <returns>Максимальное значение временного ряда.</returns>
        protected override double getMaxValue(DateTime from, DateTime to)
        {
            // One request per source descriptor, so an empty dictionary sends an empty array to
            // the store. Each request uses the same time range, action and interval as the report
            // data, so the peak is measured on the same buckets that are plotted.
            return _storage.GetMaxValue(this._sourceDescriptorsDictionary.Select(sd => 
                new Request 
                {
                    Criteria = new Criterion[]
                    {
                      new RequestCriteria.TimeRange { From = from, To = to },
                      new RequestCriteria.ProtocolCriterion 
                      { 
                          Protocols = new [] 
                          { 
                              new RequestCriteria.SourceProtocol 
                              {
                                  // Action is set both in the protocol filter and in the
                                  // resampling. The first picks which events are read, the second
                                  // which are counted per interval, so the two must stay equal.
                                  Action = this.Action,
                                  SourceId = sd.Id,
                                  SourceType = "PEOPLE_COUNTER"
                              }
                          } 
                      }
                    },
                    Resampling = new RequestResampling.ActionCountingAndAverageDownsampling
                    { 
                        Interval = TimeSpan.FromMinutes(Interval), 
                        Action = this.Action
                    }
               }).ToArray()); 
        }

        /// <summary>
        /// Получает данные для построения отчета по списку камер, используя хранилище аналитики.
        /// </summary>
        /// <param name="generateDate">Дата, для которой подавать отчет.</param>
        /// <returns>Результат обработки аналитики.</returns>
        internal override IEnumerable<Response> GetReportData(DateTime generateDate)
        {
            //Формируем запросы к группе камер SourceDescriptors, используя параметры отчета
            return _storage.MakeRequests(SourceDescriptors.Select(sd => 
            new Request 
            { 
                Criteria = new Criterion[]
                {
                    new RequestCriteria.TimeRange 
                    { 
                        // Both bounds come from the chosen Period applied to generateDate, so
                        // every camera is queried over the same window.
                        From = Period.GetFrom(generateDate), 
                        To = Period.GetTo(generateDate)
                    },
                    new RequestCriteria.ProtocolCriterion 
                    { 
                        Protocols = new [] 
                        { 
                            new RequestCriteria.SourceProtocol 
                            { 
                                // Here the descriptor itself is the source id, while getMaxValue
                                // reads Id from _sourceDescriptorsDictionary entries. Changing
                                // either source list affects only its own query.
                                Action = this.Action,
                                SourceId = sd,
                                SourceType = "PEOPLE_COUNTER"
                            }
                        } 
                    }
                },
                Resampling = new RequestResampling.ActionCountingAndAverageDownsampling
                { 
                    Interval = TimeSpan.FromMinutes(Interval), 
                    Action = this.Action
                }
            }).ToArray());
        }

        /// <summary>
        /// Получает заголовок документа в зависимости от выбранной статистики
        /// </summary>
        /// <returns>Заголовок для документа типа IN или OUT</returns>
        protected override string GetDocumentTitle()
        {
            // Only the exact string "IN" selects the IN title; any other value, including null,
            // gives the OUT title.
            return this.Action == "IN" ? Resources.ActionCounterReportIn : Resources.ActionCounterReportOut;
        }
    }
}
