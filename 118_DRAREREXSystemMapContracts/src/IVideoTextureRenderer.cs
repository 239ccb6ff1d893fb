/*
 * Disposable renderer that puts video data on a material named by MaterialName, with settable
 * transparency, zoomed area bounds and an enable flag. VideoSize, IsValidVideoSize and
 * IsContentReceived are read-only, and VideoSizeChanged and ContentReceived report changes.
 */
using System;
using System.Drawing;
using Axiom.Core;
using Axiom.Math;

namespace DRAREREX.System.Map.Contracts
{
    public interface IVideoTextureRenderer : IDisposable
    {
        string MaterialName { get; }
        DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.IVideoData VideoData { get; set; }

        event EventHandler VideoSizeChanged;

        float Transparency { get; set; }

        RectangleF ZoomedAreaBounds { get; set; }

        Size VideoSize { get; }

        bool IsValidVideoSize { get; }

        bool IsEnabled { get; set; }

        bool IsContentReceived { get; }

        event EventHandler ContentReceived;
    }
}
