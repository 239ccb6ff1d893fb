/*
 * Contract for a selectable button that shows a video wall desktop and exposes the bounds where
 * the wall image is drawn.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using System.Drawing;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.DesktopLayout
{
    public interface IVirtualVideoWallButton : ISelectableButton
    {
        Rectangle VideoWallImageBounds { get; }
        void SetVideoWallDesktop(IVideoWallVirtualDesktop VideoWallDesktop);
    }
}
