/*
 * Adds a department-and-person tree selection to work-time reports and turns that selection into
 * flat lists of ids for subclasses. The Persons property holds the tree choices: an entry
 * containing a colon names a department by the text after its first colon, and any other entry is
 * a person id. The tree loads nodes on demand through GetChildDepartment, which is registered in
 * the view data, while GetTree rebuilds the whole selected tree for scheduled runs. All of these
 * read the shared storage, and the isOnlyDepartmentsTree flag switches which tree and which lookup
 * arguments are used.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Newtonsoft.Json;
using PerpetuumSoft.Reporting.Components;
using DRAREREX.Intellect.WorkTimeManagement.Contracts;
using DRAREREX.Localization;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.DataTypes.Extensions;
using DRAREREX.Utility;

using DRAREREX.Reporting.Plugin.Code;
using DRAREREX.Reporting.WorkTime.Code;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Helpers;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.Utility;
using DRAREREX.Reporting.Plugin;
using DepartmentsTreeBuilder = DRAREREX.Reporting.Plugin.DepartmentsTreeBuilder;
namespace DRAREREX.Reporting.WorkTime.Models.Reports
{
    [Serializable]
    public abstract class DepartmentWorkTimeReport : WorkTimeReport
    {
        /// <summary>
        /// Key under which the tree selector appears both in the TreeView attribute on Persons and
        /// in the additional view data, so both uses must name the same key.
        /// </summary>
        protected const string DEPARTMENTS_VIEWDATA_KEY = "DepartmentList";
        /// <summary>
        /// Defaults to false; when a subclass sets it, GetTree builds a departments-only tree from
        /// GetListSelectedDepartment, and GetChildDepartment passes false as its third lookup
        /// argument.
        /// </summary>
        protected bool isOnlyDepartmentsTree = false;
        
        protected DepartmentWorkTimeReport(IWorkTimeStorage storage) : base(storage)
        {            
        }
              
        /// <summary>
        /// Restores Persons under the same member-name key that GetObjectData writes; a stream
        /// without that key makes GetValue throw.
        /// </summary>
        protected DepartmentWorkTimeReport(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            Persons = (IEnumerable<string>)info.GetValue(ReflectionUtility.GetMemberName(() => Persons), typeof(IEnumerable<string>));
        }

        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo si, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(si, context);
            si.AddValue(ReflectionUtility.GetMemberName(() => Persons), Persons);
        }
                
        /// <summary>
        /// The attribute refers to GetChildDepartment and GetTree by string, so renaming either
        /// method breaks the link without a compile error.
        /// </summary>
        [TreeView(DEPARTMENTS_VIEWDATA_KEY, IsRequired = true, LoadOnDemand = true, LoadOnDemandMethod = "GetChildDepartment", HowReturnData = HowReturnDataEnum.OnlyId, MethodGetDataForSheduler = "GetTree")]
        [LocalizedDisplayName("departments_persons_id", ResourceType = typeof(Resources))]
        public IEnumerable<string> Persons
        {
            get;
            set;
        }

        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            base.InitializeAdditionalViewData(data);
            // Registered with no data: the tree's nodes come from the GetChildDepartment delegate
            // added below.
            data.Add(DEPARTMENTS_VIEWDATA_KEY, null);
            data.Add(AVAILABLEPERIODTYPES_VIEWDATA_KEY, getAvailablePeriodTypes());
            // Added under the same name that LoadOnDemandMethod gives in the attribute on Persons.
            data.Add("GetChildDepartment", new Func<string, IEnumerable<SelectTreeItem2>>(GetChildDepartment));
        }

               
        public List<SelectTreeItem2> GetChildDepartment(string type)
        {
            // "#" is the root request and returns the top level, with the current Persons
            // selection passed along.
            if (type == "#")
            {
                return DepartmentsTreeBuilder.GetWTOnlyDepartmentsTopLevelTree(_storage, Persons, true).ToList();
            }
            // A node id such as "d:42" is looked up by its second colon-separated part, "42"; an
            // id without a colon is passed whole.
            var str = type.Split(':');
            List<SelectTreeItem2> department;
            if (str.Length > 1)
            {
                department = DepartmentsTreeBuilder.getChailds(_storage, str[1], !isOnlyDepartmentsTree, true, this.Persons).ToList();
            }
            else
            {
               department = DepartmentsTreeBuilder.getChailds(_storage, type, !isOnlyDepartmentsTree, true, this.Persons).ToList();
            }
            return (department);
        }
        
        /// <summary>
        /// Loads the full department list once, then expands each colon entry into the ids
        /// GetChildValues returns for it. Plain entries are added only if they are not already
        /// present, but department results are appended without that check.
        /// </summary>
        protected List<string> GetListSelectedPersons()
        {
            var selectedPersons = new List<string>();
            var ldep = _storage.GetDepartments(null).ToList();
            foreach (var item in Persons)
            {
                var filterCodes = item.Split(':');
                if (filterCodes.Count() > 1)
                {
                    selectedPersons.AddRange(DepartmentsTreeBuilder.GetChildValues(_storage, filterCodes[1], ldep));
                }
                else if (!selectedPersons.Contains(item))
                    selectedPersons.Add(item);
            }
            return (selectedPersons);
        }

        /// <summary>
        /// Looks only at colon entries: for each, it adds its descendants (fourth argument false)
        /// and all its ancestors. Plain person entries are ignored, and duplicates are removed
        /// before returning; GetTree uses this for the departments-only tree.
        /// </summary>
        public List<string> GetListSelectedDepartment()
        {
            var selectedDepartments = new List<string>();
            var ldep = _storage.GetDepartments(null).ToList();
            foreach (var item in  Persons)
            {
                var filterCodes = item.Split(':');
                if (filterCodes.Count() > 1)
                {
                    selectedDepartments.AddRange(DepartmentsTreeBuilder.GetChildValues(_storage, filterCodes[1], ldep, false));
                    selectedDepartments.AddRange(DepartmentsTreeBuilder.GetAllParents(_storage, filterCodes[1], ldep));                    
                }
            }
            return (selectedDepartments.Distinct().ToList());
        }

        /// <summary>
        /// Named by MethodGetDataForSheduler in the attribute; the flag picks the department-only
        /// builder or the person-level one.
        /// </summary>
        public List<SelectTreeItem2> GetTree()
        {
            if (isOnlyDepartmentsTree)
            {
                return (DepartmentsTreeBuilder.GetOnlyDepartmetsTree(_storage, GetListSelectedDepartment()).ToList());
            }
            return (DepartmentsTreeBuilder.GetWTDepartmentsTree(_storage, GetListSelectedPersons()).ToList());
        }
        
        protected void setReportTemplateParameters(DateTime generateDate, out TemplateParameters parameters)
    {
            // For every period type except Day, both bounds are cut to midnight, so a start of
            // 08:30 becomes 00:00 of the same day. Day keeps the time of day Period returns.
            var startDate = Period.CurrentPeriodType != DatePeriodType.Day ? Period.GetFrom(generateDate).Date : Period.GetFrom(generateDate);
            var endDate = Period.CurrentPeriodType != DatePeriodType.Day ? Period.GetTo(generateDate).Date : Period.GetTo(generateDate);
            // CurrentDate is the period start, not the generation time.
            parameters = new TemplateParameters()
            {
                CurrentDate = startDate,
                StartDate = startDate,
                EndDate = endDate,

            };
        }

        /// <summary>
        /// Combined flags that end up in view data under AVAILABLEPERIODTYPES_VIEWDATA_KEY;
        /// subclasses override to narrow the choice.
        /// </summary>
        protected virtual DatePeriodType getAvailablePeriodTypes()
        {
            return DatePeriodType.Month | DatePeriodType.LastMonth | DatePeriodType.Week | DatePeriodType.LastWeek | DatePeriodType.Day | DatePeriodType.LastDay | DatePeriodType.UserDefinedPeriod;
        }

    }
}
