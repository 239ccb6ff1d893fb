namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Archive
{
    /// <summary>
    /// The older call shape of <see cref="IArchiveTimeline.GetWidth"/> (046's root-level SideToolbarExtender), which
    /// took the layout's cell count.
    /// </summary>
    public static class ArchiveTimelineOlderExtensions
    {
        /// <summary>
        /// The timeline's width no longer depends on the cell count: its panel width.
        /// </summary>
        public static int GetWidthFor(this IArchiveTimeline timeline, int cellCount)
        {
            return timeline.GetWidth();
        }
    }
}
