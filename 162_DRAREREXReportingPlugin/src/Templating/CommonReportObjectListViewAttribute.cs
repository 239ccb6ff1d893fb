namespace DRAREREX.Reporting.Plugin.Templating
{
    /// <summary>
    /// Editor type "list of report objects"; MethodGetDataForSheduler gives the items when the
    /// report is described for the scheduler.
    /// </summary>
    public class CommonReportObjectListViewAttribute : PropertyEditorAttribute
    {
        public CommonReportObjectListViewAttribute()
            : base("CommonReportObjectListView/List")
        {
        }

        public string MethodGetDataForSheduler { get; set; }

        public DRAREREX.Intellect.DataTypes.HowReturnDataEnum HowReturnData { get; set; }
    }
}
