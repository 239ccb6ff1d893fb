/*
 * Hands a mask business object straight to the factory's mask-primitive creator, together with the
 * drawing area, name and style. No primary color is passed to the base or the factory.
 */
using Norvivio.Bl.Primitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.System.Common;
using DRAREREX.System.Contracts;

namespace DRAREREX.System.Configuration.Controllers.Detectors.Builders
{
    public class DetectorMaskPrimitiveBuilder : AbstractPrimitiveBuilder<Mask>, IGraphicPrimitiveBuilder<IMaskPrimitive>
    {
        public DetectorMaskPrimitiveBuilder(Mask imageMask, IGraphicControlsFactory factory,
                                                   Framework.UI.Contracts.IVideoFrameDrawingArea drawingArea, string displayName, IPrimitiveViewStyle style, bool isReadOnly)
            : base(imageMask, factory, drawingArea, displayName, style, isReadOnly)
        {
        }

        public IMaskPrimitive Build() => Factory.PrimitiveFactory.CreateMaskPrimitive(DrawingArea, DisplayName, BusinessObject, Style);

        /// <summary>
        /// There is no separate empty form. BuildEmpty returns the same primitive Build would, made
        /// from the current mask.
        /// </summary>
        public IMaskPrimitive BuildEmpty() => Build();
    }
}
