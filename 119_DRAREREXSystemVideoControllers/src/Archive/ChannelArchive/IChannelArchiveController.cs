using System;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Controllers.Archive.ChannelArchive
{
    /// <summary>
    /// The selected channel's archive: its timeline and time-compressor tabs and the fragment-search mode (declared
    /// nowhere; written from ChannelArchiveController and its callers, the search mode switcher and the controller
    /// manager).
    /// </summary>
    public interface IChannelArchiveController : IDisposable
    {
        IVideoChannel SelectedChannel { get; }

        event KeyValueDataEventHandler<bool, bool> SearchModeChangeRequest;

        bool IsSearchingOn { get; }

        IHorizontalTimelineController TimelineController { get; }

        void SwitchToSearchMode(IGraphicControl bottomControl, IGraphicControl rightControl);

        ModifierType GetModifierType();

        void SwitchToNormalArchiveMode();

        void TryStopTimeCompressor();
    }
}
