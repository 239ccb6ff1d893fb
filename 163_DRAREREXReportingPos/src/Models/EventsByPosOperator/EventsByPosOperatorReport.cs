/*
 * Builds a consolidated POS report of events grouped by POS operator, filtered to selected
 * operator ids held as strings. A new report selects every operator from GetPosOperators. A
 * deserialized report restores its saved ids and keeps only those matching a current operator. The
 * selection feeds the operator tree view data, the XLS header row and
 * GetEventsByPosOperatorReportData.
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

namespace DRAREREX.Reporting.Pos.Models.EventsByPosOperator
{
    [Serializable]
    [ReportMetadata(Name = REPORT_NAME, DisplayName = "events_by_operator", ResourceType = typeof(Resources))]
    public class EventsByPosOperatorReport : PosConsolidatedReport
    {
        public const string REPORT_NAME = "Pos/events-by-operator";
        private const string OPERATORS_DICTIONARY_VIEWDATA_KEY = "PosOperatorsDictionary";
        private const string OPERATORS_PROPERTY_NAME = "PosOperators";
        
        protected EventsByPosOperatorReport(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {            
            // The operator dictionary is not serialized. It is reloaded before the saved ids are
            // filtered.
            _operatorsDictionary = gi.GetPosOperators();
            
            var operators = (IEnumerable<string>) info.GetValue(ReflectionUtility.GetMemberName(()=>PosOperators),
                typeof(IEnumerable<string>));

            // Numeric PosOperatorID values are compared as strings, so operator 42 matches only
            // the text "42". A null saved selection stays null, and other ids are intersected,
            // which drops unknown ids and duplicates.
            PosOperators = operators == null ? null : operators.Intersect(_operatorsDictionary.Select(op=>op.PosOperatorID.ToString())).ToArray();
        }
        
        internal EventsByPosOperatorReport(IPosStorage storage)
            : base(storage)
        {
            _operatorsDictionary = storage.GetPosOperators();

            if (_operatorsDictionary != null)
            {
                // A fresh report selects every operator. Each id is converted with ToString to
                // match the string-typed selection.
                PosOperators = _operatorsDictionary.Select(op => op.PosOperatorID.ToString()).ToArray();                            
            }
        }
        
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            base.GetObjectData(si, context);
            // The selection is saved as string ids under the property name that the
            // deserialization constructor reads.
            si.AddValue(ReflectionUtility.GetMemberName(()=>PosOperators), PosOperators);
        }

        [Plugin.Templating.TreeView(OPERATORS_DICTIONARY_VIEWDATA_KEY)]
        [LocalizedDisplayName("PosOperatorList", ResourceType = typeof(Resources))]
        public IEnumerable<string> PosOperators
        {
            get
            {
                return _selectedOperatorIds;
            }
            set
            {
                _selectedOperatorIds = value;
                // Invalidating the view data makes InitializeAdditionalViewData rebuild the
                // operator list with this selection.
                InvalidateAdditionalViewData();                
            }
        }

        private IEnumerable<IPosOperator> _operatorsDictionary;
        private IEnumerable<string> _selectedOperatorIds;

        protected override List<Tuple<string, string>> getXLSHeaderFields()
        {
            var header = base.getXLSHeaderFields();
            if (PosOperators != null && PosOperators.Any())
            {
                // Each operator id is stringified again to test membership. Names follow
                // dictionary order, for example selection {"42"} with operator 42 named "Desk"
                // gives "Desk". A null or empty selection adds no row.
                header.Add(new Tuple<string, string>(Resources.PosOperatorList, String.Join(", ",
                    _operatorsDictionary.Where(o => PosOperators.Contains(o.PosOperatorID.ToString())).Select(o => o.Name))));
            }

            return header;
        }

        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            base.InitializeAdditionalViewData(data);

            // The list control receives the property name, the whole operator dictionary and the
            // current selection.
            data.Add(OPERATORS_DICTIONARY_VIEWDATA_KEY, new SelectPosOperatorList(OPERATORS_PROPERTY_NAME, _operatorsDictionary, PosOperators));
        }
        
        internal override DataSet GetReportData(DateTime generateDate)
        {
            // The query bounds are computed from Period at generateDate. The string operator ids
            // and both filter GUIDs are passed along.
            return gi.GetEventsByPosOperatorReportData(Period.GetFrom(generateDate), Period.GetTo(generateDate), PosOperators, GetStatusFilterGuid(), GetFunctionFilterGuid());
        }

        internal override IEnumerable<string> GetTreeValues()
        {
           // The tree values are the same string ids that the report query uses.
           return PosOperators;
        }
    }
}
