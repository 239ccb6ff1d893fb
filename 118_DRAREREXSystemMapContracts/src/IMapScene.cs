/*
 * Central contract for the 3D map scene. It covers integer zoom and position control within zoom
 * bounds, the scene camera state and its defaults, and marker entity creation and removal by name.
 * It converts between scene points, viewport pixels and local points, holds visibility and mode
 * flags, and raises events for user input, frame timing and state changes. As a partial interface
 * that also takes both mouse support contracts, it lets callers route scene mouse input through
 * it.
 */
namespace DRAREREX.System.Map.Contracts
{
	using global::System;
	using global::System.Collections.Generic;
	using global::System.Drawing;
	using Axiom.Core;
	using Axiom.Math;
	using BusinessLayer.Contracts;
	using BusinessLayer.Contracts.LogicalObjects;
	using BusinessLayer.Contracts.Map;
	using Entities;
	using Entities.IpDeviceEquipment;
	using Framework.UI.Contracts;
	using Framework.UI.Contracts.GraphicControls;
	using Framework.UI.Contracts.GraphicControls.VideoFrame;
	using Framework.Utility;
	using Framework.Utility.Geometry;
	using DRAREREX.System.Video.Contracts.Controls.Monitor;

	public partial interface IMapScene : IMouseSupport, Framework.UI.Contracts.GraphicControls.IMouseSupport
	{
		void SetMarkerThumbnail3d(bool on);

		void ToggleBouncingStop(bool stop);

		void SetMarkerTitleVisibility(bool isVisible);

		void ToggleSwitchDisplayOfflineCameras(bool isVisible);

		/// <summary>
		/// Returns the zoom as a double, whereas MapZoom exposes it as an int.
		/// </summary>
		double GetCurrentZoom();

		/// <summary>
		/// Takes the same int zoom and PointF position types that MapZoom and MapPosition expose,
		/// setting both in one call.
		/// </summary>
		void SetMapZoomAndPosition(int zoom, PointF position);

		void ZoomMap(int zoom, Point? mouseLocation = null);

		/// <summary>
		/// Applies a CameraState either at once or animated, as the flag selects.
		/// </summary>
		void SetCameraState(CameraState state, bool animated);

		bool IsPointVisibleOnMap(Vector3 markerRelative);

		void PinToCluster(string clusterMarker, IMarkerEntity marker);

		bool ShowOfflineCameras { get; set; }

		bool IsInteriorCreated { get; }

		int MapZoom { get; }

		int MinMapZoom { get; }

		int MaxMapZoom { get; }

		int MapZoomDelta { get; }

		PointF MapPosition { get; }

		bool IsMapViewVisible { get; set; }

		bool IsVisible { get; set; }

		bool IsEnabled { get; set; }

		bool CanZoomDragMap { get; set; }

		bool IsSearchingOn { get; set; }

		bool IsStateTransitionInProgress { get; set; }

		double Width { get; }

		double Height { get; }

		double Depth { get; }

		/// <summary>
		/// Changes are reported by XkratorProjectionChanged; CreateXkratorProjectionConstraints and
		/// RemoveXkratorProjectionConstraints add and drop its constraints.
		/// </summary>
		RectangleF XkratorProjection { get; set; }

		IMapViewModeState MapViewModeState { get; set; }

		/// <summary>
		/// Read-only mode value, beside the settable MapViewModeState; MapViewModeChanged reports
		/// changes.
		/// </summary>
		MapViewMode MapViewMode { get; }

		bool IsEditMode { get; set; }

		Camera Camera { get; }

		bool IsImmersionModeFixed { get; set; }

		double DefaultSceneCameraFieldOfView { get; }

		/// <summary>
		/// The scene camera's place and turn at rest, looking at the viewport plane.
		/// </summary>
		Vector3 DefaultSceneCameraPosition { get; }

		/// <summary>
		/// Rotation that pairs with DefaultSceneCameraPosition to give the resting camera pose.
		/// </summary>
		Quaternion DefaultSceneCameraOrientation { get; }

		/// <summary>
		/// Current pose as a CameraState, the type SetCameraState takes; its IsZero is true when
		/// either Center or Orientation is zero.
		/// </summary>
		CameraState CameraState { get; }

		SceneNode MapSceneNode { get; }

		double VideoTransparency { get; set; }

		IMapVisibleArea MapVisibleArea { get; }

		IMapAnimationSettings AnimationSettings { get; }

		double MapTopViewportPosition { get; }

		bool SetInclineWithChangeBar { get; set; }

		event EventHandler DimensionsChanged;

		event EventHandler VisibilityChanged;

		event EventHandler XkratorProjectionChanged;

		event DataEventHandler<string> CameraSelected;

