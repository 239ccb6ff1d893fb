/*
 * Shows counter info as a billboard control on the map scene, using a CounterInfoWidget with the
 * standard dialog background.
 */
using System.Drawing;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Utility;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Geometry;

namespace DRAREREX.System.Map.AxiomRenderFramework.Entities
{
    internal class CounterInfoPanel : ControlBillboard
	{
		/// <summary>
		/// With images present, this cap makes the widget switch to one row of count texts, with a
		/// details button when more groups exist.
		/// </summary>
		const int MAX_ITEM_COUNT = 5;

		public CounterInfoPanel(MapScene scene, CounterInfo info) :
			base(scene, createWidget(info), new PointF(-0.5f, -1f))
        {

        }

		/// <summary>
		/// Returns the widget built by createWidget with its concrete type.
		/// </summary>
		public CounterInfoWidget InfoWidget =>  Widget as CounterInfoWidget;

		static CounterInfoWidget createWidget(CounterInfo info)
		{
			return new CounterInfoWidget(info, MAX_ITEM_COUNT) {
				BackgroundImage = Dialog.CreateBackgroundImage()
			};
		}
    }
}
