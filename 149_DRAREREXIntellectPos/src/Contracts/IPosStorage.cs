/*
 * Declares the storage contract behind the point-of-sale module, covering functions and their
 * replacements, terminals, events, cashiers, operators, event statuses and their filters, function
 * filters, processing scenarios, cashier statistics and sweathearting events. Lookups return typed
 * models as sequences or lists, and the report queries return DataSet. Several filters arrive as
 * one string rather than a collection, so callers and implementations must agree on how that
 * string is formed. Mutators mostly return void, and the create methods hand back a nullable Guid.
 */
using System;
using System.Collections.Generic;
using System.Data;
using DRAREREX.Intellect.Pos.Types;
using DRAREREX.Intellect.Pos.Models;

namespace DRAREREX.Intellect.Pos.Contracts
{
    public interface IPosStorage
    {
        bool UpdateDatabase();
        void checkDB();
        bool checkAvailablePOS();

        /// <summary>
        /// The property has a setter, so a caller can replace the whole name-to-number mapping
        /// rather than only reading it.
        /// </summary>
        IDictionary<string, int> KnownFunctions { get; set; }
        IEnumerable<IFunction> GetFunctions();
        List<PosFunction> GetPosFunction();
        /// <summary>
        /// Reports its outcome as a bool, unlike SetFunctionsReplace and the other setters, which
        /// return void.
        /// </summary>
        bool SavePosFunction(int number, string codWord);
        IEnumerable<PosFuncFilter> GetFilteredChecks(List<string> terminalList);
        IEnumerable<IFunctionReplacement> GetFunctionsReplace();
        void SetFunctionsReplace(int originalFunctionNumber, int replacementFunctionNumber);
        /// <summary>
        /// The store identifiers arrive packed into one string, so its format is a contract between
        /// caller and implementation.
        /// </summary>
        IEnumerable<IPosTerminal> GetPosTerminals(string storeIdList);
        /// <summary>
        /// Cashier, terminal and operator lists are joined strings, while the function is a single
        /// int. The status filter is a nullable Guid, so a caller can pass null.
        /// </summary>
        IEnumerable<PosEvent> GetPosEvents(string cashierNumList, string posNumList, string operatorNumList, int functionNumber, DateTime from, DateTime to, Guid? statusFilter);
        /// <summary>
        /// Mixes forms: check ids stay a joined string, but function numbers come as an int array.
        /// </summary>
        IEnumerable<PosEvent> GetPosEventsByCheckIds(string cashiersNumbers, string cheksIds, int[] functionsNumbers, DateTime from, DateTime to, Guid? statusFilter);
        List<PosEvent> GetPosInvertEvents(string functionNumList, string cashierNumber, DateTime from, DateTime to, Guid? statusFilter);

