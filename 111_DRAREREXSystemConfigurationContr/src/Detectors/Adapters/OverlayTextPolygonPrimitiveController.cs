/*
 * Copies the rectangle drawn for an overlay text back into the OverlayText object. When the
 * primitive carries menu data, it also copies the text and its color. Save sets Shape from the
 * drawn zone every time. It then parses the menu data with OverlayText.FromJsonString and copies
 * only TextColor and Text.
 */
using Norvivio.Bl.Primitive;

using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.System.Common;
using DRAREREX.System.Configuration.Controllers.Devices.SelectedObjectController;
using DRAREREX.System.Contracts;

namespace DRAREREX.System.Configuration.Controllers.Detectors.Adapters
{
    public class OverlayTextPolygonPrimitiveController : AbstractPrimitiveController<OverlayText, IRectanglePrimitive>
    {
        public OverlayTextPolygonPrimitiveController(OverlayText rectangle, IGraphicPrimitiveBuilder<IRectanglePrimitive> builder, IPrimitiveView primitiveView) : base(rectangle, builder, primitiveView)
        {
        }

        public override void Save()
        {
            TypedBusinessObject.Shape = TypedGraphicPrimitive.Zone;

            // With no menu, or with empty menu data, the existing text and color stay and only the
            // shape changes. DetectorRectanglePrimitiveBuilder fills this data with
            // OverlayText.ToJsonString.
            if (TypedGraphicPrimitive.HasMenu && !string.IsNullOrEmpty(TypedGraphicPrimitive.MenuData))
            {
                // A whole object is parsed, but only its two fields below are copied; any other
                // parsed fields are discarded.
                var overlayText = OverlayText.FromJsonString(TypedGraphicPrimitive.MenuData);
                TypedBusinessObject.TextColor = overlayText.TextColor;
                TypedBusinessObject.Text = overlayText.Text;
            }
        }

    }
}
