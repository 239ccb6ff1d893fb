/*
 * Editor widget contract for a video wall virtual desktop, given the desktop and its available
 * layouts. It raises Apply and Cancel events and exposes the desktop it holds.
 */
using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.DesktopLayout
{
    public interface IVideoWallDesktopEditor : IWidget
    {
        event EventHandler Apply;
        event EventHandler Cancel;
        IVideoWallVirtualDesktop VideoWallDesktop { get; }

        void SetVirtualDesktop(IVideoWallVirtualDesktop desktop, ICollection<IDesktopLayout> desktopLayouts);
        void SetAvailableDesktopLayouts(ICollection<IDesktopLayout> desktopLayouts);
    }
}
