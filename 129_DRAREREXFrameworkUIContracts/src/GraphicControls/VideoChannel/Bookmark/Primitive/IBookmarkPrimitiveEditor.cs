/*
 * Widget contract that hosts bookmark views over a video frame drawing area: views are added and
 * removed, one can be set as the preview and reset, one editable primitive is installed, and
 * UpdateLocations lays them out again.
 */
using Norvivio.Bl.Bookmarks;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.EditablePrimitive;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive
{
    public interface IBookmarkPrimitiveEditor : IWidget
    {
        IVideoFrameDrawingArea DrawingArea { get; }
        bool IsAreaActive { get; set; }
        IPrimitiveStyle Style { get; }

        void Add(IBookmarkView comment);
        void Remove(IBookmarkView comment);

        void SetPreview(IBookmarkView preview);
        void SetPrimitive(IEditableBookmarkPrimitive primitive);

        void ResetPreview();

        void UpdateLocations();
    }
}
