/*
 * Lays out a folder selector and a filter box stacked vertically in a side panel with spring
 * constraints, and grows or shrinks the view by the folder selector's height.
 */
namespace DRAREREX.System.Video.Controls.CameraSelector
{
    using global::System.Drawing;

    using Framework.UI.Contracts.Factories;
    using Framework.UI.Contracts.GraphicControls;
    using Framework.UI.Contracts.LayoutManager;
    using Framework.UI.Layouts;

    public class FolderSelectorSidePanelView : FolderSelectorView
    {
        public FolderSelectorSidePanelView(IGraphicControlRenderer renderer, IUIControlsFactory factory)
            : base(renderer, factory)
        {
        }

        /// <summary>
        /// With the folder selector present, it is pinned to the top and both sides, and the filter
        /// box sits FieldsIndent below it at full width.
        /// </summary>
        protected override void SetConstraints(SpringLayout layout)
        {
            if (Controls.Contains(_folderSelector))
            {
                layout.SetConstraint(
                    Edge.Top, _folderSelector, 0, Edge.Top, this);
                layout.SetConstraint(
                    Edge.Right, _folderSelector, 0, Edge.Right, this);
                layout.SetConstraint(
                    Edge.Left, _folderSelector, 0, Edge.Left, this);
                layout.SetConstraint(
                    Edge.Top, _filterBox, FieldsIndent, Edge.Bottom,
                    _folderSelector);
                layout.SetConstraint(
                    Edge.Left, _filterBox, 0, Edge.Left, this);
                layout.SetConstraint(
                    Edge.Right, _filterBox, 0, Edge.Right, this);
            }
            else
            {
                // Without the folder selector the filter box takes the top edge, its left edge one
                // unit left of the view's.
                layout.SetConstraint(
                    Edge.Top, _filterBox, 0, Edge.Top, this);
                layout.SetConstraint(
                    Edge.Right, _filterBox, 0, Edge.Right, this);
                layout.SetConstraint(
                    Edge.Left, _filterBox, -1, Edge.Left, this);
            }
        }

        /// <summary>
        /// Adjusts the current Size, e.g. 200x300 with a 40-high selector gives 200x260 when
        /// unavailable and 200x340 when available.
        /// </summary>
        protected override Size GetViewSize(bool isFolderSelectorAvailable)
        {
            if (!isFolderSelectorAvailable)
                return new Size(Size.Width, Size.Height - FolderSelectorSize.Height);

            return new Size(Size.Width, Size.Height + FolderSelectorSize.Height);

        }
    }
}
