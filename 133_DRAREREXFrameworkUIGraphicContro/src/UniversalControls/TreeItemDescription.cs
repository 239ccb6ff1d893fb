/*
 * Carries a node's initial tree state: TreeItem.InitLayout reads Expanded for the starting expand
 * state and HasUnrealizedChildren to show the expand button before any children are added.
 */
using DRAREREX.Framework.UI.Contracts;
using System.Drawing;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls
{
    public class TreeItemDescription : ItemDescription
    {
        public TreeItemDescription() : base(null, null)
        {
            Items = new ItemDescriptionCollection();
        }

        /// <summary>
        /// HasUnrealizedChildren has no parameter, so it stays false unless set afterwards.
        /// </summary>
        public TreeItemDescription(string text, object data, bool expanded = false, bool isChecked = false, Color? color = null, bool isSelectable = true,
                                   string tooltipTitle = "")
        : this()
        {
            Text = text;
            TooltipTitle = tooltipTitle;
            Data = data;
            Expanded = expanded;
            Checked = isChecked;
            IconColor = color;
            IsSelectable = isSelectable;
        }
        public bool Expanded { get; set; }
        public bool HasUnrealizedChildren { get; set; }
    }
}
