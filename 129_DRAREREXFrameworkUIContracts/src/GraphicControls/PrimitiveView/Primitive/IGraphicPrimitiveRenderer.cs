namespace DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive
{
    /// <summary>
    /// Draws one primitive. The primitive that owns its renderer disposes it (133 SizePrimitive, VelocityPrimitive).
    /// </summary>
    public interface IGraphicPrimitiveRenderer : global::System.IDisposable
    {
        void Draw(IGraphicPrimitive graphicPrimitive);
    }
}
