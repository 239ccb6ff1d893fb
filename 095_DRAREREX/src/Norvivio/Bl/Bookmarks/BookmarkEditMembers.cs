using System.Drawing;

namespace Norvivio.Bl.Bookmarks
{
    /// <summary>
    /// What the client's bookmark editors (133 BookmarkPrimitiveEditor, BookmarkDialogController,
    /// BookmarkEditDialog) read beside the message's fields. None of it is sent to the server.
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
    }

    public sealed partial class Boundary
    {
        /// <summary>
        /// The boundary's relative x and y.
        /// </summary>
        public PointF Location => new PointF((float)X, (float)Y);
    }
}
