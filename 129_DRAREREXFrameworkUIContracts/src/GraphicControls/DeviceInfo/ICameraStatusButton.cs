/*
 * Pairs a camera status button, which holds a camera status info object and a camera style, with a
 * renderer whose Draw is passed that button to paint it.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo
{
    public interface ICameraStatusButton : ISimpleButton
    {
        ICameraStatusInfoObject InfoObject { get; set; }
        ICameraStatusButtonStyle StatusButtonStyle { get; set; }
    }

    public interface ICameraStatusButtonRenderer : IGraphicControlRenderer
    {
        void Draw(ICameraStatusButton statusButton);
    }
}
