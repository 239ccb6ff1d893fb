namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive.Renderer
{
    using System.Drawing;
    using DRAREREX.Framework.Utility;

    /// <summary>
    /// Represents ellipse comment primitive renderer.
    /// </summary>
    public interface IEllipseCommentPrimitiveRenderer : ICommentPrimitiveRenderer
    {
        /// <summary>
        /// Draws the specified stile.
        /// </summary>
        /// <param name="style">The style.</param>
        /// <param name="ellips">The rectangle.</param>
        /// <param name="arrowBegin">The arrow begin.</param>
        /// <param name="arrowEnd">The arrow end.</param>
        /// <param name="alpha">The alpha.</param>
        /// <param name="highlighting">if set to <c>true</c> [highlighting].</param>
        /// <param name="drawingArea"></param>
        /// <param name="mosaicRenderer"></param>
        void Draw(IPrimitiveStyle style, Ellipse ellips, Point arrowBegin, Point arrowEnd, byte alpha, bool highlighting, IVideoFrameDrawingArea drawingArea, IMosaicRenderer mosaicRenderer);
    }
}
