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

        /// <summary>
        /// The list has a search box.
        /// </summary>
        public bool IsSearchable { get; set; }

        /// <summary>
        /// A multi-select list offers "select all"; on unless set off.
        /// </summary>
        public bool IsVisibleSelectAll { get; set; } = true;

        /// <summary>
        /// At most this many items can be chosen; 0 for no limit.
        /// </summary>
        public int MaxCountSelectItem { get; set; }

        /// <summary>
        /// "Area/Controller:Action" that gives the items on demand.
        /// </summary>
        public string AjaxMethod { get; set; }
    }
}
