/*
 * Host counterpart of the camera status button: a button holding host status data and a host
 * style, drawn by a renderer that is passed the button.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo
{
    public interface IHostStatusButton : ISimpleButton
    {
        IHostStatusInfoObject InfoObject { get; set; }
        IHostStatusButtonStyle StatusButtonStyle { get; set; }
    }

    public interface IHostStatusButtonRenderer : IGraphicControlRenderer
    {
        void Draw( IHostStatusButton statusButton );
    }
}
