/*
 * Declares a layoutable toolbar widget that holds a horizontal timeline and a time compressor
 * view, each with an open call and an active flag. The timeline is a settable property; the
 * compressor comes in through a setter method.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Horizontal;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Substrate.ArchiveToolbar
{
    public interface IArchiveToolbar : IWidget, ILayoutableContainer
    {
        bool IsTimeCompressorActive { get; }
        bool IsTimelineActive { get; }
        IHorizontalTimeline Timeline { get; set; }

        void SetTimeCompressorControl(ITimeCompressorView timeCompressor);

        void OpenTimeline();

        void OpenTimeCompressor();
        
    }
}
