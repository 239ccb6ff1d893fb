/*
 * Shows a counter's info in a dialog: the widget has no item limit, so it lists every group
 * vertically with full text inside a scroll panel.
 */
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Utility;

namespace DRAREREX.System.Map.AxiomRenderFramework.Entities
{
	internal class CounterInfoDialog : Dialog
	{
		public CounterInfoDialog(CounterInfo info) : base()
		{
			SetupButtons(true, false);
			var scroller = new ScrollPanel();
			var widget = new CounterInfoWidget(info);
			widget.UpdateInfo();
			scroller.Content = widget;
			ContentPanel.Layout = scroller;
		}
	}
}
