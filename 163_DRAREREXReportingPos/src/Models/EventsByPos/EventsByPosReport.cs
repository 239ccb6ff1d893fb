/*
 * Builds a consolidated POS report of events grouped by POS terminal, filtered to a set of
 * selected terminal ids. A new report selects every terminal returned by GetPosTerminals(null). A
 * deserialized report restores the saved selection and trims it against the terminals available
 * now. The selection drives the terminal tree view data, the XLS header row listing terminal names
 * and the arguments of GetEventsByPosReportData.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Permissions;
using DRAREREX.Intellect.Pos.Contracts;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.Utility;
using DRAREREX.Utility;

namespace DRAREREX.Reporting.Pos.Models.EventsByPos
{
    [Serializable]
    [ReportMetadata(Name = REPORT_NAME, DisplayName = "events_by_pos", ResourceType = typeof(Resources))]
    public class EventsByPosReport : PosConsolidatedReport
    {
        public const string REPORT_NAME = "Pos/events-by-pos";
        private const string POS_DICTIONARY_VIEWDATA_KEY = "PosDictionary";
        private const string POS_TERMINALS_PROPERTY_NAME = "PosTerminals";

        internal EventsByPosReport(IPosStorage storage)
            : base(storage)
        {
            _posDictionary = storage.GetPosTerminals(null);
            if (_posDictionary != null)
            {
                // A fresh report starts with every terminal selected. If the dictionary is null,
                // the selection stays null.
                PosTerminals = _posDictionary.Select(pos => pos.Id).ToArray();
            }
        }
        
        protected EventsByPosReport(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The terminal dictionary is not serialized. It is fetched again here with a null
            // argument, as in the storage constructor, so that the saved ids can be checked
            // against it.
            _posDictionary = gi.GetPosTerminals(null);

            var posTerminals = (IEnumerable<string>) info.GetValue(ReflectionUtility.GetMemberName(()=>PosTerminals),
                typeof(IEnumerable<string>));

            // A null saved selection stays null. Otherwise unknown ids are dropped and duplicates
            // collapse: saved {"T1","T9"} against current {"T1","T2"} yields {"T1"}.
            PosTerminals = posTerminals == null ? null : posTerminals.Intersect(_posDictionary.Select(p=>p.Id)).ToArray();            
        }
        
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            base.GetObjectData(si, context);
            // The key comes from the property name and must match the one the deserialization
            // constructor reads.
            si.AddValue(ReflectionUtility.GetMemberName(()=>PosTerminals), PosTerminals);
        }

        [LocalizedDisplayName("PosList", ResourceType = typeof(Resources))]
        [Plugin.Templating.TreeView(POS_DICTIONARY_VIEWDATA_KEY)]
        public IEnumerable<string> PosTerminals
        {
            get
            {
                return _selectedPosIds;
            }
            set
            {
                _selectedPosIds = value;
                // Invalidating the view data forces the terminal tree to be rebuilt with the new
                // selection.
                InvalidateAdditionalViewData();                
            }
        }

        private IEnumerable<IPosTerminal> _posDictionary;
        private IEnumerable<string> _selectedPosIds;
      
        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            base.InitializeAdditionalViewData(data);

            // The tree is built from the full dictionary plus the current selection. "StoreList"
            // is passed as the tree's second name argument.
            data.Add(POS_DICTIONARY_VIEWDATA_KEY, new SelectPosTree(POS_TERMINALS_PROPERTY_NAME, "StoreList", _posDictionary, PosTerminals));            
        }

        protected override List<Tuple<string, string>> getXLSHeaderFields()
        {
            var header = base.getXLSHeaderFields();
            if (PosTerminals != null && PosTerminals.Any())
            {
                // Unlike the other event reports, terminal names here are sorted alphabetically,
                // so "Till B", "Till A" is printed as "Till A, Till B". A null or empty selection
                // adds no row.
                header.Add(new Tuple<string, string>(Resources.PosList,
                                                     String.Join(", ",
                                                                 _posDictionary.Where(p => PosTerminals.Contains(p.Id)).Select(p => p.Name)
                                                                 .OrderBy(s => s))));
            }

            return header;
        }
        
        internal override DataSet GetReportData(DateTime generateDate)
        {
            // The date range comes from Period relative to generateDate, and the selected terminal
            // ids go to the query unchanged.
            return gi.GetEventsByPosReportData(Period.GetFrom(generateDate), Period.GetTo(generateDate), PosTerminals, 
                GetStatusFilterGuid(), GetFunctionFilterGuid());
        }

        internal override IEnumerable<string> GetTreeValues()
        {
            return PosTerminals;
        }
    }
}
