/*
 * Lays out the folder selector for a side panel. The combo box is pinned to the top, left and
 * right edges, so it stretches across the panel's width, and the panel collapses to an empty size
 * when the selector is hidden.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Layouts;
using System.Drawing;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.Contracts.LayoutManager;

namespace DRAREREX.System.Video.Controls.FolderSelector
{
	public class FolderSelectorSidePanelView : FolderSelectorView
	{
		public FolderSelectorSidePanelView(IGraphicControlRenderer renderer, IUIControlsFactory factory)
			: base(renderer, factory)
		{ }

		protected override void SetConstraints(SpringLayout layout)
		 {
			// The combo box is only in Controls after UpdateConstraints has found it visible, so
			// constraints are set only in that case.
			if (Controls.Contains(FolderSelector))
			{
				layout.SetConstraint(Edge.Top, FolderSelector, 0, Edge.Top, this);
				layout.SetConstraint(Edge.Right, FolderSelector, 0, Edge.Right, this);
				layout.SetConstraint(Edge.Left, FolderSelector, 0, Edge.Left, this);
			}
		}
        
		protected override Size GetViewSize(bool isFolderSelectorAvailable)
		{
			// When shown, the current Size is returned; the base class assigns the result back to
			// Size, so this call leaves the size unchanged.
			return isFolderSelectorAvailable ? Size : Size.Empty;
		}
	}
}
