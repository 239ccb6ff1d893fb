/*
 * Widget contract that hosts a video wall desktop in view or edit mode, or shows a single desktop
 * layout instead. It raises events for edit, identify and pin requests, the last of which carries
 * a bool. IsEditMode and IsPinned expose the current state.
 */
using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Container;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.DesktopLayout
{
    public interface IVideoWallDesktopContainer : IWidget
    {
        bool IsEditMode { get; }
        event EventHandler Edit;
        event EventHandler<IdentifyMonitorsEventArgs> Identify;
        event DataEventHandler<bool> Pin;
        bool IsPinned { get; }

        void Close();
        void EditVideoWallDesktop(IVideoWallVirtualDesktop videoWallDesktop, ICollection<IDesktopLayout> desktopLayouts);
        void ViewVideoWallDesktop(IVideoWallVirtualDesktop videoWallDesktop, ICollection<IDesktopLayout> desktopLayouts);
        void ViewSingleDesktopLayout(IDesktopLayout desktopLayout);
    }
}
