/*
 * Widget contract for positioning: cross images, a maximum mouse error, setting a centre point,
 * and mapping points to moves.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using System.Collections.Generic;
using System.Drawing;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.PTZ
{
    public interface IVideoFramePTZPosition : IWidget
    {
        string CrossNormalImage { set; get; }
        IList<string> CrossResourceSet { set; get; }
        Point MaxAllowedMousePositioningError { get; set; }

        void ShowDirection(PointF move);
        void SetCenterPoint(Point point);
        Point GetMovePoint(Point point);
        /// <summary>
        /// isCycled defaults to true, as in the arrows widget.
        /// </summary>
        void ShowArrows(PointF move, bool isCycled=true);
    }
}
