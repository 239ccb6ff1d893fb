/*
 * Supplies the tile layers of a 2D map and converts points between local control coordinates and
 * map coordinates. A caller starts it, reads SurfaceTiles, and reacts to events such as
 * TilesUpdated, PositionChanged, ZoomChanged and MapLoadFailed. Zoom sits beside settable MinZoom
 * and MaxZoom, and dragging is split into StartDrag, Drag and EndDrag calls. The provider also
 * reports bounds, ground resolution and pixels per meter, and runs address lookups asynchronously.
 */
using GMap.NET;
using GMap.NET.Internals;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.Map;
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;

namespace DRAREREX.BusinessLayer.Contracts.Map
{
    /// <summary>
    /// Represents entity for getting map layer for the 2d maps feature.
    /// </summary>
    public interface IMapProvider : IDisposable
    {
        #region == Events ==

        /// <summary>
        /// StartCompleted uses AsyncCompletedEventArgs, whose Error and Cancelled properties can
        /// report how Start finished.
        /// </summary>
        event EventHandler<AsyncCompletedEventArgs> StartCompleted;

        event EventHandler MapTilesInvalidateRequested;

        event EventHandler PositionChanged;

        event EventHandler ZoomChanged;
        event EventHandler MapDisplayBoundsChanged;

        event EventHandler TilesUpdated;

        event DataEventHandler<Exception> MapLoadFailed;
        #endregion

        #region == Properties ==

        Guid Id { get; }
        IMap Map { get; }

        int MinZoom { get; set; }

        int MaxZoom { get; set; }

        int Zoom { get; set; }

        PointF Position { get; set; }

        Size Size { get; set; }

        IEnumerable<ITile> SurfaceTiles { get; }

        bool IsTileLoading { get; }
        int LayerCount { get; }

        bool IsStarted { get; }
        #endregion

        #region == Methods ==

        void Start();

        void Stop();

        /// <summary>
        /// FromLocalToMapPoint and FromMapPointToLocal convert in opposite directions between local
        /// control points and map points.
        /// </summary>
        PointF FromLocalToMapPoint(PointF point);

        PointF FromMapPointToLocal(PointF point);

        void SetZoomForLocalPoint(int zoom, Point localPoint);

        void StartDrag(Point mouseDown);

        void Drag(Point mouseCurrent);

        void EndDrag();

        float GetScaleTransform(int initialZoom, float zoomValue);

        ISmoothZoomPointConverter GetSmoothZoomPointConverter();

        double GetMarkersClusteringDistance();

        PointF GetValidPosition(PointF position);

        /// <summary>
        /// RectLatLng is written fully qualified because GMap.NET, also imported here, has a type
        /// of that name.
        /// </summary>
        int GetMaxZoomToFitRect(DRAREREX.Framework.UI.Utility.Map.RectLatLng rect);

        /// <summary>
        /// The three geocoding lookups each return a GeocodingResponse and let the token default.
        /// </summary>
        Task<GeocodingResponse> SuggestAddressByKeywordsAsync(string keywords, CancellationToken token = default);

        Task<GeocodingResponse> FindPositionByKeywordsAsync(string keywords, CancellationToken token = default);

        Task<GeocodingResponse> FindPositionByPlaceIdAsync(string placeId, CancellationToken token = default);
        /// <summary>
        /// Like GetScaleTransform, this takes an integer initial zoom and a float zoom value, plus
        /// a zoom point and a position offset.
        /// </summary>
        MapRenderTransform GetRenderTransform(int initialZoom, float zoomValue, PointF zoomPoint, PointF positionOffset);

        Size GetMapImagePreferredSizeAtMinZoom(int preferredWidth);

        Rectangle GetMapBounds();

        Rectangle GetMapDisplayBounds();

        double GetGroundResolution();

        double GetPixelsPerMeter();
        #endregion
    }
}
