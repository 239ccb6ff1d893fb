/*
 * Builds an XLSX-only report base for the two POS roles, with a date period that new instances cap
 * at 45 days. Both constructors take the shared storage instance. The period is saved and restored
 * through custom serialization under the property's own name. When view data is set up, the format
 * list offers only XLSX, and the period types come from an overridable method. The two filter
 * helpers turn a string into a Guid or null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Linq.Expressions;
using System.Web;
using System.Web.Mvc;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.Pos;
using DRAREREX.Localization;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.Utility;
using DRAREREX.Utility;


namespace DRAREREX.Reporting.Pos.Models
{
[Serializable]    
[AllowRoleAttribute(Name = "PosReviewer")]
[AllowRoleAttribute(Name = "PosOperator")]
public class BasePosReport : ReportBase
{
    private const String AVAILABLEPERIODTYPES_VIEWDATA_KEY = "AvailablePeriodTypes";
    protected PosStorage posStorage;
    public BasePosReport() : base(ReportFormat.Xlsx)
    {
        posStorage = PosStorage.GetInstance();
        Period = new DateTimePeriod();
        // This 45-day limit is set only on new instances; a deserialized report takes whatever
        // Period object was stored.
        Period.MaxCountDays = 45;     
    }
    
    /// <summary>
    /// Reads Period under the same member-name key that GetObjectData writes, so the two must
    /// change together; Format is set to XLSX here as well.
    /// </summary>
    protected BasePosReport(System.Runtime.Serialization.SerializationInfo info, 
                            System.Runtime.Serialization.StreamingContext context)
        : base(info, context)
    {
        posStorage = PosStorage.GetInstance();
        Format = ReportFormat.Xlsx;
        Period = (DateTimePeriod)info.GetValue(ReflectionUtility.GetMemberName(() => Period), typeof(DateTimePeriod));
    }

    public override void GetObjectData(System.Runtime.Serialization.SerializationInfo si, System.Runtime.Serialization.StreamingContext context)
    {
        base.GetObjectData(si, context);
        si.AddValue(ReflectionUtility.GetMemberName<DateTimePeriod>(() => Period), Period);
    }
    
    [PropertyEditor(ViewDataKey = AVAILABLEPERIODTYPES_VIEWDATA_KEY)]    
    [LocalizedDisplayName("Period")]
    public virtual DateTimePeriod Period { get; set; }
    
    protected override void InitializeAdditionalViewData(AdditionalViewData data)
    {
        base.InitializeAdditionalViewData(data);
        IEnumerable<IReportFormat> iEnImportFrmt = new ReportFormat[] { ReportFormat.Xlsx };
        data.Add("Formats", new ReportFormatSelectList(iEnImportFrmt, this.Format).ToArray());
        data.Add(AVAILABLEPERIODTYPES_VIEWDATA_KEY, getAvailablePeriodTypes());
    }

    /// <summary>
    /// Subclasses override this to widen or narrow the period choices; the base returns a fixed
    /// flag value cast from a number.
    /// </summary>
    protected virtual DatePeriodType? getAvailablePeriodTypes()
    {
        return (DatePeriodType)32;
    }

    /// <summary>
    /// Null, empty or non-GUID text such as "-1" gives null, so only a valid GUID string reaches
    /// the Guid constructor.
    /// </summary>
    public Guid? GetStatusFilterGuid(string statusFilter)
    {
        if (string.IsNullOrEmpty(statusFilter) || !statusFilter.IsValidGuid())
        {
            return null;
        }
        return new Guid(statusFilter);
    }

    public Guid? GetFunctionFilterGuid(string functionFilter)
    {
        if (string.IsNullOrEmpty(functionFilter) || !functionFilter.IsValidGuid())
        {
            return null;
        }
        return new Guid(functionFilter);
    }
}
}
