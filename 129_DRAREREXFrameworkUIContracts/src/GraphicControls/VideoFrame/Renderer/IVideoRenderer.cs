/*
 * Draws video data, or only a background, into a rectangle with a byte alpha from 0 to 255.
 */
using System;
using System.Drawing;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Renderer
{
    public interface IVideoRenderer : IDisposable
    {
        void DrawVideo(Rectangle videoRectangle, IVideoData videoData, byte alpha);
        void DrawVideoBackground(Rectangle videoRectangle, byte alpha);
    }
}
