using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.LocalizableResources;

namespace Norvivio.Bl.Bookmarks
{
    /// <summary>
    /// What the client's bookmark cards, list and editor (133 BookmarkView, BookmarkDataGridView,
    /// BookmarkDialogController, BookmarkEditDialog) read beside the message's fields. None of it is sent to the server.
    /// </summary>
    public sealed partial class Bookmark
    {
        /// <summary>
        /// True while the bookmark is being saved or removed; the cards block their actions meanwhile.
        /// </summary>
        public BehaviorSubject<bool> IsSuspend { get; } = new BehaviorSubject<bool>(false);

        /// <summary>
        /// The protection's storage period in whole days; 0 without one.
        /// </summary>
        public int GetStorageDays()
        {
            return StoragePeriod == null ? 0 : (int)StoragePeriod.ToTimeSpan().TotalDays;
        }

        /// <summary>
        /// The category names the card shows as tags.
        /// </summary>
        public IEnumerable<string> GetCategoriesPreview(ICameraAdapter camera)
        {
            return Categories;
        }

        /// <summary>
        /// The one line a collapsed card shows: the title, and the note after it when there is one.
        /// </summary>
        public string GetPreviewCollapsedText(ICameraAdapter camera)
        {
            return string.IsNullOrEmpty(Message) ? Title : Title + ": " + Message;
        }

        /// <summary>
        /// The collapsed card's tooltip: user, categories and note, one per line, each only when set.
        /// </summary>
        public string GetTooltipText(ICameraAdapter camera)
        {
            var lines = new List<string>();
            if (!string.IsNullOrEmpty(UserName))
                lines.Add(StringResources.BookmarkView_Bookmark_User + ": " + UserName);
            if (Categories.Any())
                lines.Add(StringResources.BookmarkView_Bookmark_Category + ": " + string.Join(", ", Categories));
            if (!string.IsNullOrEmpty(Message))
                lines.Add(StringResources.BookmarkView_Bookmark_Note + ": " + Message);
            return string.Join(global::System.Environment.NewLine, lines);
        }
    }
}
