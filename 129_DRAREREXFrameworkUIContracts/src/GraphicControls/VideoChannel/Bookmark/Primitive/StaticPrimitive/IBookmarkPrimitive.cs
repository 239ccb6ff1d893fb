/*
 * Disposable contract for a bookmark's drawn area, exposing its type, name and geometry with
 * settable arrow and visibility flags. UpdatePrimitiveByCurrentTime takes a playback time, and the
 * getters return the point, rectangle or ellipse for a given time point.
 */
using System;
using System.Drawing;

using Norvivio.Bl.Bookmarks;

using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.StaticPrimitive
{
    public interface IBookmarkPrimitive : IDisposable
    {
        EAreaType AreaType { get; }
        string AreaName { get; }
        Geometry Area { get; }
        bool IsArrowVisible { get; set; }
        bool IsVisible { get; set; }

        void Draw(IPrimitiveStyle style);
        void UpdateElementsLocations(Rectangle arrowOwnerRectangle);
        void UpdatePrimitiveByCurrentTime(DateTime time);
        DateTime[] GetTimePoints();
        PointF GetPoint(DateTime timePoint);
        RectangleF GetRectangle(DateTime timePoint);
        EllipsF GetEllipse(DateTime timePoint);
    }
}
