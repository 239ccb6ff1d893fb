/*
 * Graphic control contract that shows a video wall virtual desktop with its desktop layouts, or a
 * single desktop layout. It raises events carrying the monitor for drag-drop, selection, closing,
 * showing the selected camera and changing layout, plus a separate HidePanel event.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.DesktopLayout
{
    using Monitor = DRAREREX.BusinessLayer.Contracts.LogicalObjects.Monitor;

    public interface IDesktopLayoutPanel : IGraphicControl
    {
        IDesktopLayout SingleDesktopLayout { get; }
        bool IsSingleDesktopLayoutViewing { get; }
        /// <summary>
        /// Here Monitor refers to the business-layer type through the alias declared inside the
        /// namespace.
        /// </summary>
        event DataEventHandler<Pair<DragEventArgs, Monitor>> DragDropMonitor;
        event DataEventHandler<Monitor> SelectMonitor;
        event DataEventHandler<Monitor> CloseMonitor;
        event DataEventHandler<Monitor> ShowSelectedCamera;
        event DataEventHandler<Monitor> ChangeLayout;
        event EventHandler HidePanel;

        void SetVirtualDesktop(IVideoWallVirtualDesktop desktop, ICollection<IDesktopLayout> desktopLayouts);
        void SetSingleDesktopLayout(IDesktopLayout desktopLayout);
        void SetFocus(bool isFocused);
    }
}
