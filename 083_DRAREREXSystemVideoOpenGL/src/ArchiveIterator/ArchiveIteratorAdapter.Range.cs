using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.OpenGL.Model;

namespace DRAREREX.System.Video.OpenGL.ArchiveIterator
{
    public partial class ArchiveIteratorAdapter
    {
        /// <summary>
        /// Bounds the viewport's archive iterator (the older playback, VideoData.ArchiveIterator) to the range, as the
        /// older adapter did (119 BaseAlertPanelController); the archive connection plays without bounds, so a viewport
        /// without an iterator plays on as it does.
        /// </summary>
        public void ChangeArchiveRange(int internalViewportId, TimeRange range)
        {
            var archiveIterator = (_model.GetVideoData(internalViewportId) as VideoData)?.ArchiveIterator;
            if (archiveIterator != null)
            {
                CallHelper.AddTaskExceptionLogging(new ChangeRangeCommand(archiveIterator, range).ExecuteAsync());
            }
        }
    }
}
