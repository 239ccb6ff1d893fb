using global::System;
using global::System.Collections.Generic;
using global::System.Drawing;
using global::System.Linq;
using global::System.Windows.Forms;
using Axiom.Math;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Map.AxiomRenderFramework.Entities;
using DRAREREX.System.Map.Contracts.Entities;
using DRAREREX.System.Video.OpenGL.Renderers;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    /// <summary>
    /// MapScene's view members, written from their callers (ControllableMapViewController, the map view mode states,
    /// LinkLineInfo, MarkerEntityAddingDragDropStrategy): the camera's incline and the top view, the scene's slide out
    /// of the view, the curtain, the camera video frames the map alone hides, keys, search results, address pins and
    /// link lines.
    /// </summary>
    public partial class MapScene
    {
        #region Incline and top view

        private bool _isTopViewOn;

        public event EventHandler TopViewChanged;

        /// <summary>
        /// The map seen from straight above when shown with the layout; a change turns the camera at once.
        /// </summary>
        public bool IsTopViewOn
        {
            get => _isTopViewOn;
            set
            {
                if (_isTopViewOn == value)
                    return;
                _isTopViewOn = value;
                if (MapViewMode == BusinessLayer.Contracts.MapViewMode.MapAndLayout)
                    SetIncline(GetCameraIncline(), 0, true, null, false);
                TopViewChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The incline (in radians: -π/2 the map faces the camera, as the scene's default camera sees it; 0 it lies
        /// along the view) the map takes while shown with the layout: facing the camera in the top view, else the
        /// incline that puts the map's top edge at the change bar (MapTopViewportPosition).
        /// </summary>
        public double GetCameraIncline() => IsTopViewOn ? -Axiom.Math.Utility.HALF_PI : getInclineForMapTop(MapTopViewportPosition);

        private double _incline = -Axiom.Math.Utility.HALF_PI;
        private double _slide;

        /// <summary>
        /// Tilts the map back about the viewport's bottom edge to the incline (the camera keeps its defaults, as
        /// SceneCameraUpdateStrategy holds them) and slides the scene down out of the view by the part of its height
        /// given (0 in place, 1 out: the closed scene). The scene runs no animation of its own, so an animated change
        /// (as one that is part of a view mode's transition) also ends at once, and onCompleted gets true; a view mode's
        /// transition then raises StateTransitionCompleted, on which the map view controller applies the mode.
        /// </summary>
        public void SetIncline(double incline, double slide, bool animated, Action<bool> onCompleted, bool isViewModeTransition)
        {
            _incline = incline;
            _slide = slide;
            placeMapSceneNode(incline, slide);
            InvalidateXkratorProjectionConstraints();
            onCompleted?.Invoke(true);
            if (isViewModeTransition)
                StateTransitionCompleted?.Invoke(this, EventArgs.Empty);
        }

        private void placeMapSceneNode(double incline, double slide)
        {
            var tilt = -(incline + Axiom.Math.Utility.HALF_PI);
            var halfHeight = Height / 2;
            MapSceneNode.Orientation = Quaternion.FromAngleAxis(tilt, Vector3.UnitX);
            MapSceneNode.Position = new Vector3(0, -halfHeight + halfHeight * global::System.Math.Cos(tilt) - slide * Height, halfHeight * global::System.Math.Sin(tilt));
        }

        /// <summary>
        /// The incline between facing the camera and lying along the view whose map top edge stands at the viewport Y
        /// given (the nearest of the two ends when none does).
        /// </summary>
        private double getInclineForMapTop(double position)
        {
            double faceOn = -Axiom.Math.Utility.HALF_PI, along = 0;
            if (MapPlane == null || MapPlane.MapImages.Count == 0)
                return faceOn;
            for (var i = 0; i < 30; i++)
            {
                var incline = (faceOn + along) / 2;
                placeMapSceneNode(incline, 0);
                if (GetXkratorBottomViewportPosition() < position)
                    faceOn = incline;
                else
                    along = incline;
            }
            placeMapSceneNode(_incline, _slide);
            return (faceOn + along) / 2;
        }

        // The map is shown with the layout, below the change bar, and no view mode's transition runs.
        private bool isMapShownWithLayout => MapViewMode == BusinessLayer.Contracts.MapViewMode.MapAndLayout && !IsTopViewOn && !IsStateTransitionInProgress;

        /// <summary>
        /// The map's images load and resize after the view mode is set: while the map is shown with the layout, its top
        /// edge is brought back to the change bar when it stands more than a pixel away.
        /// </summary>
        private void keepMapTopAtChangeBar()
        {
            if (isMapShownWithLayout
                && MapPlane != null && MapPlane.MapImages.Count > 0
                && global::System.Math.Abs(GetXkratorBottomViewportPosition() - MapTopViewportPosition) * SizeInPixels.Height > 1)
                applyInclineForMapTop();
        }

        /// <summary>
        /// Puts the map at the change bar again while it is shown with the layout (the bar moved, the view's size
        /// changed); else keeps the incline it has, for the scene's new size.
        /// </summary>
        private void applyInclineForMapTop()
        {
            if (isMapShownWithLayout)
                SetIncline(GetCameraIncline(), 0, false, null, false);
            else
                placeMapSceneNode(_incline, _slide);
        }

        #endregion

        #region Curtain and the entities the map alone hides

        private Curtain _curtain;

        /// <summary>
        /// The transparent plane above the map's top edge; made with the map plane, null before the interior exists.
        /// </summary>
        internal Curtain Curtain
        {
            get
            {
                if (_curtain == null && MapPlane != null)
                {
                    _curtain = new Curtain(this);
                    _curtain.AttachTo(MapSceneNode);
                }
                return _curtain;
            }
        }

        /// <summary>
        /// The camera video frames: they show the layout's channels, which the map alone (and the immersion) hides.
        /// </summary>
        public IEnumerable<ICameraVideoFrame> GetInvisibleEntitiesInMapOnlyMode() =>
            GetEntities<VideoCameraMarkerEntity>().Select(camera => camera.CameraVideoFrame).Where(frame => frame != null).ToList();

        /// <summary>
        /// Lets the cameras show their video frames again (each as its own state allows) or hides them.
        /// </summary>
        public void SetVisibleEntities(bool visible)
        {
            foreach (var camera in GetEntities<VideoCameraMarkerEntity>().ToList())
            {
                camera.CanShowVideoFrame = visible;
                camera.UpdateState(camera.State);
            }
        }

        #endregion

        #region Keys, search results and address pins

        /// <summary>
        /// A key pressed over the map: in edit mode Delete asks to remove the selected markers, as their delete
        /// buttons do.
        /// </summary>
        public void OnKeyDown(KeyEventArgs e)
        {
            if (!IsEditMode || e.KeyCode != Keys.Delete)
                return;
            foreach (var entity in MarkerEntities.Where(entity => entity.IsSelected && entity.IsEditable).ToList())
                RequestToRemoveMarker?.Invoke(this, new DataEventArgs<string>(entity.Name));
        }

        /// <summary>
        /// Puts the archive search results on their cameras' markers (each marker's preview shows its camera's
        /// fragments); every preview is cleared first, and null only clears. Returns the results a marker took, whose
        /// images the map then needs.
        /// </summary>
        public IEnumerable<ISearchFragmentThumbnail> ShowSearchResults(IEnumerable<ISearchFragmentThumbnail> results)
        {
            var cameras = GetEntities<VideoCameraMarkerEntity>().ToList();
            cameras.ForEach(camera => camera.AddSearchResult(null));
            if (results == null)
                return null;
            return results
                .Where(result => result.CameraAdapter != null && cameras
                    .Where(camera => camera.Name == result.CameraAdapter.Name)
                    .Select(camera => camera.AddSearchResult(result))
                    .ToList()
                    .Contains(true))
                .ToList();
        }

        /// <summary>
        /// Pins the place the address search found on the map's image plane.
        /// </summary>
        internal MapPlace CreateMapPlace(IMap map, IMapPlaceMarker marker) => addMarkerEntity(map, new MapPlace(this, marker));

        #endregion

        #region Link lines

        private LinkLineRenderer _linkLineRenderer;

        /// <summary>
        /// The marker's point in the map view (where a link line to it ends); empty when no such marker is on the map.
        /// </summary>
        public Point GetLinkPointOfMarker(Point lineStart, string markerName)
        {
            var entity = GetMarkerEntity(markerName);
            if (entity?.Node == null)
                return Point.Empty;
            return ConvertPositionToLocal(entity.Node.DerivedPosition);
        }

        /// <summary>
        /// Draws the link line through the points with the dashes of the marker's camera state (a marker that is no
        /// camera gets those of a camera not armed); LinkLineInfo's timer ends the line's animation.
        /// </summary>
        public void DrawAnimatedLinkLine(Point[] points, string markerName)
        {
            if (points == null || points.Length < 2)
                return;
            var dashImage = (GetMarkerEntity(markerName) as VideoCameraMarkerEntity)?.GetImageForLinkLine() ?? VideoCameraStyle.DefaultImageForLinkLine;
            (_linkLineRenderer ??= new LinkLineRenderer()).Draw(points, dashImage);
        }

        #endregion
    }
}
