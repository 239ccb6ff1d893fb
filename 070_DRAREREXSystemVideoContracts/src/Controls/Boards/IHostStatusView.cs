/*
 * Extends the selectable board view with a settable host status info object.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo;

namespace DRAREREX.System.Video.Contracts.Controls.Boards
{
    public interface IHostStatusView : IBoardSelectableView
    {
        IHostStatusInfoObject InfoObject { get; set; }
    }
}
