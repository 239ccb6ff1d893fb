using System;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Horizontal;

namespace DRAREREX.System.Video.Controllers.Archive.ChannelArchive
{
    /// <summary>
    /// The video monitor's horizontal archive timeline (declared nowhere; written from HorizontalTimelineController
    /// and its callers, which place its view and keep it across a change of the channel's camera).
    /// </summary>
    public interface IHorizontalTimelineController : IDisposable
    {
        IHorizontalTimeline Timeline { get; }

        void BeforeChannelCameraAdapterChange();

        void AfterChannelCameraAdapterChange();
    }
}
