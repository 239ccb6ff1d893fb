using System.Drawing;

namespace Norvivio.Bl.Bookmarks
{
    /// <summary>
    /// What the client's bookmark editors (133 BookmarkPrimitiveEditor, BookmarkDialogController,
    /// BookmarkEditDialog) read beside the message's fields. None of it is sent to the server (a changed
    /// storage period only on the copy the editor sends).
    /// </summary>
    public sealed partial class Bookmark
    {
        /// <summary>
        /// A bookmark the server has not stored yet: the client makes new ones without an id.
        /// </summary>
        public bool IsNew => string.IsNullOrEmpty(Id);

        /// <summary>
        /// Set while the bookmark is open in an editor.
        /// </summary>
        public bool IsEdit { get; set; }

        /// <summary>
        /// Whether the bookmark's range holds the moment (local time), i.e. its card belongs on the frame then.
        /// </summary>
        public bool IsBookmarkVisible(global::System.DateTime time)
        {
            return !LocalTimeRange.IsEmpty() && LocalTimeRange.IsInRange(time);
        }

        /// <summary>
        /// Lengthens the protection's storage period by the seconds given (shortens it when negative).
        /// </summary>
        public void ChangeStoragePeriod(long seconds)
        {
            StoragePeriod = new Google.Protobuf.WellKnownTypes.Duration { Seconds = (StoragePeriod?.Seconds ?? 0L) + seconds };
        }
    }

    public sealed partial class Boundary
    {
        /// <summary>
        /// The boundary's relative x and y.
        /// </summary>
        public PointF Location => new PointF((float)X, (float)Y);
    }
}
