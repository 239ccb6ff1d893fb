/*
 * Traffic statistics report that splits data by vehicle class, with the user choosing which
 * vehicle types to include. The selection lives in VehicleTypes, starts with every known type and
 * is serialized after the base state. It drives both the tree items offered in the view and the
 * category list of each storage request. InitializeAdditionalViewData fills the view with source,
 * type tree, visible data, lane and period choices. newRequest turns the current settings into a
 * request, and categoryNames maps class numbers back to localized names.
 */
#region Using
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using DRAREREX.Intellect.TrafficDetectorDataSource;
using DRAREREX.Intellect.TrafficDetectorDataSource.Contract;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Utility;
#endregion

namespace DRAREREX.Reporting.AutoPlugin.Models
{
    [Serializable]
    [ReportMetadata(Name = REPORT_NAME, DisplayName = "TrafficStatsReportByClass",
        ResourceType = typeof(Resources))]
    public class TrafficStatsReportByClass : TrafficStatsReportBase
    {
        public const string REPORT_NAME = "Auto/TrafficStatsReportByClass";

        private const string VEHICLETYPES_PROPERTY_NAME = "VehicleTypes";
        private const string VEHICLETYPES_VIEWDATA_KEY = "VehicleTypesValues";
        private IEnumerable<string> _selectedVehicleTypesNames;

        [TreeView(VEHICLETYPES_VIEWDATA_KEY)]
        [LocalizedDisplayName("VehicleTypes", ResourceType = typeof(Resources))]
        public IEnumerable<string> VehicleTypes
        {
            get { return _selectedVehicleTypesNames; }
            // The setter calls InvalidateAdditionalViewData because the tree items' Selected flags
            // depend on the selection; the deserialization constructor also goes through this
            // setter.
            set
            {
                _selectedVehicleTypesNames = value;
                InvalidateAdditionalViewData();
            }
        }

        /// <summary>
        /// Builds one tree item per name from VehicleType.GetNames, marked Selected only when the
        /// selection holds that exact name; a null selection leaves all items unselected.
        /// </summary>
        private IEnumerable<SelectTreeItem> getVehicleTypesValues()
        {
            List<SelectTreeItem> res = (from i in VehicleType.GetNames()
                                        select new SelectTreeItem()
                                        {
                                            Text = i.LocalizedName,
                                            Value = i.Name,
                                            Name = VEHICLETYPES_PROPERTY_NAME,
                                            Selected = _selectedVehicleTypesNames != null &&
                                            _selectedVehicleTypesNames.Any(x => x == i.Name)
                                        }).ToList();
            return res;
        }

        internal TrafficStatsReportByClass(IStorage storage)
            : base(storage)
        {
            // ToArray stores a fixed snapshot of all type names rather than a lazy query.
            VehicleTypes = VehicleType.GetNames().Select(p => p.Name).ToArray();
        }

        protected TrafficStatsReportByClass(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            VehicleTypes = (IEnumerable<string>)info.GetValue(ReflectionUtility.GetMemberName(() => VehicleTypes),
                typeof(IEnumerable<string>));
        }

        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            base.GetObjectData(si, context);
            si.AddValue(ReflectionUtility.GetMemberName(() => VehicleTypes), VehicleTypes);
        }

        protected override void InitializeAdditionalViewData(Plugin.Templating.AdditionalViewData data)
        {
            base.InitializeAdditionalViewData(data);
            // The source list preselects the current SourceDescriptor.
            data.Add(SOURCEDESCRIPTOR_POSSIBLEVALUES_VIEWDATA_KEY, new System.Web.Mvc.SelectList(getSourceDescriptorValues(), "Id", "Name", SourceDescriptor));
            data.Add(VEHICLETYPES_VIEWDATA_KEY, getVehicleTypesValues());
            data.Add("VisibleDataValues", getVisibleDataValues());
            data.Add(LINES_POSSIBLEVALUES_VIEWDATA_KEY, getLanesValues());
            // Flags combine to offer day, week, month, quarter, year and user-defined periods.
            data.Add("AvailablePeriodTypes", DatePeriodType.Day | DatePeriodType.Week |
            DatePeriodType.Month | DatePeriodType.Quarter | DatePeriodType.Year | DatePeriodType.UserDefinedPeriod);
        }

        /// <summary>
        /// Categories and Lanes are lazy Select queries. A null VehicleTypes or Lanes throws
        /// ArgumentNullException here, but a non-numeric lane string only throws FormatException
        /// from int.Parse once Lanes is enumerated.
        /// </summary>
        protected override Request newRequest(DateTime generateDate)
        {
            return new Request
            {
                CategorizationCriterion = CategorizationCriterion.ByVehicleType,
                Categories = VehicleTypes.Select(x => (int)VehicleType.ToClass(x)),
                From = Period.GetFrom(generateDate),
                To = Period.GetTo(generateDate),
                DetectorId = SourceDescriptor,
                Lanes = Lanes.Select(x => int.Parse(x)),
            };
        }

        /// <summary>
        /// Keys are class numbers from VehicleType.ToClass; ToDictionary throws ArgumentException
        /// if two names map to the same class.
        /// </summary>
        protected override Dictionary<int, string> categoryNames()
        {
            return VehicleType.GetNames().ToDictionary(x => (int)VehicleType.ToClass(x.Name), p => p.LocalizedName);
        }
    }
}
