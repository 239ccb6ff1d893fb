/*
 * Simple button contract bound to one layout, which can be marked active when set, and which
 * reports a grid position used for dropping.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.DesktopLayout
{
    public interface ILayoutButton : ISimpleButton
    {
        void SetLayout(ILayout layout, bool isActive = false);
        ILayout GetLayout();
        int DropLayoutGridPosition { get; }
    }
}