        /// <summary>
        /// Paired with GetPosEventsAll for paging. With a count of 250 and a page size of 100, a
        /// caller would request offsets 0, 100 and 200.
        /// </summary>
        int GetPosEventsCount();
        IEnumerable<PosEventFull> GetPosEventsAll(int offset, int size);
        IEnumerable<PosEventFull> GetPosEventsFiltered(int functionNumber, DateTime from, DateTime to);
        /// <summary>
        /// This overload and its neighbours differ only in their parameter lists: function plus
        /// range, range alone, or range plus terminal name.
        /// </summary>
        IEnumerable<PosEventFull> GetPosEventsFiltered(DateTime from, DateTime to);
        IEnumerable<PosEventFull> GetPosEventsFiltered(DateTime t1, DateTime t2, string posName);
        IEnumerable<PosEventFull> GetPosEventsByCheckNumber(string terminalNumber, int checkId);   
        /// <summary>
        /// The params array lets callers list any number of function numbers inline, including
        /// none.
        /// </summary>
        IEnumerable<PosEventFull> GetPosLastEventsFiltered(DateTime to, params int[] functionNumbers);
        IEnumerable<IPosEventType> GetPosEventTypes();
        IEnumerable<ICashier> GetCashiers();
        void UpdateCashier(string cashierNumber, DateTime? hired, DateTime? fired);
        IEnumerable<IPosOperator> GetPosOperators();
        void ClearValidatedCheck(string terminals);
        void UpdateValidatedCheck(string posName, string invalidChecks);
        void AddPosOperators(string login, string name);
        List<int> GetLinkedCameras(string posId);
        Dictionary<string, string> GetCameraToPosDictionary();
        Dictionary<string, string> GetPosIdToCameraDictionary();
        /// <summary>
        /// Each report method takes a time range, a sequence of string keys and nullable status and
        /// function filters, and returns an untyped DataSet.
        /// </summary>
        DataSet GetEventsByPosReportData(
           DateTime from, DateTime to, IEnumerable<string> posTerminals, Guid? statusFilter, Guid? functionFilter);
        DataSet GetEventsByCashierReportData(
           DateTime from, DateTime to, IEnumerable<string> cashiers, Guid? statusFilter, Guid? functionFilter);
        DataSet GetCashierByEventsReportData(
           DateTime from, DateTime to, IEnumerable<string> functions, Guid? statusFilter);
        DataSet GetEventsByPosOperatorReportData(
           DateTime from, DateTime to, IEnumerable<string> operators, Guid? statusFilter, Guid? functionFilter);
        /// <summary>
        /// Besides the items, returns the check's id, number and cashier through out parameters.
        /// The id is an int?, so it can come back null.
        /// </summary>
        IEnumerable<ICheckItem> GetCheckDetails(string posId, DateTime timeStamp, out int? checkId, out string checkNumber, out string cashierNumber, out string cashierName);
        /// <summary>
        /// A second overload is keyed by a nullable log id and returns only the cashier and
        /// terminal names alongside the items.
        /// </summary>
        IEnumerable<ICheckItem> GetCheckDetails(Guid? posLogMasterId, out string cashierName, out string posName);
        List<CheckProductInfo> GetInfoProductsByCheck(string checkId);
        List<PosEventStatus> GetEventStatusInfo(Guid eventId);
        ResumeCheck GetResumeCheck(string checkId);
        IEnumerable<IPosEventStatus> GetEventStatusList();
        void UpdateEventStatus(Guid id, string name, string description,
           int textColor, int backColor, bool isEnabled);
        void SetEventStatus(Guid eventID, string posOperatorLogin, DateTime changeDateTime,
           Guid statusID, string comment);
        IEnumerable<IPosEventStatusLogItem> GetEventStatusLogList(Guid eventID);
        /// <summary>
        /// The result is nullable, so callers must test it before passing it as an ID to the update
        /// or delete methods.
        /// </summary>
        Guid? CreateEventStatus(string name, string description,
           int textColor, int backColor, bool isEnabled);
        IEnumerable<IPosEventStatusFilter> GetEventStatusFilterList();
        /// <summary>
        /// An overload that limits the status list to one filter's members.
        /// </summary>
        IEnumerable<IPosEventStatus> GetEventStatusList(Guid statusFilterID);
        Guid? CreateEventStatusFilter(string name, string description, IEnumerable<Guid> statusList);
        void UpdateEventStatusFilter(Guid ID, string name, string description, IEnumerable<Guid> statusList);
        void DeleteEventStatusFilter(Guid ID);
        IEnumerable<IPosFuncFilter> GetFunctionFilterList();
        List<Product> GetProducts();
        IEnumerable<IFunction> GetFunctionList(Guid filterID);
        Guid? CreateFunctionFilter(string name, string description, IEnumerable<int> functionList);
        void UpdateFunctionFilter(Guid ID, string name, string description, IEnumerable<int> functionList);
        void DeleteFunctionFilter(Guid ID);

        /// <summary>
        /// These capability flags return bool, so callers can query them before using the scenario
        /// members below.
        /// </summary>
        bool IsScenarioProcessingSuported();
        bool IsOnlineScenarioProcessingSuported();
        IEnumerable<IPosEventProcessingScenario> GetPosEventProcessingScenarioList(bool showAll);
        void SetPosEventProcessingScenarioEnabled(Guid Id, bool enabled);
        void RegenerateDataForScenario(Guid Id);
        void RegenerateDataForAllScenarios();
        AnalyzeStats GetAnalyzeStats();
        IEnumerable<ICashierScenarioEventCount> GetEventsByScenarioReportData(DateTime @from, DateTime to, IEnumerable<string> cashiers, Guid? statusFilter, Guid? scenarioFilter);
        IEnumerable<PosEvent> GetEventsByScenario(DateTime from, DateTime to, string cashierNumList, Guid? statusFilter, Guid? scenarioFilter);

