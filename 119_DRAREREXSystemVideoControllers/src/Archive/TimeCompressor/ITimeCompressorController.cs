using System;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Controllers.Archive.TimeCompressor
{
    /// <summary>
    /// The archive's time-compressor tab (declared nowhere; written from TimeCompressorController and the channel
    /// archive controller that opens and closes the tab and follows the objects selected in it).
    /// </summary>
    public interface ITimeCompressorController : IDisposable
    {
        event DataEventHandler<DateTime> ObjectSelected;

        void ProcessTimeCompressorTabOpening(bool useMomentQuest);

        void ProcessTimeCompressorTabClosing();
    }
}
