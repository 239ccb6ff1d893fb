/*
 * Context dialog contract for a free-text alarm comment, read back through Notes, with a call to
 * focus its text field.
 */
using Norvivio.Bl.Bookmarks;
using Norvivio.Bl.Events;

using DRAREREX.Framework.UI.Contracts.GraphicControls.Dialog;
using DRAREREX.BusinessLayer.Contracts.Security;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark
{
    public interface IAlarmCommentDialog : IBaseContextDialog
    {
        string Notes { get; }
        void SetFocusOnText();
    }
}
