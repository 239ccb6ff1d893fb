/*
 * A disposable manager hands out disposable privacy mask renderers, whose Draw takes a figure
 * callback over a texture and an optional freeze texture that defaults to null.
 */
using System;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.Renderer
{
    public interface IPrivacyMaskRendererManager : IDisposable
    {
        IPrivacyMaskRenderer GetRenderer();
    }

    public interface IPrivacyMaskRenderer : IDisposable
    {
        void Draw(Action<ITexture> drawFigure, IVideoFrameDrawingArea drawingArea, ITexture freezeTexture = null);
    }
}
