/*
 * Base contract for a bookmark area shape edited on a video frame. Its owner feeds it mouse down,
 * move and up points, asks it to hit-test, lay out around an arrow owner rectangle and draw with a
 * style. It raises PrimitiveChanged for listeners, loads or clears track geometry, and is
 * disposable.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using Norvivio.Bl.Bookmarks;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.StaticPrimitive;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.EditablePrimitive
{
    public interface IEditableBookmarkPrimitive : IDisposable
    {
        IVideoFrameDrawingArea DrawingArea { get; }
        DateTime FrameTime { get; set; }

        IEnumerable<ISimpleButton> Buttons { get; }
        IBookmarkPrimitive StaticPrimitive { get; }

        event EventHandler PrimitiveChanged;


        bool ContainsPoint(Point point);
        void UpdateElementsLocations(Rectangle arrowOwnerRectangle);

        void Draw(IPrimitiveStyle style);

        void MouseUpProcess(Point point);
        void MouseDownProcess(Point point);
        void MouseMoveProcess(Point point);

        void LoadTrackData(Geometry track);
        void ClearTrackData();
    }
}
