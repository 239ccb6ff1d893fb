namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive.Renderer
{
    using System.Drawing;

    /// <summary>
    /// Represents comment point primitive renderer.
    /// </summary>
    public interface ICommentPointPrimitiveRenderer : ICommentPrimitiveRenderer
    {
        /// <summary>
        /// Draws the specified comment primitive.
        /// </summary>
        /// <param name="style">The style.</param>
        /// <param name="point">The point.</param>
        /// <param name="arrowBegin">The arrow begin.</param>
        /// <param name="arrowEnd">The arrow end.</param>
        /// <param name="alpha">The alpha.</param>
        /// <param name="highlighting">if set to <c>true</c> [highlighting].</param>
        void Draw(IPrimitiveStyle style, Point point, Point arrowBegin, Point arrowEnd, byte alpha, bool highlighting);
    }
}
