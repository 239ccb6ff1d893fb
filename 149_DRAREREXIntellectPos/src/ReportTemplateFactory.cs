/*
 * Builds preconfigured report templates, each mapping a parameter name to a parameter object whose
 * DbParameterNames name the stored procedure parameters it feeds when GetDbParameters is called on
 * it. Every method returns a fresh template, so callers can set parameter Values without affecting
 * later templates. All five templates share TemplateFilePath "pos_events_file_path" and differ in
 * template class, stored procedure and the list parameter that selects what the report groups by.
 * The dictionary keys match each parameter's Name, so the key and the Name can be used to look up
 * the same parameter.
 */
using DRAREREX.Intellect.Pos.Templates;

namespace DRAREREX.Intellect.Pos
{
    class ReportTemplateFactory
    {
        /// <summary>
        /// Detail template for a single report, the only one marked IsSubReport; besides the
        /// cashier and terminal lists it carries JustSize, Page and PageSize inputs that become the
        /// just_size, page and pageSize arguments of sp_PosCashierDetailReport.
        /// </summary>
        public ReportTemplate CreatePosEventsDetailTemplate()
        {
            // Cashier and terminal lists are ListParameters allowing several choices, each sent
            // under a single database name (CashierListNum, PosListNum).
            return new PosEventsDetailTemplate("pos_events_detail")
            {
                ParameterDictionary = new System.Collections.Generic.Dictionary<string, ReportParameter>
                {
                    {"CashierList", new ListParameter
                        {
                            Name="CashierList",
                            IsForDatabase=true,
                            IsMandatory=false,
                            IsMultipleChoice=true,
                            HasDependents=false,
                            Type=typeof(Pos.Contracts.ICashier),
                            DbParameterNames=new string[]{"CashierListNum"}}},
                    {"PosTerminalList", new ListParameter
                        {
                            Name="PosTerminalList",
                            IsForDatabase=true,
                            IsMandatory=false,
                            IsMultipleChoice=true,
                            HasDependents=false,
                            Type=typeof(Pos.Contracts.IPosTerminal),
                            DbParameterNames=new string[]{"PosListNum"}}},
                    {"date", new DateParameter
                        {
                            Name="date",
                            IsForDatabase=true,
                            IsMandatory=true,
                            Type=typeof(System.DateTime),
                            PeriodType=DatePeriodTypeOLD.UserDefinedPeriod,
                            DbParameterNames=new string[]{"from","to"}}},
                    {"JustSize", new InputParameter
                        {
                            Name="JustSize",
                            IsForDatabase=true,
                            IsMandatory=false,
                            Type=typeof(System.Int32),
                            DbParameterNames=new string[]{"just_size"}}},
                    {"Page", new InputParameter
                        {
                            Name="Page",
                            IsForDatabase=true,
                            IsMandatory=false,
                            Type=typeof(System.Int32),
                            DbParameterNames=new string[]{"page"}}},
                    {"PageSize", new InputParameter
                        {
                            Name="PageSize",
                            IsForDatabase=true,
                            IsMandatory=false,
                            Type=typeof(System.Int32),
                            DbParameterNames=new string[]{"pageSize"}}},
                    {"StatusFilter", new InputParameter
                        {
                            Name="StatusFilter",
                            IsForDatabase=true,
                            Type = typeof(Pos.Contracts.IPosEventStatusFilter),
                            DbParameterNames=new string[]{"StatusFilter"}}}
                },
                StoredProc = "sp_PosCashierDetailReport",
                TemplateFilePath = "pos_events_file_path",
                IsSubReport=true
            };
        }
        /// <summary>
        /// Events grouped by POS terminal: the terminal selection is a TreeParameter sent as
        /// PosListID, with status and function filters passed through as single inputs to
        /// sp_getPosEventList.
        /// </summary>
        public ReportTemplate CreateEventsByPosTemplate()
        {
            // The date parameter's two names mean a two-element DateTime[] Value is split into the
            // from and to arguments, in that order.
            return new PosTemplate("events_by_pos")
            {
                ParameterDictionary = new System.Collections.Generic.Dictionary<string, ReportParameter>
                {
                    {"PosList", new TreeParameter
                        {
                            Name="PosList",
                            IsForDatabase=true,
                            DbParameterNames=new string[]{"PosListID"}}},
                    {"StatusFilter", new InputParameter
                        {
                            Name="StatusFilter",
                            IsForDatabase=true,
                            DbParameterNames=new string[]{"StatusFilter"}}},
                    {"FunctionFilter", new InputParameter
                        {
                            Name="FunctionFilter",
                            IsForDatabase=true,
                            DbParameterNames=new string[]{"FunctionFilter"}}},
                    { 
                        "date", new DateParameter
                        {
                            Name="date",
                            IsForDatabase=true,
                            PeriodType=DatePeriodTypeOLD.UserDefinedPeriod,
                            DbParameterNames=new string[]{"from","to"}}}
                },
                TemplateFilePath = "pos_events_file_path",
                StoredProc = "sp_getPosEventList"
            };
        }
        /// <summary>
        /// Same shape as the POS template but selects cashiers, sending the tree selection as
        /// CashierListNum to sp_getCashierEventList.
        /// </summary>
        public ReportTemplate CreateEventsByCashierTemplate()
        {
            return new CashierTemplate("events_by_cashier")
            {
                ParameterDictionary = new System.Collections.Generic.Dictionary<string, ReportParameter>
                {
                    {"CashierList", new TreeParameter
                        {
                            Name="CashierList",
                            IsForDatabase=true,
                            DbParameterNames=new string[]{"CashierListNum"}}},
                    {"StatusFilter", new InputParameter
                        {
                            Name="StatusFilter",
                            IsForDatabase=true,
                            DbParameterNames=new string[]{"StatusFilter"}}},
                    {"FunctionFilter", new InputParameter
                        {
                            Name="FunctionFilter",
                            IsForDatabase=true,
                            DbParameterNames=new string[]{"FunctionFilter"}}},
                    { 
                        "date", new DateParameter
                        {
                            Name="date",
                            IsForDatabase=true,
                            PeriodType=DatePeriodTypeOLD.UserDefinedPeriod,
                            DbParameterNames=new string[]{"from","to"}}}
                },
                TemplateFilePath = "pos_events_file_path",
                StoredProc = "sp_getCashierEventList"
            };
        }
        /// <summary>
        /// Selects functions rather than cashiers or terminals and has no FunctionFilter; its
        /// EventsTemplate turns the sp_getFunctionEventList result into one row per cashier with a
        /// column per function.
        /// </summary>
        public ReportTemplate CreateCashierByEventsTemplate()
        {
            return new EventsTemplate("cashier_by_events")
            {
                ParameterDictionary = new System.Collections.Generic.Dictionary<string, ReportParameter>
                {
                    {"FunctionList", new TreeParameter
                        {
                            Name="FunctionList",
                            IsForDatabase=true,
                            DbParameterNames=new string[]{"FunctionListNum"}}},
                    {"StatusFilter", new InputParameter
                        {
                            Name="StatusFilter",
                            IsForDatabase=true,
                            DbParameterNames=new string[]{"StatusFilter"}}},
                    { 
                        "date", new DateParameter
                        {
                            Name="date",
                            IsForDatabase=true,
                            PeriodType=DatePeriodTypeOLD.UserDefinedPeriod,
                            DbParameterNames=new string[]{"from","to"}}}
                },
                TemplateFilePath = "pos_events_file_path",
                StoredProc = "sp_getFunctionEventList"
            };
        }
        /// <summary>
        /// Selects operators, sent as OperatorListNum, with the same status, function and date
        /// inputs as the POS and cashier templates.
        /// </summary>
        public ReportTemplate CreateEventsByPosOperatorTemplate()
        {
            return new OperatorPosTemplate("events_by_operator")
            {
                ParameterDictionary = new System.Collections.Generic.Dictionary<string, ReportParameter>
                {
                    {"OperatorList", new TreeParameter
                        {
                            Name="OperatorList",
                            IsForDatabase=true,
                            DbParameterNames=new string[]{"OperatorListNum"}}},
                    {"StatusFilter", new InputParameter
                        {
                            Name="StatusFilter",
                            IsForDatabase=true,
                            DbParameterNames=new string[]{"StatusFilter"}}},
                    {"FunctionFilter", new InputParameter
                        {
                            Name="FunctionFilter",
                            IsForDatabase=true,
                            DbParameterNames=new string[]{"FunctionFilter"}}},
                    { 
                        "date", new DateParameter
                        {
                            Name="date",
                            IsForDatabase=true,
                            PeriodType=DatePeriodTypeOLD.UserDefinedPeriod,
                            DbParameterNames=new string[]{"from","to"}}}
                },
                TemplateFilePath = "pos_events_file_path",
                StoredProc = "sp_getPosOperatorEventList"
            };
        }
    }
}
