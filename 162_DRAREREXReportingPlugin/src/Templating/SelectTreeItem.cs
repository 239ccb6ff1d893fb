using System.Collections.Generic;

namespace DRAREREX.Reporting.Plugin.Templating
{
    /// <summary>
    /// A node of a selection tree: the value sent back when chosen, its shown text and the nodes under it.
    /// </summary>
    public class SelectTreeItem
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Text { get; set; }
        public string Value { get; set; }
        public bool Selected { get; set; }
        public IEnumerable<SelectTreeItem> Children { get; set; }
    }
}
