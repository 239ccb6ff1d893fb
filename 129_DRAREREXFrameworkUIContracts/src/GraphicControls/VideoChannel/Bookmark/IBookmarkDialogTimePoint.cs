/*
 * Widget contract for one time point in a bookmark dialog, exposing its DateTime position and
 * raising events for selection and removal requests.
 */
using System;

using Norvivio.Bl.Bookmarks;

using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.TimeBox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark
{
    public interface IBookmarkDialogTimePoint : IWidget
    {
        DateTime Position { get; }
        event EventHandler RemoveRequested;
        event EventHandler Selected;
    }
}
