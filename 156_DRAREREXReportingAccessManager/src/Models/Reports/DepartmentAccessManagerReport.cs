/*
 * Base class for access-manager reports filtered by a department tree. It saves and restores the
 * selected Persons during serialization. It supplies the view with a tree built from those
 * selections and a callback that loads child nodes on demand. It expands selected department nodes
 * into the person ids beneath them. setReportTemplateParameters turns the report Period into start
 * and end dates relative to a generation date.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Intellect.WorkTimeManagement.Contracts;
using DRAREREX.Reporting.AccessManager.Code;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Templating;
using System.Runtime.Serialization;
using DRAREREX.Utility;
using DRAREREX.Reporting.Plugin;
using Convert = System.Convert;
using DRAREREX.Reporting.Utility;

namespace DRAREREX.Reporting.AccessManager.Models.Reports
{
    [Serializable]
    public abstract class DepartmentAccessManagerReport : AccessManagerReport
    {
        protected const string DEPARTMENTS_VIEWDATA_KEY = "DepartmentList";

        protected abstract Intellect.DataTypes.DatePeriodType? getAvailablePeriodTypes();
        protected DepartmentAccessManagerReport(IWorkTimeStorage storage) :
            base(storage)
        {
        }
        protected DepartmentAccessManagerReport(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Reads Persons back under the member-name key that GetObjectData writes, so both
            // sides must resolve the same name.
            Persons = (IEnumerable<string>)info.GetValue(ReflectionUtility.GetMemberName(() => Persons), typeof(IEnumerable<string>));
        }
        public override void GetObjectData(SerializationInfo si, StreamingContext context)
        {
            base.GetObjectData(si, context);
            si.AddValue(ReflectionUtility.GetMemberName(() => Persons), Persons);
        }

        [LocalizedDisplayNameAttribute("departments_persons_id", ResourceType = typeof(Resources))]
        [TreeView(DEPARTMENTS_VIEWDATA_KEY, IsRequired = true, LoadOnDemand = true, LoadOnDemandMethod = "GetChildDepartment")]
        public IEnumerable<string> Persons { get; set; }
        protected override void InitializeAdditionalViewData(AdditionalViewData data)
        {
            base.InitializeAdditionalViewData(data);
            // The key is added in both branches, so the view always finds
            // DEPARTMENTS_VIEWDATA_KEY, holding null when nothing is selected.
            if (Persons != null)
                data.Add(DEPARTMENTS_VIEWDATA_KEY, DRAREREX.Reporting.Plugin.DepartmentsTreeBuilder.GetAMDepartmentsTree(_storage, Persons.ToList()));
            else
                data.Add(DEPARTMENTS_VIEWDATA_KEY, null);
            data.Add("AvailablePeriodTypes", getAvailablePeriodTypes());
            // Stored under the same string as LoadOnDemandMethod in the TreeView attribute, which
            // links the attribute to this callback.
            data.Add("GetChildDepartment", new Func<string, IEnumerable<SelectTreeItem2>>(GetChildDepartment));
        }
        protected List<string> GetListSelectedPersons()
        {
            List<string> selectedPersons = new List<string>();
            // Fetched once and passed to every GetChildValues call instead of being reloaded for
            // each selected entry.
            List<IDepartment> allDepartments = _storage.GetDepartments(null).ToList();
            foreach (var obj in Persons)
            {
                var items =obj.Split(':');
                // An entry with a colon is a department node and is expanded; "d:42" splits into
                // ["d","42"], so 42 goes to GetChildValues. An entry with no colon, such as "123",
                // is added as a person id unchanged.
                if (items.Count() > 1)
                {
                    selectedPersons.AddRange(DRAREREX.Reporting.Plugin.DepartmentsTreeBuilder.GetChildValues(_storage, items[1], allDepartments));
                }
                else 
                {
                    selectedPersons.Add(obj);
                }
            }
            return selectedPersons;
        }
        public List<SelectTreeItem2> GetChildDepartment(string type)
        {
            // "#" requests the root level of the tree, which holds top-level departments only.
            if (type == "#")
                return DRAREREX.Reporting.Plugin.DepartmentsTreeBuilder.GetAMOnlyDepartmentsTopLevelTree(_storage).ToList();
            // Only the part after the first colon is used as the department key; a value with no
            // colon is passed to getChailds whole.
            var items = type.Split(':');
            List<SelectTreeItem2> GetChailds;
            if (items.Length>1)
                GetChailds =  DRAREREX.Reporting.Plugin.DepartmentsTreeBuilder.getChailds(_storage, items[1], true, true).ToList();
            else
                GetChailds =  DRAREREX.Reporting.Plugin.DepartmentsTreeBuilder.getChailds(_storage, type, true, true).ToList();
            return GetChailds;
        }

        protected void setReportTemplateParameters(DateTime generateDate, out TemplateParameters parameters)
        {
            // Predefined period types are cut to midnight, while user-defined periods keep the
            // time of day the user entered.
            var startDate = ((Intellect.DataTypes.DatePeriodType)Period.CurrentPeriodType) != Intellect.DataTypes.DatePeriodType.UserDefinedPeriod
                ? Period.GetFrom(generateDate).Date
                : Period.GetFrom(generateDate);
            var endDate = ((Intellect.DataTypes.DatePeriodType) Period.CurrentPeriodType) != Intellect.DataTypes.DatePeriodType.UserDefinedPeriod
                ? Period.GetTo(generateDate).Date
                : Period.GetTo(generateDate);

            // CurrentDate takes the start of the period, not generateDate.
            parameters = new TemplateParameters
            {
                CurrentDate = startDate,
                StartDate = startDate,
                EndDate = endDate
            };
        }
    }
}
