/*
 * Extends the selectable board view with one method, SetInfo, which takes a camera status info
 * object.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;

namespace DRAREREX.System.Video.Contracts.Controls.Boards
{
    public interface ICameraStatusView : IBoardSelectableView
    {
        void SetInfo(ICameraStatusInfoObject info);
    }
}
