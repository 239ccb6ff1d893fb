/*
 * Lets a decorator reuse the primitive provider's bounds and presentability logic by returning the
 * primitive it decorates; null if the wrapped object is no BasePrimitiveDecorator, so the
 * presentability check throws.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.Framework.UI.GraphicControls.PrimitiveView.Primitive.Decorator;

namespace DRAREREX.Framework.UI.GraphicControls.CustomUIA
{
    public class BasePrimitiveDecorator_UIAProvider : IGraphicPrimitive_UIAProvider
    {
        public BasePrimitiveDecorator_UIAProvider(BasePrimitiveDecorator decorator)
            : base(decorator)
        {
        }

        protected override IGraphicPrimitive Primitive
        {
            get { return (_control as BasePrimitiveDecorator)?.Primitive; }
        }
    }
}
