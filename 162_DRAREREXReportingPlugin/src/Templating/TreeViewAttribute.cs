using DRAREREX.Intellect.DataTypes;

namespace DRAREREX.Reporting.Plugin.Templating
{
    /// <summary>
    /// Editor type "tree": a check list shown as a tree, loaded and searched through the report's
    /// methods named here.
    /// </summary>
    public class TreeViewAttribute : CheckListWithDescriptionAttribute
    {
        public TreeViewAttribute(string viewDataKey)
            : base(viewDataKey)
        {
            TemplateName = "TreeView";
        }

        /// <summary>
        /// Name of the method that finds the items matching a search text.
        /// </summary>
        public string SearchMethod { get; set; }

        public HowReturnDataEnum HowReturnData { get; set; }

        /// <summary>
        /// Resource keys of the search box placeholder and of the "nothing found" text.
        /// </summary>
        public string TextKeySearchPlaceholder { get; set; }

        public string TextKeySearchNotFound { get; set; }

        /// <summary>
        /// The search filters the nodes already loaded instead of asking SearchMethod.
        /// </summary>
        public bool StaticSearch { get; set; }

        /// <summary>
        /// The chosen nodes can be put in order by dragging (for example report columns).
        /// </summary>
        public bool EnableDragAndDrop { get; set; }
    }
}
