/*
 * Lays out the folder selector for a top bar. The combo box is centred vertically and held at the
 * left edge. The view's width becomes the selector width plus the indent, negated when the
 * selector is hidden, while the height stays as it is.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Layouts;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.LayoutManager;

namespace DRAREREX.System.Video.Controls.FolderSelector
{
	public class FolderSelectorTopPanelView : FolderSelectorView
	{
		public FolderSelectorTopPanelView(IGraphicControlRenderer renderer, IUIControlsFactory factory)
			: base(renderer, factory)
		{ }

		protected override void SetConstraints(SpringLayout layout)
		{
			if (!Controls.Contains(FolderSelector)) return;
			layout.SetConstraint(Edge.VerticalCenter, FolderSelector, 0, Edge.VerticalCenter, this);
			layout.SetConstraint(Edge.Left, FolderSelector, 0, Edge.Left, this);
		}

		protected override Size GetViewSize(bool isFolderSelectorAvailable)
		{
			// Example: FolderSelectorSize.Width 200 and FieldsIndent 10 give (210, Size.Height)
			// when shown and (-210, Size.Height) when hidden.
			if (!isFolderSelectorAvailable)
				return new Size(-(FolderSelectorSize.Width + FieldsIndent), Size.Height);

			return new Size(FolderSelectorSize.Width + FieldsIndent, Size.Height);
		}
	}
}
