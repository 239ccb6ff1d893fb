namespace DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive
{
    /// <summary>
    /// Draws one primitive.
    /// </summary>
    public interface IGraphicPrimitiveRenderer
    {
        void Draw(IGraphicPrimitive graphicPrimitive);
    }
}
