/*
 * Button that shows a given ILayout; isActive is false when the argument is left out.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.MonitorConfiguration
{
    public interface ILayoutButton : ISimpleButton
    {
        void SetLayout(ILayout layout, bool isActive = false);
    }
}
