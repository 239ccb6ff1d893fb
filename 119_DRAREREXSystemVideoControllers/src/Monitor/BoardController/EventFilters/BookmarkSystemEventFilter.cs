/*
 * Matches bookmark events about one subject, and names the filter from a localized template with
 * the subject's quoted friendly name filled in.
 */
using Norvivio.Bl.Events;
using EEventType = Norvivio.Bl.Events.EEventType;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController.EventFilters
{
    public sealed class BookmarkSystemEventFilter : PredefinedEventFilter
    {
        public BookmarkSystemEventFilter(ComponentRef subject)
            : base(EEventType.Bookmark, subject)
        {
        }

        protected override string GetLocalizedName()
        {
            // A missing localization key yields empty text, so the name comes back empty rather
            // than null.
            return GetLocalizationString("UserBookmarkInserted")?.Replace("{ObjectFriendlyName}", Quotes(Subject.FriendlyName));
        }
    }
}
