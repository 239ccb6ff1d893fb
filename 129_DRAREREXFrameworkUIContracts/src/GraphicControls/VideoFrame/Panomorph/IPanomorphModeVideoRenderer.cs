/*
 * Renderer with three calls: generate buffers when needed, load draw arrays, and render into a
 * rectangle.
 */
using System;
using System.Drawing;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Panomorph
{
    public interface IPanomorphModeVideoRenderer : IDisposable
    {
        void GenerateBuffersIfNeeded();
        void LoadDrawArrays();
        void RenderModel(Rectangle videoRectangle);
    }
}
