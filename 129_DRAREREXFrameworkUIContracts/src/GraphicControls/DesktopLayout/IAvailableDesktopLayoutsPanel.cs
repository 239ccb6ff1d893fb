/*
 * Widget contract listing desktop layouts. It is filled either from a video wall desktop with its
 * layouts or from a layout collection alone.
 */
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.DesktopLayout
{
    public interface IAvailableDesktopLayoutsPanel : IWidget
    {
        void SetVideoWallDesktop(IVideoWallVirtualDesktop videoWallVirtualDesktop, ICollection<IDesktopLayout> desktopLayouts);
        void SetAvailableDesktopLayouts(ICollection<IDesktopLayout> desktopLayouts);
    }
}
