/*
 * Widget contract for a zoom control: image strings, a hovered switch, point-to-zoom mapping and
 * showing a float move.
 */
using System;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using System.Drawing;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.PTZ
{
    public interface IVideoFramePTZZoom : IWidget
    {
        string NormalImage { set; get; }
        String HoveredImage { set; get; }
        String ArrowsUpResourceSet { set; get; }
        String ArrowsDownResourceSet { set; get; }

        float GetZoom(Point point);
        /// <summary>
        /// isCycled defaults to true.
        /// </summary>
        void ShowArrows(float move, bool isCycled = true);
        void SetHoveredState(bool isHovered);
        void ShowDirection(float move);
    }
}
