/*
 * Toolbar contract of selectable desktop layout buttons, set from a video wall desktop and changed
 * one layout at a time. Remove takes a host name instead of a layout, and events report expansion
 * and changes to the selected button.
 */
using System;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.DesktopLayout
{
    public interface IDesktopLayoutToolbar : IGraphicControl
    {
        ISelectableButton SelectedButton { get; }
        event EventHandler Expanded;
        event EventHandler SelectedButtonChanged;

        void Set(IVideoWallVirtualDesktop videoWallDesktop);
        void RemoveVideoWallVirtualDesktop();
        void Insert(IDesktopLayout desktopLayout);
        void Add(IDesktopLayout desktopLayout);
        void Update(IDesktopLayout desktopLayout);
        void Remove(string hostName);
        void DeselectButton();
    }
}
