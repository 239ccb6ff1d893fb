/*
 * A larger variant of the camera status button. Its two labels use the big label skin and are
 * placed by spring layout constraints instead of fixed points.
 */
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts;

namespace DRAREREX.Framework.UI.GraphicControls.DeviceInfo
{
	public class BigCameraStatusButton : CameraStatusButton
	{
		public BigCameraStatusButton(string skinId, IUIControlsFactory factory, ICameraStatusButtonRenderer renderer)
			: base(skinId, factory, renderer)
		{
		}

		protected override void CreateAndLocateBaseLabels(IUIControlsFactory factory)
		{
			TopSectionPercentLabel = createLabel(factory);
			BottomSectionPercentLabel = createLabel(factory);
			// The cast gives null unless Layout is already a SpringLayout when the base
			// constructor calls this override. Both labels are centred vertically, with left edges
			// 22 and 86 pixels from the button's left edge.
			var layout = Layout as SpringLayout;
			layout.SetConstraint(Edge.VertCenter, (ILayoutableControl)TopSectionPercentLabel, 0, Edge.VertCenter, this);
			layout.SetConstraint(Edge.VertCenter, (ILayoutableControl)BottomSectionPercentLabel, 0, Edge.VertCenter, this);
			layout.SetConstraint(Edge.Left, (ILayoutableControl)TopSectionPercentLabel, pad: 22, Edge.Left, this);
			layout.SetConstraint(Edge.Left, (ILayoutableControl)BottomSectionPercentLabel, pad: 86, Edge.Left, this);
		}

		private ILabel createLabel(IUIControlsFactory factory)
		{
			var label = factory.CreateLabel(BIG_LABEL_SKIN_ID);
			Controls.Add(label);
			return label;
		}
	}
}
