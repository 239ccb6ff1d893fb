/*
 * Declares a disposable renderer whose single method draws through a figure callback supplied by
 * the caller.
 */
namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive.Renderer
{
    using System;

    /// <summary>
    /// Implements mosaic render 
    /// </summary>
    public interface IMosaicRenderer : IDisposable
    {
        /// <summary>
        /// The freeze texture parameter defaults to null, so callers can pass only the callback and
        /// the drawing area.
        /// </summary>
        void Draw(Action<ITexture> drawFigure, IVideoFrameDrawingArea drawingArea, ITexture freezeTexture = null);
    }
}
