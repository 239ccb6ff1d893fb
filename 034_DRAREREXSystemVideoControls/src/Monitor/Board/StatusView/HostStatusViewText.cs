/*
 * Text-only host status view. Each time a different info object is assigned to InfoObject, it is
 * stored, and its severity, full text and tooltip entries go to the base class's SetStatusInfo.
 * Assigning the same instance again does nothing.
 */
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo;
using DRAREREX.System.Video.Contracts.Controls.Boards;

namespace DRAREREX.System.Video.Controls.Monitor.Board.StatusView
{
    public class HostStatusViewText : BaseStatusViewText, IHostStatusView
    {
        private IHostStatusInfoObject _infoObject;

        public HostStatusViewText(IGraphicControlRenderer renderer, IGraphicControlsFactory factory) : base(renderer, factory)
        {
        }

        public IHostStatusInfoObject InfoObject
        {
            get
            {
                return _infoObject;
            }
            set
            {
                if (value == _infoObject)
                    return;

                _infoObject = value;
                SetStatusInfo(InfoObject.CommonStateSeverity, InfoObject.FullTextViewInfo, InfoObject.ToolTipInfos);
            }
        }
    }
}
