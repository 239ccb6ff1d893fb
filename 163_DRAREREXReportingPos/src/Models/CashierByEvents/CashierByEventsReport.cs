/*
 * Defines the "cashier by events" point-of-sale report, whose only filter of its own is a set of
 * selected function numbers kept as strings. Both constructors load the function dictionary. The
 * Functions selection then drives three things: the tree-view data built for the UI, the header
 * row of the spreadsheet export, and the filter passed to gi.GetCashierByEventsReportData. During
 * serialization only the selection is written out, and it is read back under the same member-name
 * key.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;

using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.Pos.Contracts;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.Utility;
using DRAREREX.Utility;

namespace DRAREREX.Reporting.Pos.Models.CashierByEvents
{
    /// <summary>
    /// Отчет "Кассир по событиям"
    /// </summary>
    [Serializable]
    [ReportMetadata(Name = REPORT_NAME, DisplayName = "cashier_by_events", ResourceType = typeof(Resources))]
    public class CashierByEventsReport : PosConsolidatedReportBase
    {
        #region Константы

        public const string REPORT_NAME = "Pos/cashier-by-events";
        /// <summary>
        /// A bit-flag set, combined with OR, that is published to the UI as AvailablePeriodTypes to
        /// limit which periods the user can pick.
        /// </summary>
        private const DatePeriodType AVAILABLE_PERIOD_TYPES = DatePeriodType.Hour |
                                                              DatePeriodType.Day |
                                                              DatePeriodType.LastDay |
                                                              DatePeriodType.Week |
                                                              DatePeriodType.LastWeek |
                                                              DatePeriodType.Month |
                                                              DatePeriodType.LastMonth |
                                                              DatePeriodType.UserDefinedPeriod |
                                                              DatePeriodType.LastHour |
                                                              DatePeriodType.LastDay |
                                                              DatePeriodType.Last30days;
        /// <summary>
        /// This key holds the SelectFunctionList in AdditionalViewData. FUNCTIONS_PROPERTY_NAME
        /// must match the Functions property, because the list binds its selection through that
        /// name.
        /// </summary>
        private const string FUNCTIONS_DICTIONARY_VIEWDATA_KEY = "FunctionsDictionary";
        private const string FUNCTIONS_PROPERTY_NAME = "Functions";

        #endregion

        #region Поля

        /// <summary>
        /// Словарь функций
        /// </summary>
        private IEnumerable<IFunction> _functionsDictionary;

        /// <summary>
        /// Выбранные функции
        /// </summary>
        private IEnumerable<string> _selectedFunctionIds;

        #endregion

        #region Конструкторы

        /// <summary>
        /// When deserializing, the dictionary is not read from the stream but loaded again through
        /// gi.GetFunctions. Only the selection is taken from the SerializationInfo.
        /// </summary>
        protected CashierByEventsReport(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            _functionsDictionary = gi.GetFunctions().ToList();
            Functions = (IEnumerable<string>)info.GetValue(ReflectionUtility.GetMemberName(() => Functions), typeof(IEnumerable<string>));
        }

        /// <summary>
        /// Базовый конструктор
        /// </summary>
        /// <param name="storage">Объект, предоставляющий доступ к общему хранилищу</param>
        internal CashierByEventsReport(IPosStorage storage)
            : base(storage)
        {
            // A new report starts with every known function selected, each identified by its
            // FunctionNumber as a string, for example 5 becomes "5".
            _functionsDictionary = storage.GetFunctions().ToList();

            if (_functionsDictionary != null)
            {
                Functions = _functionsDictionary.Select(c => c.FunctionNumber.ToString()).ToArray();
            }
        }

        #endregion

        #region Переопределенные методы

        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            base.GetObjectData(si, context);
            // This key comes from the same GetMemberName call that the deserialization constructor
            // uses, so writing and reading stay paired.
            si.AddValue(ReflectionUtility.GetMemberName(() => Functions), Functions);
        }

        #endregion

        #region Свойства

        /// <summary>
        /// Функции отчета
        /// </summary>
        [LocalizedDisplayName("FunctionFilter", ResourceType = typeof(Resources))]
        [TreeView("FunctionsDictionary")]
        public IEnumerable<string> Functions
        {
            get
            {
                return _selectedFunctionIds;
            }

            set
            {
                // Assigning a selection calls InvalidateAdditionalViewData, because
                // InitializeAdditionalViewData captures the current selection in the
                // SelectFunctionList.
                _selectedFunctionIds = value;
                InvalidateAdditionalViewData();
            }
        }

        #endregion

        #region Защищенные методы

        /// <summary>
        /// Дополняет словарь AdditionalViewData двумя значениями: <para/>
        /// AvailablePeriodTypes. <para/>
        /// FunctionsDictionary - дерево типов событий
        /// </summary>
        /// <param name="data">Данные для отображения пользовательского интерфейса</param>
        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            base.InitializeAdditionalViewData(data);
            data.Add("AvailablePeriodTypes", AVAILABLE_PERIOD_TYPES);
            // The tree list receives the full dictionary together with the current selection, so
            // it can mark which function numbers are checked.
            data.Add(FUNCTIONS_DICTIONARY_VIEWDATA_KEY, new SelectFunctionList(FUNCTIONS_PROPERTY_NAME, _functionsDictionary, Functions));
        }

        protected override List<Tuple<string, string>> getXLSHeaderFields()
        {
            var fields = base.getXLSHeaderFields();

            // The export header gets a row only when at least one function is selected. The
            // selected ids are matched against the dictionary by string form: with Functions
            // {"3","7"}, the names of functions 3 and 7 are joined with ", " in dictionary order.
            // Ids that are not in the dictionary add nothing.
            if (Functions != null && Functions.Any())
            {
                fields.Add(new Tuple<string, string>(Resources.FunctionNumbersTitle,
                                                     string.Join(", ", _functionsDictionary.Where(d => Functions.Contains(d.FunctionNumber.ToString())).Select(c => c.FunctionName))));
            }

            return fields;
        }

        internal override DataSet GetReportData(DateTime generateDate)
        {
            // The period bounds are resolved relative to generateDate, and the selected function
            // ids and the status filter are passed on unchanged.
            return gi.GetCashierByEventsReportData(Period.GetFrom(generateDate), Period.GetTo(generateDate), Functions, GetStatusFilterGuid());
        }

        internal override IEnumerable<string> GetTreeValues()
        {
            // Gives the selected function ids to the base class as the report's tree values.
            return Functions;
        }

        #endregion
    }
}
