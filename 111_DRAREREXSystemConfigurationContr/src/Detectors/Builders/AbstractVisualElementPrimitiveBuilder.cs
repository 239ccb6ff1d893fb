/*
 * Builder base for visual elements. It takes the display name from the element itself instead of
 * from the caller, and forwards everything else unchanged to AbstractPrimitiveBuilder.
 */
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.System.Common;
using DRAREREX.Framework.UI.Contracts;
using Drarerex.Ngp.BusinessLayer.Configuration.Domain;

namespace DRAREREX.System.Configuration.Controllers.Detectors.Builders
{
    public class AbstractVisualElementPrimitiveBuilder<T> : AbstractPrimitiveBuilder<T> where T : class, IVisualElement
    {
        /// <summary>
        /// businessObject.DisplayName is read before the base constructor runs, so a null element
        /// throws here. primaryColor defaults to an empty Color.
        /// </summary>
        public AbstractVisualElementPrimitiveBuilder(T businessObject, IGraphicControlsFactory factory, IVideoFrameDrawingArea drawingArea, IPrimitiveViewStyle style, bool isReadOnly, Color primaryColor = new Color())
            : base(businessObject, factory, drawingArea, businessObject.DisplayName, style, isReadOnly, primaryColor)
        {
        }
    }
}
