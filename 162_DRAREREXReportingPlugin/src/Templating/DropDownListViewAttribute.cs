namespace DRAREREX.Reporting.Plugin.Templating
{
    /// <summary>
    /// Editor type "drop-down list": the options come from view data under ViewDataKey, or from
    /// MethodGetDataForSheduler when the report is described for the scheduler.
    /// </summary>
    public class DropDownListViewAttribute : PropertyEditorAttribute
    {
        public DropDownListViewAttribute()
            : base("DropDownListView")
        {
        }

        public bool IsMultiSelect { get; set; }

        public string MethodGetDataForSheduler { get; set; }
    }
}
