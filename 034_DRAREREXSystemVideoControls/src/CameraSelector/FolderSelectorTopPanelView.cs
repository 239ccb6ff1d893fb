/*
 * Lays out a top panel where the filter box sits on a single row along the panel's top edge, with
 * the folder selector beside it when that selector is present. The panel width grows or shrinks as
 * the selector is shown or hidden. SetConstraints chooses its constraints by checking whether the
 * folder selector is currently among Controls. GetViewSize changes the width relative to the
 * current size.
 */
using System.Drawing;

using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Layouts;

namespace DRAREREX.System.Video.Controls.CameraSelector
{
    public class FolderSelectorTopPanelView : FolderSelectorView
    {
        public FolderSelectorTopPanelView(IGraphicControlRenderer renderer, IUIControlsFactory factory) : base(renderer, factory)
        {
        }

        protected override void SetConstraints(SpringLayout layout)
        {
            // With the selector present, it is pinned to the top-left corner. The filter box then
            // runs from the selector's right edge to the panel's right edge, offset by
            // FieldsIndent.
            if (Controls.Contains(_folderSelector))
            {
                layout.SetConstraint(Framework.UI.Contracts.LayoutManager.Edge.Top, _filterBox, 0, Framework.UI.Contracts.LayoutManager.Edge.Top, this);
                layout.SetConstraint(Framework.UI.Contracts.LayoutManager.Edge.Right, _filterBox, FieldsIndent, Framework.UI.Contracts.LayoutManager.Edge.Right, this);
                layout.SetConstraint(Framework.UI.Contracts.LayoutManager.Edge.Left, _filterBox, -FieldsIndent, Framework.UI.Contracts.LayoutManager.Edge.Right, _folderSelector);
                layout.SetConstraint(Framework.UI.Contracts.LayoutManager.Edge.Top, _folderSelector, 0, Framework.UI.Contracts.LayoutManager.Edge.Top, this);
                layout.SetConstraint(Framework.UI.Contracts.LayoutManager.Edge.Left, _folderSelector, 0, Framework.UI.Contracts.LayoutManager.Edge.Left, this);
            }
            else
            {
                // Without the selector, the filter box spans the whole width, starting from the
                // panel's left edge.
                layout.SetConstraint(Framework.UI.Contracts.LayoutManager.Edge.Top, _filterBox, 0, Framework.UI.Contracts.LayoutManager.Edge.Top, this);
                layout.SetConstraint(Framework.UI.Contracts.LayoutManager.Edge.Right, _filterBox, FieldsIndent, Framework.UI.Contracts.LayoutManager.Edge.Right, this);
                layout.SetConstraint(Framework.UI.Contracts.LayoutManager.Edge.Left, _filterBox, 0, Framework.UI.Contracts.LayoutManager.Edge.Left, this);
            }
        }

        protected override Size GetViewSize(bool isFolderSelectorAvailable)
        {
            // The change is applied to the current Size, so call this only when availability
            // actually flips. For example, with width 300, selector width 120 and indent 10, the
            // result is 430 when enabled and 170 when disabled. Height is unchanged.
            return isFolderSelectorAvailable ? new Size(Size.Width + FolderSelectorSize.Width + FieldsIndent, Size.Height) : new Size(Size.Width - FolderSelectorSize.Width - FieldsIndent, Size.Height);
        }
    }
}
