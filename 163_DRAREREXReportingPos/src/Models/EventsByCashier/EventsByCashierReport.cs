/*
 * Builds a consolidated POS report of events grouped by cashier and filtered to a set of selected
 * cashier ids. A new report selects every cashier with no Fired value. A deserialized report
 * restores its saved selection and trims it against that same active-cashier list. The selection
 * then feeds the tree view data, the XLS header row and the data query.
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

namespace DRAREREX.Reporting.Pos.Models.EventsByCashier
{
    [Serializable]
    [ReportMetadata(Name = REPORT_NAME, DisplayName = "events_by_cashier", ResourceType = typeof(Resources))]
    public class EventsByCashierReport : PosConsolidatedReport
    {
        public const string REPORT_NAME = "Pos/events-by-cashier";
        private const string CASHIERS_DICTIONARY_VIEWDATA_KEY = "CashiersDictionary";
        private const string CASHIERS_PROPERTY_NAME = "Cashiers";
        
        protected EventsByCashierReport(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The cashier dictionary is not serialized. It is rebuilt here, keeping only cashiers
            // whose Fired is null, before the saved selection is checked against it.
            _cashiersDictionary = gi.GetCashiers().Where(c => !c.Fired.HasValue).ToList();

            var cashiers = (IEnumerable<string>)info.GetValue(ReflectionUtility.GetMemberName(() => Cashiers),
                typeof(IEnumerable<string>));

            // Intersect drops saved ids that are no longer active and collapses duplicates,
            // keeping saved order: saved {"3","5","3"} against active {"5","8"} yields {"5"}.
            Cashiers = cashiers.Intersect(_cashiersDictionary.Select(cashier => cashier.Id)).ToArray();
        }
        
        internal EventsByCashierReport(IPosStorage storage)
            : base(storage)
        {
            _cashiersDictionary = storage.GetCashiers().Where(c => !c.Fired.HasValue).ToList();

            if (_cashiersDictionary != null)
            {
                // A fresh report starts with every active cashier selected.
                Cashiers = _cashiersDictionary.Select(cashier => cashier.Id).ToArray();
            }
        }
        
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            base.GetObjectData(si, context);
            // Only the selection is stored, under the property name that the deserialization
            // constructor reads back.
            si.AddValue(ReflectionUtility.GetMemberName(() => Cashiers), Cashiers);
        }

        [LocalizedDisplayName("CashierList", ResourceType = typeof(Resources))]
        [Plugin.Templating.TreeView(CASHIERS_DICTIONARY_VIEWDATA_KEY)]
        public IEnumerable<string> Cashiers
        {
            get
            {
                return _selectedCasherIds;
            }
            set
            {
                _selectedCasherIds = value;
                // Clearing the cached view data makes InitializeAdditionalViewData run again, so
                // the cashier tree shows the new selection.
                InvalidateAdditionalViewData();                
            }
        }

        private IEnumerable<ICashier> _cashiersDictionary;
        private IEnumerable<string> _selectedCasherIds;

        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            base.InitializeAdditionalViewData(data);

            data.Add(CASHIERS_DICTIONARY_VIEWDATA_KEY, new SelectCashierList(CASHIERS_PROPERTY_NAME,
                                                                           _cashiersDictionary, Cashiers));
        }

        protected override List<Tuple<string, string>> getXLSHeaderFields()
        {
            var header = base.getXLSHeaderFields();
            if (Cashiers != null && Cashiers.Any())
            {

                // Names are taken in dictionary order, and selected ids not in the dictionary add
                // nothing: ids {"5","8"} named "North" and "South" give "North, South". A null or
                // empty selection adds no row.
                header.Add(new Tuple<string, string>(Resources.CashierList, String.Join(", ",
                    _cashiersDictionary.Where(d => Cashiers.Contains(d.Id)).Select(c => c.Name))));
            }

            return header;
        }

        internal override DataSet GetReportData(DateTime generateDate)
        {
            // The period bounds are resolved against generateDate. The selected ids and the status
            // and function filter GUIDs are passed with them.
            return gi.GetEventsByCashierReportData(Period.GetFrom(generateDate), Period.GetTo(generateDate), Cashiers, GetStatusFilterGuid(), GetFunctionFilterGuid());
        }

        internal override IEnumerable<string> GetTreeValues()
        {
            return Cashiers;
        }
    }
}
