/*
 * A map view surface. It holds the current map, a position, an integer zoom between MinZoom and
 * MaxZoom, a size and display bounds, and the map providers and tiles behind the view. Callers set
 * a map, drag or zoom it, convert points between the view and the map, and run an animated zoom,
 * while changes come back through events.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.Map;

namespace DRAREREX.Framework.UI.Contracts.Map
{
    public interface IMapSurface : IDisposable
    {
        IMap CurrentMap { get; }

        MapRenderTransform RenderTransform { get; }
        
        bool IsSmoothZoomInProgress { get; }

        bool IsSmoothZoomAnimationRunning { get; }

        bool IsGeoMap { get; }

        Size Size { get; set; }

        PointF Position { get; set; }

        int MaxZoom { get; }

        int MinZoom { get; }

        /// <summary>
        /// Besides this setter, SetZoomForLocalPoint sets the zoom together with a point in view
        /// coordinates.
        /// </summary>
        int Zoom { get; set; }
        int LayerCount { get; }
        IEnumerable<string> Layers { get; }
        Rectangle MapDisplayBounds { get; }
        IMapProvider MapProvider { get; }
        bool IsAutoZoomRunning { get; }

        event EventHandler PositionChanged;
        event EventHandler ZoomChanged;
        event EventHandler SizeChanged;
        event EventHandler MapSet;
        event DRAREREX.Framework.Utility.DataEventHandler<Exception> MapSetFailed;
        event EventHandler RenderTransformChanged;
        event EventHandler Invalidated;
        event DRAREREX.Framework.Utility.DataEventHandler<Exception> MapLoadFailed;
        event EventHandler MapDisplayBoundsChanged;
        event EventHandler Updated;

        void Update();
        /// <summary>
        /// Takes the view size together with the map; MapSetFailed and MapLoadFailed carry an
        /// Exception as their data.
        /// </summary>
        void SetMap(IMap map, Size mapViewSize);
        /// <summary>
        /// A drag takes three calls in order: StartDrag with the mouse-down point, Drag for each
        /// move, then EndDrag.
        /// </summary>
        void StartDrag(Point mouseDown);
        void Drag(Point mouseCurrent);
        void EndDrag();

        /// <summary>
        /// These two methods convert between view-local points and map points, one in each
        /// direction.
        /// </summary>
        PointF FromLocalToMapPoint(PointF local);
        PointF FromMapPointToLocal(PointF mapPoint);
        void SetZoomForLocalPoint(int zoomValue, Point localPoint);
        PointF GetValidPosition(PointF position);

        Rectangle GetMapBounds();
        void StopAutoZoomAnimation();
        /// <summary>
        /// Animates to a target zoom and position over the given time; IsAutoZoomRunning and
        /// StopAutoZoomAnimation belong with it.
        /// </summary>
        void StartAutoZoomAnimation(int targetZoom, PointF targetPosition, float animationTime);
        void StartMapProviders();

        /// <summary>
        /// True once every map provider has started (false while there is none).
        /// </summary>
        bool IsStarted { get; }

        /// <summary>
        /// The map's providers by map id: the map's own and one per level.
        /// </summary>
        Dictionary<Guid, IMapProvider> MapProviders { get; }

        /// <summary>
        /// The tiles that cover the view of the map.
        /// </summary>
        IEnumerable<ITile> Tiles { get; }
    }
}