        IEnumerable<IPosItem> GetPosItems();
        void SelectPosItem(string item_code, string item_name);
        void DeselectPosItem(string item_code, string item_name);
        IEnumerable<IScenarioParam> GetScenarioParams();
        void SetScenarioParam(Guid id, string value);
        IEnumerable<IPosEventTypeProperty> GetPosEventTypeProperties(string userName, Guid typeGuid);
        /// <summary>
        /// Saves the visible and hidden property names per user and event type.
        /// GetPosEventTypeProperties reads back by the same pair.
        /// </summary>
        void SavePosEventTypeProperties(string userName, Guid typeGuid, string[] visibleProperties, string[] hiddenProperties);
        DataSet GetCashiersStatistics(DateTime from, DateTime to);

        /// <summary>
        /// Each statistics query here takes the same time range and yields per-cashier
        /// ICashierStatisticsValue entries, one measure per method.
        /// </summary>
        IEnumerable<ICashierStatisticsValue> GetSoldItemsCount(DateTime from, DateTime to);
        IEnumerable<ICashierStatisticsValue> GetWorkTimeDuration(DateTime from, DateTime to);
        IEnumerable<ICashierStatisticsValue> GetTimePerSoldItem(DateTime from, DateTime to);
        IEnumerable<ICashierStatisticsValue> GetCheckCount(DateTime from, DateTime to);
        IEnumerable<ICashierStatisticsValue> GetCheckAnnulatedCount(DateTime from, DateTime to);
        IEnumerable<ICashierStatisticsValue> GetCheckAnnulatedPercent(DateTime from, DateTime to);
        IEnumerable<ICashierStatisticsValue> GetSoldItemsAnnulatedCount(DateTime from, DateTime to);
        IEnumerable<ICashierStatisticsValue> GetSoldItemsAnnulatedPercent(DateTime from, DateTime to);
        IEnumerable<ICashierStatisticsValue> GetMoneySum(DateTime from, DateTime to);
        IEnumerable<ICashierStatisticsValue> GetAverageCheckSum(DateTime from, DateTime to);
        bool IsSweatheartingSupported();
        IEnumerable<SweatheartingDetectorEvent> GetSweatheartingDetectorEvents(DateTime from, DateTime to, int limit);
        IEnumerable<SweatheartingEvent> GetSweatheartingEvents(DateTime @from, DateTime @to, int limit);
        IEnumerable<SweatheartingDetectorEvent> GetSweatheartingDetectorEvents(DateTime from, DateTime to, string cameraGuid);
        IEnumerable<SweatheartingEvent> GetSweatheartingEventsFilter(string posId, DateTime date);
        void CreateSweatheartingEvent(SweatheartingEvent evt);
        /// <summary>
        /// The parameterless form and the posName overload read separately. The setter always takes
        /// a posName, so it writes the per-terminal value.
        /// </summary>
        DateTime GetSweatheartingAlreadyAnalyzedDateTime();
        DateTime GetSweatheartingAlreadyAnalyzedDateTime(string posName);
        void SetSweatheartingAlreadyAnalyzedDateTime(DateTime to, string posName);
        /// <summary>
        /// Unlike SetEventStatus, this returns a string, and it also takes a status name and an
        /// optional elapsed time in seconds.
        /// </summary>
        string SetSweatheartingEventStatus(Guid eventID, string userName, DateTime date, Guid statusID,
           string statusName, string comment, float? elapsedSeconds);

        /// <summary>
        /// Cashier ids arrive as a string array here, not as the joined string used by the event
        /// queries.
        /// </summary>
        List<CalncelProductByCheck> GetCancelProductByCheck(string[] cashierIds, string productCode, int functionNumber, int countCancel, DateTime startDate, DateTime endDate);
        List<CancelProductBySumm> GetCancelProductBySumm(string[] cashierIds, int functionNumber, double summ, DateTime startDate, DateTime endDate);
    }
}