		event DataEventHandler<string> RequestToRemoveMarker;

		event EventHandler<InactiveCameraClickedEventArgs> InactiveCameraClicked;

		event EventHandler ZoomValueChanged;

		event EventHandler ZoomPositionChanged;

		event EventHandler MapViewModeChanged;
  
		event EventHandler StateTransitionCompleted;

		event DataEventHandler<Point> RequestToShowContextMenuForMapScene;

		event DataEventHandler<Guid> TransitionToLinkedMapRequested;

		event EventHandler<ChainedMouseEventArgs> MapImagePlaneMouseClick;

		event EventHandler<VideoCameraMarkerClickEventArgs> VideoCameraMarkerMouseClick;

		event DataEventHandler<ISceneEntity> MarkerEntityDragStarted;

		/// <summary>
		/// FrameStarted and FrameEnded share FrameTimeEventArgs with ProcessFrameStarted and
		/// ProcessFrameEnded below.
		/// </summary>
		event EventHandler<FrameTimeEventArgs> FrameStarted;

		event EventHandler<FrameTimeEventArgs> FrameEnded;

		event EventHandler VideoTransparencyChanged;

		event EventHandler MapZoomChangedByUser;

		event EventHandler MapPositionChangedByUser;

		/// <summary>
		/// Carries a camera name and an optional time, the same shape of data that
		/// PredictTrackedObjectAppearanceInCameraView works with.
		/// </summary>
		event KeyValueDataEventHandler<string, DateTime?> TrackedObjectAppearanceExpectedInCamera;
		event EventHandler ChangeBarPositionChanged;

		void CreateInterior(bool isViewingOnly, IMapView mapView);

		void RemoveAllMarkerEntities();

		void RemoveVideoCamera(string name);

		void RemoveSensor(string name);

		void RemoveRelay(string name);

		void RemoveDeviceNode(string name);

		void RemoveMarker(string name);

		void RemoveAllMapPlace();

		/// <summary>
		/// Projects a scene position to viewport pixels, returned as a Vertex.
		/// </summary>
		Vertex ProjectPointToViewportPixels(Vector3 position);

		void ProcessFrameStarted(FrameTimeEventArgs frameTimeEventArgs);

		void ProcessFrameEnded(FrameTimeEventArgs frameTimeEventArgs);

		bool ContainsMarker(string markerName);

		void AdjustZoomAndPositionForMarkers(IEnumerable<string> markers);

		void StopAutoZoomAnimation();

		VideoCameraFieldOfView GetDefaultFieldOfView();

		/// <summary>
		/// Builds a ray from the scene camera through a mouse point; such a ray can be tested with
		/// OrientedRectangle.IntersectsWith.
		/// </summary>
		Ray GetCameraToViewportRay(Point mouseLocation);

		/// <summary>
		/// Maps a scene position to an integer point in local coordinates.
		/// </summary>
		Point ConvertPositionToLocal(Vector3 position);

		/// <summary>
		/// Returns scene entities of type T, which must be a reference type implementing
		/// ISceneEntity.
		/// </summary>
		IEnumerable<T> GetEntities<T>() where T : class, ISceneEntity;

		Point GetVideoCameraNodeOffsetFromCenter();

		Point GetTransitionToLinkedMapNodeOffsetFromCenter();

		void ResizeMapPlane();

		void CreateXkratorProjectionConstraints();

		void RemoveXkratorProjectionConstraints();

		void SetSectorsVisibility(bool isVisible);

		/// <summary>
		/// Takes the tracking camera name, that camera's object track history, and an optional
		/// archive position that defaults to null.
		/// </summary>
		void PredictTrackedObjectAppearanceInCameraView(
			string trackingCameraName,
			IEnumerable<IVmdaObjectTrackingHistory> objectTrack,
			DateTime? archivePosition = null);

		/// <summary>
		/// Returns the name of the camera nearest to the named one on the given Side.
		/// </summary>
		string GetCameraNearestNeighborAt(Side side, string cameraName);

		/// <summary>
		/// Each creation method below takes the map plus a marker and returns the matching marker
		/// entity type.
		/// </summary>
		IVideoCameraMarkerEntity CreateCameraMarkerEntity(IMap map, IVideoCameraMarker marker, bool onlyViewOnArm);

		IMarkerEntity CreateEquipmentMarkerEntity(IMap map, IIpDeviceEquipmentMarker marker);

		Entities.IpDeviceEquipment.IDeviceNodeMarkerEntity CreateDeviceMarkerEntity(IMap map, IDeviceNodeMarker marker, IDevice device);

		ITransitionToLinkedMapMarkerEntity CreateTransitionToLinkedMapMarkerEntity(IMap map, ITransitionToLinkedMapMarker marker);
	}
}
