/*
 * Defines a detail POS report whose parameters are chosen functions, cashiers, terminals, a status
 * filter and check numbers. Default construction preselects every terminal. Deserialization
 * restores the saved lists and drops function numbers and terminal ids that storage no longer has.
 * InitializeAdditionalViewData builds the select lists that parameter editors find by view-data
 * key. GetReportData turns the chosen parameters and the period into a DetailViewModel with
 * comma-joined lists, a JSON map from status id to localized name, and the export URL.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.Pos.Contracts;
using DRAREREX.Localization;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Code;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.Pos.Models;
using MoreLinq;
using Newtonsoft.Json;
using DRAREREX.Utility;
using System.Runtime.Serialization;
using DRAREREX.Reporting.Pos.ViewModels;
using System.Web.Mvc;
using Newtonsoft.Json.Linq;
using DRAREREX.Logging;
using System.Web.Script.Serialization;
using DRAREREX.Reporting.Utility;

namespace DRAREREX.Reporting.Pos.Reports
{
    [Serializable]
    [ReportMetadata(Name = REPORT_NAME, NoSheduler = true)]
    public class DetailReport : BasePosReport
    {
        public const string REPORT_NAME = @"Pos/pos-detail-report";
        private const DatePeriodType AVAILABLE_PERIOD_TYPES = DatePeriodType.Day | DatePeriodType.Week | DatePeriodType.Month | DatePeriodType.UserDefinedPeriodWithTime;
        private const string FUNCTIONS_PROPERTY_NAME = "FunctionList";
        protected const string STATUSFILTER_VIEWDATA_KEY = "StatusFilters";
        private const string FUNCTIONFILTER_VIEWDATA_KEY = "FunctionFilters";
        private const string CASHIERS_PROPERTY_NAME = "CashierList";
        private const string POS_DICTIONARY_VIEWDATA_KEY = "PosDictionary";
        private const string POS_TERMINALS_PROPERTY_NAME = "PosTerminals";
        /// <summary>
        /// Terminals loaded from storage in both constructors; they feed the terminal tree and
        /// filter restored ids, and are not serialized.
        /// </summary>
        private IEnumerable<IPosTerminal> _posDictionary;

        [TreeView(FUNCTIONS_PROPERTY_NAME, StaticSearch = true, IsRequired = true)]
        [LocalizedDisplayName("Pos", "FunctionFilter")]
        public IEnumerable<string> Functions { get; set; }

        [TreeView(CASHIERS_PROPERTY_NAME, StaticSearch = true, IsRequired = true)]
        [LocalizedDisplayName("Pos", "CashierList")]
        public IEnumerable<string> Cashiers { get; set; }

        /// <summary>
        /// MethodGetDataForSheduler names getPosTerminals as a string, so renaming that method
        /// means changing this attribute too.
        /// </summary>
        [LocalizedDisplayName("Pos", "PosList")]
        [TreeView(POS_DICTIONARY_VIEWDATA_KEY, HowReturnData = HowReturnDataEnum.OnlyId, StaticSearch = true, IsRequired = true,
                MethodGetDataForSheduler = "getPosTerminals")]
        public IEnumerable<string> PosTerminals { get; set; }

        [DropDownListView(ViewDataKey = STATUSFILTER_VIEWDATA_KEY)]
        [LocalizedDisplayName("Pos", "StatusFilter")]
        public string StatusFilter { get; set; }

        [LocalizedDisplayName("FindCheckNumber")]
        [PropertyEditor(ViewDataKey = "FindCheck", TemplateName = "StringParameter", TextDescription = "DescriptionTextField")]        
        public string FindCheckNumber { get; set; }

        protected DetailReport(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Functions are matched against storage as strings: saved {"1","7"} with storage
            // functions 1 and 2 restores {"1"}, and Intersect also drops duplicates.
            var funcs = posStorage.GetFunctions().ToList();
            _posDictionary = posStorage.GetPosTerminals(null);
            Functions = (IEnumerable<string>)info.GetValue(ReflectionUtility.GetMemberName(() => Functions), typeof(IEnumerable<string>));
            if (Functions != null)
                Functions = Functions.Intersect(funcs.Select(a => a.FunctionNumber.ToString())).ToArray();
            PosTerminals = (IEnumerable<string>)info.GetValue(ReflectionUtility.GetMemberName(() => PosTerminals), typeof(IEnumerable<string>));
            // Terminal ids are filtered only when both the saved list and the dictionary are
            // non-null; Cashiers and StatusFilter below are restored without any check against
            // storage.
            if (PosTerminals != null && _posDictionary != null)
                PosTerminals = PosTerminals.Intersect(_posDictionary.Select(p => p.Id)).ToArray();
            Cashiers = (IEnumerable<string>)info.GetValue(ReflectionUtility.GetMemberName(() => Cashiers), typeof(IEnumerable<string>));
            StatusFilter = (string)info.GetValue(ReflectionUtility.GetMemberName(() => StatusFilter), typeof(string));
        }

        /// <summary>
        /// FindCheckNumber is not written here, and the deserialization constructor does not read
        /// it, so it is null after a round trip.
        /// </summary>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo si, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(si, context);            
            si.AddValue(ReflectionUtility.GetMemberName(() => Functions), Functions);
            si.AddValue(ReflectionUtility.GetMemberName(() => Cashiers), Cashiers);            
            si.AddValue(ReflectionUtility.GetMemberName(() => StatusFilter), StatusFilter);
            si.AddValue(ReflectionUtility.GetMemberName(() => PosTerminals), PosTerminals);            
        }

        /// <summary>
        /// Preselects every known terminal id; Functions, Cashiers and StatusFilter stay null until
        /// set.
        /// </summary>
        internal DetailReport()
        {
            _posDictionary = posStorage.GetPosTerminals(null);
            
            if(_posDictionary != null)
                PosTerminals = _posDictionary.Select(pos => pos.Id).ToArray();
            
        }
        
        /// <summary>
        /// Builds the same terminal tree that the view-data entry uses, with the same property name
        /// and "StoreList" key.
        /// </summary>
        public SelectPosTree getPosTerminals()
        {
            return new SelectPosTree(POS_TERMINALS_PROPERTY_NAME, "StoreList", _posDictionary, PosTerminals);
        }

        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            base.InitializeAdditionalViewData(data);
            data.Add("AvailablePeriodTypes", AVAILABLE_PERIOD_TYPES);
            data.Add(FUNCTIONS_PROPERTY_NAME, new SelectFunctionList(FUNCTIONS_PROPERTY_NAME, posStorage.GetFunctions(), Functions));
            // Only cashiers whose Fired value is null are offered.
            data.Add(CASHIERS_PROPERTY_NAME, new SelectCashierList(CASHIERS_PROPERTY_NAME, posStorage.GetCashiers().Where(a => a.Fired == null), Cashiers));
            data.Add(POS_DICTIONARY_VIEWDATA_KEY, new SelectPosTree(POS_TERMINALS_PROPERTY_NAME, "StoreList", _posDictionary, PosTerminals));
            data.Add(STATUSFILTER_VIEWDATA_KEY, getStatusFilters());
            data.Add("FindCheck", FindCheckNumber);
        }

        /// <summary>
        /// The "All" item has value "-1" and is selected when StatusFilter is null or empty; a
        /// storage filter is selected when its ID string equals StatusFilter exactly.
        /// </summary>
        private IEnumerable<SelectListItem> getStatusFilters()
        {
            return new[]{
                new SelectListItem{Value = "-1", Text = Resources.AllListItems, Selected = string.IsNullOrEmpty(StatusFilter)}
            }.Union(posStorage.GetEventStatusFilterList().Select(f => new SelectListItem
            {
                Text = f.GetLocalizedName(),
                Value = f.StatusFilterID.ToString(),
                Selected = string.Equals(f.StatusFilterID.ToString(), StatusFilter)
            })).ToArray();
        }

        internal DetailViewModel GetReportData(DateTime generateDate,UrlHelper url)
        {
            var json = new JavaScriptSerializer();
            // A value of "-1" selects every status; any other value goes to the Guid constructor,
            // which throws on null or non-GUID text, so StatusFilter must hold "-1" or a GUID
            // here.
            var statuses = StatusFilter == "-1" ? posStorage.GetEventStatusList() : posStorage.GetEventStatusList(new Guid(StatusFilter));
            // Functions, Cashiers and PosTerminals must be non-null, since ToList and string.Join
            // throw on null.
            return new DetailViewModel(Functions.ToList(), Cashiers.ToList(), PosTerminals.ToList())
            {
                CashiersString = string.Join(",", Cashiers),
                PosTerminalsString = string.Join(",", PosTerminals),
                FunctionsString = string.Join(",", Functions),
                CheckIds = FindCheckNumber,
                StatusFilter = StatusFilter,
                Statuses = json.Serialize(statuses.ToDictionary(d => d.StatusID.ToString(), d => d.GetLocalizedName())),
                DateFrom = Period.GetFrom(generateDate),
                DateTo = Period.GetTo(generateDate),
                UrlExport = url.Action("ReportByDetailExport", "Home")
            };
        }
    }
}
