/*
 * Traffic statistics report that splits data by vehicle size group, with the user choosing which
 * groups to include. VehicleGroupTypes holds the chosen group names and defaults to all of them.
 * It is serialized after the base state and feeds both the selectable tree in the view and the
 * categories of each storage request. InitializeAdditionalViewData lists source, group, visible
 * data, lane and period choices. newRequest converts group names to size numbers with
 * VehicleGroupType.ToSize, and categoryNames maps those numbers back to localized labels.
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
    [ReportMetadata(Name = REPORT_NAME, DisplayName = "TrafficStatsReportByGroup",
        ResourceType = typeof(Resources))]
    public class TrafficStatsReportBySize : TrafficStatsReportBase
    {
        public const string REPORT_NAME = "Auto/TrafficStatsReportByGroup";

        private const string VEHICLEGROUPTYPES_PROPERTY_NAME = "VehicleGroupTypes";
        private const string VEHICLEGROUPTYPES_VIEWDATA_KEY = "VehicleGroupTypesValues";
        private IEnumerable<string> _selectedVehicleGroupTypesNames;

        /// <summary>
        /// Order 40 sets where this field is placed among the report's parameters.
        /// </summary>
        [Display(Name = "VehicleGroupTypes", Order = 40, ResourceType = typeof(Resources))]
        [TreeView(VEHICLEGROUPTYPES_VIEWDATA_KEY)]
        public IEnumerable<string> VehicleGroupTypes
        {
            get { return _selectedVehicleGroupTypesNames; }
            // Assigning calls InvalidateAdditionalViewData because the group tree's Selected flags
            // are computed from this value; deserialization sets it through here too.
            set
            {
                _selectedVehicleGroupTypesNames = value;
                InvalidateAdditionalViewData();
            }
        }

        /// <summary>
        /// Builds one item per group name, Selected only on an exact name match in the current
        /// selection; a null selection yields all items unselected.
        /// </summary>
        private IEnumerable<SelectTreeItem> getVehicleGroupTypesValues()
        {
            List<SelectTreeItem> res = (from i in VehicleGroupType.GetNames()
                                        select new SelectTreeItem()
                                        {
                                            Text = i.LocalizedName,
                                            Value = i.Name,
                                            Name = VEHICLEGROUPTYPES_PROPERTY_NAME,
                                            Selected = _selectedVehicleGroupTypesNames != null &&
                                            _selectedVehicleGroupTypesNames.Any(x => x == i.Name)
                                        }).ToList();
            return res;
        }

        internal TrafficStatsReportBySize(IStorage storage)
            : base(storage)
        {
            // Starts with every group selected; ToArray keeps a fixed copy of the names.
            VehicleGroupTypes = VehicleGroupType.GetNames().Select(p => p.Name).ToArray();
        }

        protected TrafficStatsReportBySize(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            VehicleGroupTypes = (IEnumerable<string>)info.GetValue(ReflectionUtility.GetMemberName(() => VehicleGroupTypes),
                typeof(IEnumerable<string>));
        }

        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            base.GetObjectData(si, context);
            si.AddValue(ReflectionUtility.GetMemberName(() => VehicleGroupTypes), VehicleGroupTypes);
        }

        protected override void InitializeAdditionalViewData(Plugin.Templating.AdditionalViewData data)
        {
            base.InitializeAdditionalViewData(data);
            // The source drop-down preselects the current SourceDescriptor.
            data.Add(SOURCEDESCRIPTOR_POSSIBLEVALUES_VIEWDATA_KEY, new System.Web.Mvc.SelectList(getSourceDescriptorValues(), "Id", "Name", SourceDescriptor));
            data.Add(VEHICLEGROUPTYPES_VIEWDATA_KEY, getVehicleGroupTypesValues());
            data.Add("VisibleDataValues", getVisibleDataValues());
            data.Add(LINES_POSSIBLEVALUES_VIEWDATA_KEY, getLanesValues());
            // Flags combine to allow day, week, month, quarter, year and user-defined periods.
            data.Add("AvailablePeriodTypes", DatePeriodType.Day | DatePeriodType.Week |
            DatePeriodType.Month | DatePeriodType.Quarter | DatePeriodType.Year | DatePeriodType.UserDefinedPeriod);
        }

        /// <summary>
        /// Period converts the generation date into From and To. Categories and Lanes stay lazy
        /// queries: a null VehicleGroupTypes or Lanes throws immediately, while a bad lane string
        /// fails in int.Parse only when Lanes is enumerated.
        /// </summary>
        protected override Request newRequest(DateTime generateDate)
        {
            return new Request
            {
                CategorizationCriterion = CategorizationCriterion.ByVehicleGroup,
                Categories = VehicleGroupTypes.Select(x => (int)VehicleGroupType.ToSize(x)),
                From = Period.GetFrom(generateDate),
                To = Period.GetTo(generateDate),
                DetectorId = SourceDescriptor,
                Lanes = Lanes.Select(x => int.Parse(x)),
            };
        }

        /// <summary>
        /// Keys are size numbers from VehicleGroupType.ToSize; two names sharing a size make
        /// ToDictionary throw ArgumentException.
        /// </summary>
        protected override Dictionary<int, string> categoryNames()
        {
            return VehicleGroupType.GetNames().ToDictionary(x => (int)VehicleGroupType.ToSize(x.Name), p => p.LocalizedName);
        }
    }
}
