/*
 * Contract for a whole video channel widget that can be selected. It reports the frame's client
 * and bounds sizes and the video size, carries alarm, immersion and search flags, and records how
 * it links to neighbouring channels through a LinkedAlignment and a list of channel ids for each
 * side. It also exposes the zoom and export area controllers, the monitor frame, the context menu,
 * the elements presenter and the export dialog location.
 */
using System.Drawing;
using System.Collections.Generic;

using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ContextMenu;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel
{
    public interface IVideoChannelView : IWidget, ISelectableControl
    {
        Size VideoFrameClientSize { get; }
        Size VideoFrameBoundsSize { get; }
        Size VideoSize { get; }

        bool IsAlarmMode { get; set; }
        bool IsImmersion { get; set; }
        bool IsSearching { get; set; }

        bool IsAnyAround { get; }
        LinkedAlignment Alignment { get; set; }
        int LinkedMessageBoard { get; set; }
        IEnumerable<int> LeftChannels { get; set; }
        IEnumerable<int> RightChannels { get; set; }
        IEnumerable<int> TopChannels { get; set; }
        IEnumerable<int> BottomChannels { get; set; }

        IZoomController ZoomController { get; }
        IExportAreaController ExportAreaController { get; }

        IMonitorVideoFrame VideoFrame { get; }
        IContextMenu ContextMenu { get; }
        IVideoChannelElementsPresenter Elements { get; }
        IVideoChannelStyle Style { get; set; }

        void UpdatePaddings();

        float CurrentAspectRatio { get; }

        int ChannelId { get; set; }
        IPrimitiveView PrimitiveEditor { set; }
        Point ExportDialogLocation { get; }
    }
}
