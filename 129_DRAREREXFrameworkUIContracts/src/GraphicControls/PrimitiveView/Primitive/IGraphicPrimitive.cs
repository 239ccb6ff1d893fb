/*
 * Common contract for editable shapes drawn over a video frame drawing area. A primitive holds its
 * vertices and its selection, read-only, visibility and deletability flags, and draws itself. It
 * owns hotspots, repositions them in RecalculateLocationOfHotspots, and announces additions and
 * removals through HotspotAdded and HotspotsRemoved. Mouse input arrives through ProcessMouseDown,
 * ProcessMouseMove and ProcessMouseUp. Hit testing takes a precision tolerance, and
 * GetAtomicPrimitiveFor returns the part under a point. Changes, completion, removal requests and
 * mouse capture are reported as events.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Hotspot;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive
{
    public interface IGraphicPrimitive : DRAREREX.Framework.Utility.CustomUIA.IUIAProviderSupport, IDisposable
    {
        string DisplayName { get; }
        bool IsPrimary { get; } //для многоугольника определения зоны агностика - главный. Первый прямоугольник для Af.
        bool IsSelected { set; get; }
        bool IsReadOnly { get; set; }
        bool IsCompleted { get; } //Признак завершенности примитива, т.е. в данном случае всплыл ли событие завершения.
        bool IsVisible { set; get; }

        bool IsDeletable { set; get; } //устанавливается из настроек, нужно для того, чтобы заблокировать удаление у Af

        int MinVertexCount { get; }

        /// <summary>
        /// VertexArray is settable as a whole array, while MinVertexCount is read-only and gives
        /// the vertex count limit the shape declares.
        /// </summary>
        PointF[] VertexArray { set; get; }

        IVideoFrameDrawingArea DrawingArea { set; get; }

        string ParentTypeName { get; }
        Color PrimaryColor { get; }

        RectangleF GetPrimitiveBounds();

        void RecalculateLocationOfHotspots();
        IEnumerable<IGraphicControl> GetHotspots();
        IEnumerable<IMovableHotspot> GetMovableHotspots();

        //Расширение примитивов меню
        bool HasMenu { get; set; }
        string MenuData { set; get; }

        /// <summary>
        /// OnMenuCalled and OnMenuLocationChanged take the same Point type that the MenuCalled and
        /// MenuLocationChanged events carry.
        /// </summary>
        void OnMenuCalled(Point p);
        void OnMenuLocationChanged(Point p);
        event DataEventHandler<Point> MenuCalled;
        event DataEventHandler<Point> MenuLocationChanged;

        event EventHandler PrimitiveChanged;
        event EventHandler PrimitiveCompleted;

        event EventHandler LocationAndVisibilityOfHotspotsRecalculated;

        event EventHandler RemoveRequested;
        event DataEventHandler<IGraphicControl> HotspotAdded;
        event DataEventHandler<IEnumerable<IGraphicControl>> HotspotsRemoved;
        event EventHandler IsDeletableChanged;
        event DataEventHandler<bool> MouseCapture;

        IGraphicPrimitive GetAtomicPrimitiveFor(PointF point, float precision);

        void ProcessMouseDown(ChainedMouseEventArgs e);
        void ProcessMouseMove(Point cursorLocation);
        void ProcessMouseUp(Point cursorLocation);

        void Draw();
        bool PointBelongsToPrimitive(PointF point, float precision);
        /// <summary>
        /// Move shifts the primitive by integer deltas. raiseChanged defaults to true, so a caller
        /// has to pass false explicitly to opt out.
        /// </summary>
        void Move(int dX, int dY, bool raiseChanged = true);
    }
}
