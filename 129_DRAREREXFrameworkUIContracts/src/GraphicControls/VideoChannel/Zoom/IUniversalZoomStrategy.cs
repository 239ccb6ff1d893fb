/*
 * Extends the zoom frame strategy with zoom and video size change events, a strategy switch chosen
 * by panomorph state, an animation stop, and a zoom that takes optional zoom and root points.
 */
using System;
using System.Drawing;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Zoom
{
    public interface IUniversalZoomStrategy : IZoomFrameStrategy
    {
        event EventHandler CurrentZoomChanged;
        event EventHandler CurrentVideoSizeChanged;

        void SetCurrentZoomStrategy(bool isPanomorphStarted);

        void StopAnimation();

        void ExecuteZoom(float zoomValue, Point? zoomPoint = null, Point? rootPoint = null);
    }
}
