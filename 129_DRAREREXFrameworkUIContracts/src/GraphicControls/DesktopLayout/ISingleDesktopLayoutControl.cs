/*
 * Widget contract that shows one desktop layout of a video wall desktop at a settable scale and
 * exposes the monitor control being dragged and its drag offset.
 */
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.DesktopLayout
{
    public interface ISingleDesktopLayoutControl : IWidget
    {
        IDesktopLayout DesktopLayout { get; }
        IWidget DraggedMonitorControl { get; }
        Point DragOffset { get; }

        void SetScale(SizeF scale);
        void SetDesktopLayout(IDesktopLayout desktopLayout, IVideoWallVirtualDesktop videoWallDesktop);
    }
}
