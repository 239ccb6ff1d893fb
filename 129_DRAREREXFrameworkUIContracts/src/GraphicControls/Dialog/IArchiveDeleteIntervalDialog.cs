/*
 * Time range dialog that also carries the video channels the archive deletion applies to.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Dialog
{
    public interface IArchiveDeleteIntervalDialog : ITimeRangeDialog
    {
        IVideoChannel[] Channels { get; set; }
    }
}
