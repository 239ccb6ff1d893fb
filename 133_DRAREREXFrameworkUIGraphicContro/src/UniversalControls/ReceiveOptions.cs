/*
 * Bundles whether a graphic control can receive, the bounds of its receive marker, and the
 * receiving control.
 */
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls
{
    public class ReceiveOptions
    {
        public bool CanReceive;
        public Rectangle ReceiveMarkerBounds;
        public IGraphicControl Receiver;
    }
}
