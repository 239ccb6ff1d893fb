/*
 * Draws one video-camera marker on the map scene as a billboard that turns to face the scene
 * camera, and owns the pieces attached to it: a field-of-view sector, an optional live video
 * frame, and two columns of pinned equipment, with sensors on the right and relays on the left.
 * Changes to state, selection, hover, visibility and priority come in through the base-class hooks
 * and are passed on to the material, the sector colour, the bounce and select animations, the
 * frame's visibility and the pinned items. Pinning works in two steps: CanBeSensorPinned or
 * CanBeRelayPinned turns a dragged rectangle into a PinnedState using screen-space geometry, then
 * PinSensor or PinRelay applies it and re-lays out the column. AttachChildren creates the column
 * nodes, so pin operations depend on it having run first. GetWarpPerspective works out a
 * video-to-map perspective from the marker's immersion links and caches the result, and
 * ProjectVideoPoint reads only that cache.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Axiom.Core;
using Axiom.Math;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.BusinessLayer.Contracts.Map.Extensions;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Map.AxiomRenderFramework.Animations;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Map.Contracts.Entities;

namespace DRAREREX.System.Map.AxiomRenderFramework.Entities
{
	internal sealed class VideoCamera : MarkerEntity<IVideoCameraMarker>, IVideoCamera
	{
		/// <summary>
		/// Added to Name to build the select animation's name in getCameraSelectAnimation.
		/// </summary>
		private const string CAMERA_SELECT_ANIMATION_NAME_POSTFIX = "_Animation";

		/// <summary>
		/// These bounce settings are passed to BouncingAnimation in the constructor in this order:
		/// jump time, pause, maximum height, bounce count and bounciness.
		/// </summary>
		private const float PAUSE_BETWEEN_ANIMATIONS = 2f;

		private const float JUMP_ANIMATION_TIME = 1f;

		private const float MAX_BOUNCE_HEIGHT = 8f;

		private const int BOUNCES = 3;

		private const double BOUNCINESS = 1.4;

		/// <summary>
		/// Added to the offset computed in UpdateDeleteButtonPosition, which pulls the button 9
		/// units back on each axis from the camera's top-right corner.
		/// </summary>
		private static readonly Point _deleteButtonOffset = new Point(-9, -9);

		private static readonly Size _defaultVideoFrameSize = new Size(320, 240);

		private VideoCameraState _state;
		private IVideoCameraStyle _style;
		private readonly IMapPlane _mapPlane;
		private SceneNode _sensorColumnNode;
		private SceneNode _relayColumnNode;
		/// <summary>
		/// Holds sensors pinned straight to this camera and also sensors chained to other sensors.
		/// PinnedState.PinnedTo tells the two kinds apart.
		/// </summary>
		private readonly IList<ISensor> _pinnedSensorList;
		private readonly IList<IRelay> _pinnedRelayList;
		/// <summary>
		/// Extra lift along UpVector that SetLocalTransform adds on top of half the height.
		/// </summary>
		private float _currentBounceHeight;
		private readonly BouncingAnimation _jumpingAnimation;
		/// <summary>
		/// A forced start makes the camera bounce whatever its state. A forced stop only suppresses
		/// the bounce that alert state would cause; see startOrStopBounceAnimation.
		/// </summary>
		private bool _isBouncingStartForced;
		private bool _isBouncingStopForced;
		/// <summary>
		/// This is the requested inclination. IsVideoFrameInclined still reports inclined whenever
		/// the frame is missing, hidden or has no content yet.
		/// </summary>
		private bool _shouldBeVideoFrameInclined = true;
		private bool _onlyViewOnArm;
		/// <summary>
		/// Written by every call to GetWarpPerspective and read by ProjectVideoPoint. It is
		/// Matrix3.Zero with an empty geometry array when the warp is invalid.
		/// </summary>
		private Matrix3 _projectionTransform;
		private PointF[] _warpPerspectiveGeometry;
		/// <summary>
		/// Created lazily by getCameraSelectAnimation. It is destroyed when it completes, when
		/// frame content arrives, or on dispose.
		/// </summary>
		private CameraSelectAnimation _selectAnimation;

		public VideoCamera(IMapScene scene, IVideoCameraMarker marker, VideoCameraState state, FieldOfView fieldOfView,
			IVideoCameraStyle style, IEntityFactory entityFactory, bool onlyViewOnArm)
			: base(scene, marker, entityFactory)
		{
			_onlyViewOnArm = onlyViewOnArm;
			_state = state;
			_style = style;
			_pinnedSensorList = new List<ISensor>();
			_pinnedRelayList = new List<IRelay>();

			// Material and size are taken from the style before CreateEntity, so the entity is
			// built with its final look and size.
			SetMaterial();
			Size = _style.GetPreferredSize(this);
			SetLocalTransform();
			CreateEntity();

			// First() throws if the scene holds no IMapPlane. The plane's map image is used both
			// as the sector's drag target and as the parent for unpinned equipment.
			_mapPlane = scene.GetEntities<IMapPlane>().First();

			CameraSector = entityFactory.CreateCameraSector(Scene, Name, fieldOfView, style.GetColorForSector(this).ToColorEx(), entityFactory);
			// Wraps the map image's own drag behavior, so dragging the sector goes through
			// CameraSectorWithMapReposition.
			CameraSector.DragBehavior = new CameraSectorWithMapReposition(CameraSector, _mapPlane.MapImage.DragBehavior);
			// Starts as read-only. updateCameraSectorEditableState makes it editable only while
			// this camera is both editable and selected.
			CameraSector.IsEditable = false;
			CameraSector.MouseClick += cameraSector_MouseClick;
			CameraSector.SectorChangeButtonDragStopped += cameraSector_SectorChangeButtonDragStopped;

			CameraSector.HoveredChanged += cameraSector_HoveredChanged;
			CameraSector.PanomorphImmersiveViewEnablementChanged += cameraSector_PanomorphImmersiveViewEnablementChanged;
			CameraSector.VisibleChanged += cameraSector_VisibleChanged;

			Marker.FieldOfViewChanged += marker_FieldOfViewChanged;
			Scene.MapViewModeChanged += scene_MapViewModeChanged;

			_jumpingAnimation = new BouncingAnimation(JUMP_ANIMATION_TIME, PAUSE_BETWEEN_ANIMATIONS, this, MAX_BOUNCE_HEIGHT, BOUNCES, BOUNCINESS);
			// Evaluated at once so that a camera created in an alert state starts bouncing
			// straight away.
			startOrStopBounceAnimation();

			IsClickEventAllowedAfterDragging = true;
		}

		public ICameraSector CameraSector { get; private set; }

		public ICameraVideoFrame CameraVideoFrame { get; private set; }

		/// <summary>
		/// The new value is ignored when it equals the current one within MathHelper.FloatEqual,
		/// which skips a transform rebuild. NaN is treated as 0.
		/// </summary>
		public float CurrentBounceHeight
		{
			get { return _currentBounceHeight; }

			set
			{
				if (Single.IsNaN(value))
				{
					value = 0f;
				}

				if (MathHelper.FloatEqual(_currentBounceHeight, value))
				{
					return;
				}

				_currentBounceHeight = value;
				SetLocalTransform();
			}
		}

		/// <summary>
		/// Passes straight through to the sector, which holds the panomorph video.
		/// </summary>
		public IVideoData PanomorphVideoData
		{
			get { return CameraSector.VideoData; }
			set { CameraSector.VideoData = value; }
		}

		/// <summary>
		/// Returns null while no video frame exists.
		/// </summary>
		public IVideoData VideoFrameData
		{
			get
			{
				return CameraVideoFrame != null
					? CameraVideoFrame.VideoData
					: null;
			}

			// Null disposes the frame and unhooks its handlers. The first non-null value creates
			// the frame and wires it up, and later values only swap its data.
			set
			{
				if (value == null)
				{
					if (CameraVideoFrame != null)
					{
						CameraVideoFrame.MouseClick -= cameraVideoFrame_MouseClick;
						CameraVideoFrame.DragStopped -= cameraVideoFrame_DragStopped;
						CameraVideoFrame.SizeChanged -= cameraVideoFrame_SizeChanged;
						CameraVideoFrame.ContentReceived -= cameraVideoFrame_ContentReceived;
						CameraVideoFrame.VisibleChanged -= cameraVideoFrame_ContentReceived;
						CameraVideoFrame.Dispose();
						CameraVideoFrame = null;
					}
				}
				else
				{
					if (CameraVideoFrame == null)
					{
						CameraVideoFrame = EntityFactory.CreateCameraVideoFrame(Scene, value, this);
						CameraVideoFrame.MouseClick += cameraVideoFrame_MouseClick;
						CameraVideoFrame.DragStopped += cameraVideoFrame_DragStopped;
						CameraVideoFrame.SizeChanged += cameraVideoFrame_SizeChanged;
						CameraVideoFrame.ContentReceived += cameraVideoFrame_ContentReceived;
						// Visibility changes reuse the content handler so that inclination is
						// re-evaluated, since IsVideoFrameInclined depends on IsVisible.
						CameraVideoFrame.VisibleChanged += cameraVideoFrame_ContentReceived;
						// Without a Node yet, AttachChildren attaches the frame later.
						if (Node != null)
						{
							CameraVideoFrame.AttachTo(Node);
						}
						setCameraVideoFrameVisibility();
						CameraVideoFrame.IsInclined = IsVideoFrameInclined;
					}
					else
					{
						CameraVideoFrame.VideoData = value;
					}
				}
			}
		}

		/// <summary>
		/// Receiving content can flip IsVideoFrameInclined. A running select animation was keyed to
		/// the old inclination's sizes, so it is dropped before inclination and layout are
		/// refreshed.
		/// </summary>
		private void cameraVideoFrame_ContentReceived(object sender, EventArgs e)
		{
			destroyCameraSelectAnimation();
			updateVideoFrameInclination();
			Update();
		}

		public Size DefaultVideoFrameSize
		{
			get { return _defaultVideoFrameSize; }
		}

		public Entity SectorEntity
		{
			get { return CameraSector.Entity; }
		}

		public FieldOfView FieldOfView
		{
			get { return CameraSector.FieldOfView; }
			set { CameraSector.FieldOfView = value; }
		}

		public event DataEventHandler<VideoCameraFieldOfView> FieldOfViewChanged;
		public event DataEventHandler<CameraVideoFrameArrangement> VideoFrameArrangementChanged;

		/// <summary>
		/// Setting the same state does nothing. Otherwise the sector colour, bounce (which depends
		/// on IsAlert), frame visibility (IsArmed, IsVideoOn) and material are all refreshed.
		/// </summary>
		public VideoCameraState State
		{
			get { return _state; }

			set
			{
				if (_state == value)
				{
					return;
				}

				_state = value;

				setSectorColor();
				startOrStopBounceAnimation();

				setCameraVideoFrameVisibility();
				SetMaterial();
			}
		}

		public IVideoCameraStyle Style
		{
			get { return _style; }
			// There is no equality check, so every assignment triggers a full Update.
			set
			{
				_style = value;
				Update();
			}
		}

		protected override string SelectMaterial()
		{
			return _style.GetMaterialName(this);
		}

		protected override void UpdatePosition()
		{
			base.UpdatePosition();
			updateFieldOfView();
		}

		/// <summary>
		/// Builds a billboard transform. The lift is measured in the screen plane, rotated by the
		/// scene camera, converted back to node-relative space, and the node's own rotation is
		/// cancelled so the entity faces the camera. For example, Height 20 with bounce 3 gives a
		/// lift of 13 along the camera's up direction.
		/// </summary>
		protected override void SetLocalTransform()
		{
			Quaternion orientation = Quaternion.Identity;

			Vector3 position = UpVector*(Height/2f + _currentBounceHeight);

			// Before the node exists only the plain lift is used, with no rotation.
			if (Node != null)
			{
				Vector3 parentPosition = Scene.ProjectToScreenPlane(Node.DerivedPosition);
				Quaternion camOrientation = Scene.Camera.DerivedOrientation;

				Vector3 offPos = parentPosition + camOrientation*position;
				position = DerivedPositionToRelative(offPos);

				orientation = Node.DerivedOrientation.Inverse()*camOrientation;
				orientation.Normalize();
			}

			LocalTransform = Matrix4.Compose(position, Vector3.UnitScale, orientation);
		}

		public void PinSensor(ISensor sensor)
		{
			// For a direct pin to this camera, the existing direct pins at or above the requested
			// index move up by one to make room. This happens even when the sensor is already in
			// the list.
			if (sensor.Marker.PinnedState.PinnedTo == Marker.ComponentName)
			{
				updatePinToCameraIndexes(_pinnedSensorList
					.Where(eqp => eqp.Marker.PinnedState.PinnedTo == Marker.ComponentName), sensor.Marker.PinnedState.PinToCameraIndex);
			}

			if (!_pinnedSensorList.Contains(sensor))
			{
				_pinnedSensorList.Add(sensor);
				// Any node with this name is cleared from both columns and from the map image
				// first, so the sensor ends up under exactly one freshly created node. Chained
				// sensors also go under the sensor column.
				removeCameraEquipmentSceneNodeByName(sensor.Name);
				sensor.AttachTo(_sensorColumnNode.CreateChildSceneNode(sensor.Name));
			}

			arrangePinnedSensors();
		}

		/// <summary>
		/// Moves the sensor back onto the map image. Sensors chained directly to it become direct
		/// right-side camera pins at index 0. The rest are then renumbered 0..n-1, and the sensor
		/// itself is marked unpinned.
		/// </summary>
		public void UnpinSensor(ISensor sensor)
		{
			removeCameraEquipmentSceneNodeByName(sensor.Name);
			sensor.AttachTo(_mapPlane.MapImage.Node.CreateChildSceneNode(sensor.Name));

			// Right matches the sensor column's side; getSensorSetNodePositionX gives a positive
			// x.
			repinFromEquipmentMarkerToCameraMarker(_pinnedSensorList, sensor, PinEdge.Right);

			_pinnedSensorList.Remove(sensor);
			// OrderBy is stable, so repinned items with index 0 keep list order among any existing
			// index-0 pin.
			updatePinToCameraIndexes(_pinnedSensorList
				.Where(eqp => eqp.Marker.PinnedState.PinnedTo == Marker.ComponentName));
			sensor.Marker.PinnedState = PinnedState.Unpinned;

			arrangePinnedSensors();
		}

		/// <summary>
		/// Works like PinSensor, but on the relay list and the relay column.
		/// </summary>
		public void PinRelay(IRelay relay)
		{
			if (relay.Marker.PinnedState.PinnedTo == Marker.ComponentName)
			{
				updatePinToCameraIndexes(_pinnedRelayList
					.Where(eqp => eqp.Marker.PinnedState.PinnedTo == Marker.ComponentName), relay.Marker.PinnedState.PinToCameraIndex);
			}

			if (!_pinnedRelayList.Contains(relay))
			{
				_pinnedRelayList.Add(relay);
				removeCameraEquipmentSceneNodeByName(relay.Name);
				relay.AttachTo(_relayColumnNode.CreateChildSceneNode(relay.Name));
			}

			arrangePinnedRelays();
		}

		/// <summary>
		/// Works like UnpinSensor; relays chained to this relay become direct left-side camera
		/// pins.
		/// </summary>
		public void UnpinRelay(IRelay relay)
		{
			removeCameraEquipmentSceneNodeByName(relay.Name);
			relay.AttachTo(_mapPlane.MapImage.Node.CreateChildSceneNode(relay.Name));

			repinFromEquipmentMarkerToCameraMarker(_pinnedRelayList, relay, PinEdge.Left);

			_pinnedRelayList.Remove(relay);
			updatePinToCameraIndexes(_pinnedRelayList
				.Where(eqp => eqp.Marker.PinnedState.PinnedTo == Marker.ComponentName));
			relay.Marker.PinnedState = PinnedState.Unpinned;

			arrangePinnedRelays();
		}

		/// <summary>
		/// Returns a PinnedState for a sensor dropped at entityRect. Pinning straight to this
		/// camera is allowed only on the right edge.
		/// </summary>
		public PinnedState CanBeSensorPinned(RectangleF entityRect)
		{
			return canBeEquipmentPinned(_pinnedSensorList, entityRect, PinEdge.Right);
		}

		public PinnedState CanBeRelayPinned(RectangleF entityRect)
		{
			return canBeEquipmentPinned(_pinnedRelayList, entityRect, PinEdge.Left);
		}

		/// <summary>
		/// Calling with no argument clears the forced start. Repeating the current value does
		/// nothing.
		/// </summary>
		public void ToggleBouncing(bool start = false)
		{
			if (_isBouncingStartForced == start)
			{
				return;
			}

			_isBouncingStartForced = start;
			startOrStopBounceAnimation();
		}

		public void ToggleBouncingStop(bool stop = false)
		{
			if (_isBouncingStopForced == stop)
			{
				return;
			}

			_isBouncingStopForced = stop;
			startOrStopBounceAnimation();
		}

		/// <summary>
		/// Each read recomputes the warp and overwrites the cached projection.
		/// </summary>
		public bool IsWarpValid
		{
			get
			{
				return GetWarpPerspective().Length == 4;
			}
		}

		/// <summary>
		/// Any missing prerequisite gives an empty array and a zero matrix: no entity or node, no
		/// video data, an incomplete link list, or a failed projection. On success the result holds
		/// the four projected corners of the unit video square.
		/// </summary>
		public PointF[] GetWarpPerspective()
		{
			List<PointF> projectedVertices;
			Matrix3 projectionTransform;
			if (Entity == null || Node == null || VideoFrameData == null ||
				!Marker.ImmersionData.IsCompleteLinkList ||
				!tryGetProjectedVideoVertices(Marker.ImmersionData.Links, out projectedVertices, out projectionTransform))
			{
				_projectionTransform = Matrix3.Zero;
				_warpPerspectiveGeometry = new PointF[0];
			}
			else
			{
				_projectionTransform = projectionTransform;
				_warpPerspectiveGeometry = projectedVertices.ToArray();
			}
			return _warpPerspectiveGeometry;
		}

		/// <summary>
		/// Uses only the cache from the last GetWarpPerspective or IsWarpValid call. When that
		/// cache does not hold four points, it logs and asserts, then returns PointF.Empty.
		/// </summary>
		public PointF ProjectVideoPoint(PointF videoPoint)
		{
			bool operationIsPossible = _warpPerspectiveGeometry != null && _warpPerspectiveGeometry.Length == 4;
			Guard.LogAndAssert(operationIsPossible, "[VideoCamera] Cannot project a video point. Warp perspective is invalid.");

			return operationIsPossible
				? ImmersionModeHelper.ProjectPointRelative(videoPoint, _projectionTransform)
				: PointF.Empty;
		}

		/// <summary>
		/// Returns true for any two locations, so the distance between press and release never
		/// stops a click.
		/// </summary>
		public override bool MouseClickDistanceMet(Point currentMouseLocation,
			Point mouseDownLocation)
		{
			return true;
		}

		public override void ProcessMouseDown(ChainedMouseEventArgs e)
		{
			base.ProcessMouseDown(e);

			if (e.Button == MouseButtons.Left)
			{
				// Left-button capture is paired with ReleaseMouse in ProcessMouseUp.
				CaptureMouse();
			}
		}

		public override void ProcessMouseUp(ChainedMouseEventArgs e)
		{
			base.ProcessMouseUp(e);

			// Hover is set again if the pointer is still over the camera on release.
			if (ContainsPoint(e.Location))
			{
				IsHovered = true;
			}

			if (e.Button == MouseButtons.Left)
			{
				ReleaseMouse();
			}
		}

		/// <summary>
		/// The column nodes are created here. PinSensor, PinRelay,
		/// removeCameraEquipmentSceneNodeByName and the layout code all use them, so those need
		/// this to have run.
		/// </summary>
		protected override void AttachChildren()
		{
			base.AttachChildren();
			CameraSector.AttachTo(Node);
			_sensorColumnNode = Node.CreateChildSceneNode();
			_relayColumnNode = Node.CreateChildSceneNode();

			if (CameraVideoFrame != null)
			{
				CameraVideoFrame.AttachTo(Node);
			}
		}

		/// <summary>
		/// Visibility is passed to every pinned item before the frame is re-evaluated. The sector
		/// also stays visible while its panomorph immersive view is on.
		/// </summary>
		protected override void OnVisibleChanged()
		{
			setCameraSectorVisibility();

			foreach (IRelay relay in _pinnedRelayList)
			{
				relay.IsVisible = IsVisible;
			}
			foreach (ISensor sensors in _pinnedSensorList)
			{
				sensors.IsVisible = IsVisible;
			}

			setCameraVideoFrameVisibility();

			base.OnVisibleChanged();
		}

		private void setCameraSectorVisibility()
		{
			if (CameraSector != null)
			{
				// Keeps the sector visible when the camera is hidden but the sector's immersive
				// view is enabled.
				CameraSector.IsVisible = IsVisible || CameraSector.IsPanomorphImmersiveViewEnabled;
			}
		}

		/// <summary>
		/// Column positions come from the camera node's derived position, so they are refreshed
		/// whenever that position changes.
		/// </summary>
		protected override void OnNodeUpdatedFromParent()
		{
			updateEquipmentColumnNodes();

			base.OnNodeUpdatedFromParent();
		}

		/// <summary>
		/// The material and sector flags read IsSelected first. Bounce runs after the base call
		/// because selection suppresses alert bouncing, and the select animation then grows or
		/// shrinks the camera.
		/// </summary>
		protected override void OnSelectedChanged()
		{
			SetMaterial();

			updateCameraSectorEditableState();
			updateCameraSectorSelectedState();
			setCameraVideoFrameVisibility();

			base.OnSelectedChanged();

			startOrStopBounceAnimation();
			startSelectAnimation();
		}

		protected override void OnHoveredChanged()
		{
			CameraSector.IsHovered = IsHovered;
			base.OnHoveredChanged();

			startOrStopBounceAnimation();
		}

		protected override void OnSizeChanged()
		{
			updateEquipmentColumnNodes();

			base.OnSizeChanged();
		}

		/// <summary>
		/// Sector visibility is checked again after the base handler has updated the editable
		/// state.
		/// </summary>
		protected override void OnEditableChanged()
		{
			updateCameraSectorEditableState();
			base.OnEditableChanged();

			updateCameraSectorVisibility();
		}

		protected override void OnEnabledChanged()
		{
			CameraSector.IsEnabled = IsEnabled;
			if (CameraVideoFrame != null)
			{
				CameraVideoFrame.IsEnabled = IsEnabled;
			}

			base.OnEnabledChanged();
		}

		/// <summary>
		/// Places the delete button at the camera's top-right corner in the screen plane, facing
		/// the camera. For example, with button width 16 and Width 32, x is 8 + 16 - 9 = 15, and y
		/// is half the button height plus Height minus 9.
		/// </summary>
		protected override void UpdateDeleteButtonPosition()
		{
			if (Node == null || DeleteButton == null)
			{
				return;
			}

			var position = Scene.ProjectToScreenPlane(Node.DerivedPosition);
			var offset = new Vector3(DeleteButton.Width/2f + Width/2f + _deleteButtonOffset.X,
				DeleteButton.Height/2f + Height + _deleteButtonOffset.Y, 0);

			Vector3 newPosition = position + Scene.Camera.DerivedOrientation*offset;
			Quaternion camOrientation = Scene.Camera.DerivedOrientation;

			Vector3 offPos = DerivedPositionToRelative(newPosition);
			Quaternion orientation = Node.DerivedOrientation.Inverse()*camOrientation;
			orientation.Normalize();

			DeleteButton.LocalTransform = Matrix4.Compose(offPos, Vector3.UnitScale, orientation);
		}

		/// <summary>
		/// Pinned items, the sector and the frame all take this camera's priority.
		/// </summary>
		protected override void OnPriorityChanged()
		{
			setPinnedSensorsPriority();
			setPinnedRelaysPriority();

			CameraSector.Priority = Priority;

			if (CameraVideoFrame != null)
			{
				CameraVideoFrame.Priority = Priority;
			}
			base.OnPriorityChanged();
		}

		protected override void OnRenderQueueGroupChanged()
		{
			setPinnedSensorsRenderQueueGroup();
			setPinnedRelaysRenderQueueGroup();
			base.OnRenderQueueGroupChanged();
		}

		protected override Point[] GetBoundingAreaVertices()
		{
			return Style.GetBoundingAreaVertices(this);
		}

		protected override SizeF GetPreferredSize(SizeF proposedSize)
		{
			return ApplySizeConstraints(Style.GetPreferredSize(this));
		}

		/// <summary>
		/// The style's vertices are given at its preferred size and scaled to the current size. A
		/// preferred width of 40 with Width 60 scales x by 1.5.
		/// </summary>
		protected override void SetupBoundingAreaVertices()
		{
			Matrix4 transform = GetGeometryTransform();
			Point[] vertices = GetBoundingAreaVertices();
			SizeF preferredSize = Style.GetPreferredSize(this);
			var scale = new Vector2((Real) (Width/preferredSize.Width), (Real) (Height/preferredSize.Height));

			BoundingArea.Vertices = vertices.Select(point =>
				transform.TransformAffine(new Vector3(point.X*scale.x, point.Y*scale.y, 0)))
				.ToArray();
		}

		/// <summary>
		/// The camera bounces when a start is forced, or when it is in alert and not selected, not
		/// hovered and not force-stopped.
		/// </summary>
		private void startOrStopBounceAnimation()
		{
			if (_isBouncingStartForced || (_state.IsAlert && !IsSelected && !IsHovered && !_isBouncingStopForced))
			{
				_jumpingAnimation.Start();
			}
			else
			{
				_jumpingAnimation.Stop();
			}
		}

		/// <summary>
		/// Getting the animation creates it if needed; the same instance plays either direction.
		/// </summary>
		private void startSelectAnimation()
		{
			if (IsSelected)
			{
				getCameraSelectAnimation().StartSelect();
			}
			else
			{
				getCameraSelectAnimation().StartDeselect();
			}
		}

		private void setPinnedRelaysPriority()
		{
			foreach (IRelay relay in _pinnedRelayList)
			{
				relay.Priority = Priority;
			}
		}

		private void setPinnedSensorsPriority()
		{
			foreach (ISensor sensor in _pinnedSensorList)
			{
				sensor.Priority = Priority;
			}
		}

		private void setPinnedRelaysRenderQueueGroup()
		{
			foreach (IRelay relay in _pinnedRelayList)
			{
				relay.RenderQueueGroup = RenderQueueGroup;
			}
		}

		private void setPinnedSensorsRenderQueueGroup()
		{
			foreach (ISensor sensor in _pinnedSensorList)
			{
				sensor.RenderQueueGroup = RenderQueueGroup;
			}
		}

		/// <summary>
		/// The style picks the colour from this camera, so state and hover changes call this again.
		/// </summary>
		private void setSectorColor()
		{
			CameraSector.BackgroundColor = _style.GetColorForSector(this).ToColorEx();
		}

		/// <summary>
		/// Copying the handler to a local avoids a race with unsubscription between the null check
		/// and the call.
		/// </summary>
		private void onFieldOfViewChanged(VideoCameraFieldOfView newFieldOfView)
		{
			DataEventHandler<VideoCameraFieldOfView> handler = FieldOfViewChanged;

			if (handler != null)
			{
				handler(this, new DataEventArgs<VideoCameraFieldOfView>(newFieldOfView));
			}
		}

		private void onVideoFrameArrangementChanged(CameraVideoFrameArrangement newArrangement)
		{
			DataEventHandler<CameraVideoFrameArrangement> handler = VideoFrameArrangementChanged;

			if (handler != null)
			{
				handler(this, new DataEventArgs<CameraVideoFrameArrangement>(newArrangement));
			}
		}

		private void arrangePinnedSensors()
		{
			arrangeEquipmentColumn(_pinnedSensorList, _sensorColumnNode, getSensorSetNodePositionX);
		}

		private void arrangePinnedRelays()
		{
			arrangeEquipmentColumn(_pinnedRelayList, _relayColumnNode, getRelaySetNodePositionX);
		}

		/// <summary>
		/// Looks for the name in both columns and the map image, since an item may sit under any of
		/// them.
		/// </summary>
		private void removeCameraEquipmentSceneNodeByName(string name)
		{
			if (_relayColumnNode.HasChild(name))
			{
				_relayColumnNode.RemoveAndDestroyChild(name);
			}
			if (_sensorColumnNode.HasChild(name))
			{
				_sensorColumnNode.RemoveAndDestroyChild(name);
			}
			if (_mapPlane.MapImage.Node.HasChild(name))
			{
				_mapPlane.MapImage.Node.RemoveAndDestroyChild(name);
			}
		}


		/// <summary>
		/// Renumbers in current index order to 0..n-1. For example, indexes 0, 2 and 3 become 0, 1
		/// and 2.
		/// </summary>
		private void updatePinToCameraIndexes<T>(IEnumerable<T> equipmentList) where T : class, IMarkerEntity<IIpDeviceEquipmentMarker>
		{
			int index = 0;
			foreach (T equipment in equipmentList.OrderBy(eqp => eqp.Marker.PinnedState.PinToCameraIndex))
			{
				equipment.Marker.PinnedState.PinToCameraIndex = index;
				index++;
			}
		}

		/// <summary>
		/// Frees the slot at insertedIndex. Inserting at 1 into 0, 1, 2 gives 0, 2, 3.
		/// </summary>
		private void updatePinToCameraIndexes<T>(IEnumerable<T> equipmentList, int insertedIndex) where T : class, IMarkerEntity<IIpDeviceEquipmentMarker>
		{
			foreach (T equipment in equipmentList.Where(eqp => eqp.Marker.PinnedState.PinToCameraIndex >= insertedIndex))
			{
				equipment.Marker.PinnedState.PinToCameraIndex++;
			}
		}

		/// <summary>
		/// Only items chained directly to the entity are repinned, one level down. They all get
		/// index 0 on cameraSide.
		/// </summary>
		private void repinFromEquipmentMarkerToCameraMarker<T>(IEnumerable<T> equipmentList, T entity, PinEdge cameraSide)
			where T : class, IMarkerEntity<IIpDeviceEquipmentMarker>
		{
			foreach (T eqp in equipmentList.Where(eqp => eqp.Marker.PinnedState.PinnedTo == entity.Marker.ComponentName))
			{
				eqp.Marker.PinnedState = new PinnedState(Marker.ComponentName, cameraSide, 0);
			}
		}

		/// <summary>
		/// Direct pins are stacked upward from the bottom margin, highest index first, so index 0
		/// ends up on top. For example, with heights of 10, a vertical margin of 4 and a bottom
		/// margin of 2, indexes 2, 1 and 0 land at y 2, 16 and 30. Chained items are handled in
		/// increasing Distance so each parent is placed before its children. A chained item whose
		/// parent is not in this list keeps its old position.
		/// </summary>
		private void arrangeEquipmentColumn<T>(IList<T> equipmentList, SceneNode equipmentColumnNode,
			Func<float, float> positionXCalculator) where T : class, IMarkerEntity<IIpDeviceEquipmentMarker>
		{
			if (equipmentList.Count == 0)
			{
				return;
			}

			updateEquipmentColumnNode(equipmentList, equipmentColumnNode, positionXCalculator);

			float nextY = _style.PinnedEquipmentMarkerMargin.Bottom;
			foreach (T equipment in equipmentList.Where(eqp => eqp.Marker.PinnedState.PinnedTo == Marker.ComponentName)
				.OrderByDescending(eqp => eqp.Marker.PinnedState.PinToCameraIndex))
			{
				equipment.Node.Position = new Vector3(0, nextY, 0);
				nextY += equipment.Height + _style.PinnedEquipmentMarkerMargin.Vertical;
			}

			foreach (T equipment in
				equipmentList.Where(eqp => eqp.Marker.PinnedState.PinnedTo != Marker.ComponentName)
					.OrderBy(mrk => mrk.Marker.PinnedState.Distance))
			{
				T pinnedTo = equipmentList.FirstOrDefault(eq => eq.Marker.ComponentName == equipment.Marker.PinnedState.PinnedTo);
				if (pinnedTo == null)
				{
					continue;
				}

				Vector3 newPosition = pinnedTo.Node.Position;
				// The multipliers from PinnedState choose which side of the parent the item goes,
				// moving by one item size plus the margin.
				newPosition.x += (equipment.Width + _style.PinnedEquipmentMarkerMargin.Horizontal) * equipment.Marker.PinnedState.GetHorizontalMultiplier();
				newPosition.y += (equipment.Height + _style.PinnedEquipmentMarkerMargin.Vertical) * equipment.Marker.PinnedState.GetVerticalMultiplier();

				equipment.Node.Position = newPosition;
			}

			// Pushes the new child positions through the whole node subtree.
			Node.Update(true, true);
		}

		/// <summary>
		/// Centres the column's direct pins on getCenterHeight, clamps the bottom at 0, then shifts
		/// down by half the camera height. For example, a centre of 30 and a total of 80 gives -10,
		/// clamped to 0, then minus Height/2. The width counts every item, but the height counts
		/// only direct pins.
		/// </summary>
		private void updateEquipmentColumnNode<T>(IList<T> equipmentList, SceneNode equipmentColumnNode,
			Func<float, float> positionXCalculator) where T : class, IMarkerEntity<IIpDeviceEquipmentMarker>
		{
			if (equipmentList.Count == 0)
			{
				return;
			}

			float maxWidth = equipmentList.Max(marker => marker.Width);
			float totalHeight = equipmentList.Where(eqp => eqp.Marker.PinnedState.PinnedTo == Marker.ComponentName)
				.Sum(marker => marker.Height);
			totalHeight  += _style.PinnedEquipmentMarkerMargin.Vertical*equipmentList.Count(eqp => eqp.Marker.PinnedState.PinnedTo == Marker.ComponentName);

			float positionX = positionXCalculator(maxWidth);
			float positionY = getCenterHeight() - totalHeight/2f;
			positionY = Math.Max(0, positionY) - Height/2f;

			// Set in derived (world) space and rotated with the scene camera, so the column stays
			// level on screen like the billboard.
			equipmentColumnNode.DerivedPosition = Entity.ParentNode.DerivedPosition + Scene.Camera.DerivedOrientation*new Vector3(positionX, positionY, 0);
			equipmentColumnNode.DerivedOrientation = Scene.Camera.DerivedOrientation;
		}

		private void updateEquipmentColumnNodes()
		{
			updateEquipmentColumnNode(_pinnedSensorList, _sensorColumnNode, getSensorSetNodePositionX);
			updateEquipmentColumnNode(_pinnedRelayList, _relayColumnNode, getRelaySetNodePositionX);
		}

		/// <summary>
		/// Places the relay column left of the camera. With Width 40, a right margin of 4 and relay
		/// width 20, x is -(20 + 4 + 10) = -34.
		/// </summary>
		private float getRelaySetNodePositionX(float relayWidth)
		{
			return -(Width/2f + _style.PinnedEquipmentMarkerMargin.Right + relayWidth/2f);
		}

		/// <summary>
		/// Mirrors the relay formula to the right, using the left margin.
		/// </summary>
		private float getSensorSetNodePositionX(float sensorWidth)
		{
			return Width/2f + _style.PinnedEquipmentMarkerMargin.Left + sensorWidth/2f;
		}

		/// <summary>
		/// Scales the style's centre height by the ratio of current height to style height. A
		/// centre of 20 at a style height of 60, with Height 90, gives 30.
		/// </summary>
		private float getCenterHeight()
		{
			SizeF styleSize;
			float styleHeight;
			if (IsSelected)
			{
				styleSize = IsVideoFrameInclined ? _style.SelectedInclinedSize : _style.SelectedNonInclinedSize;
				styleHeight = IsVideoFrameInclined ? _style.SelectedInclinedStateCenterHeight : _style.SelectedNonInclinedStateCenterHeight;
			}
			else
			{
				styleSize = IsVideoFrameInclined ? _style.NormalInclinedSize : _style.NormalNonInclinedSize;
				styleHeight = IsVideoFrameInclined ? _style.NormalInclinedStateCenterHeight : _style.NormalNonInclinedStateCenterHeight;
			}
			return styleHeight / styleSize.Height * Height;
		}

		private void updateFieldOfView()
		{
			FieldOfView = Scene.ConvertToFieldOfView(Marker.FieldOfView);
			updateCameraSectorVisibility();
		}

		/// <summary>
		/// Hides the sector when its radius is not correct for the direction, except in
		/// DigitalZoomImmersive mode.
		/// </summary>
		private void updateCameraSectorVisibility()
		{
			if (CameraSector.IsFovRadiusCorrect(FieldOfView.Direction) || Scene.MapViewMode == MapViewMode.DigitalZoomImmersive)
			{
				setCameraSectorVisibility();
				return;
			}

			CameraSector.IsVisible = false;
		}

		/// <summary>
		/// Tries a direct pin beside the camera first. If that fails, it tries chaining to the
		/// nearest equipment that is not being dragged. Direct camera pins refuse top and bottom
		/// chains because the column stacking uses that space. A chain is one Distance further than
		/// its parent.
		/// </summary>
		private PinnedState canBeEquipmentPinned<T>(IEnumerable<T> equipmentList, RectangleF entityRect, PinEdge cameraSide)
			where T : class, ISprite, IMarkerEntity<IIpDeviceEquipmentMarker>
		{
			if (checkPinToCamera(entityRect, cameraSide))
			{
				int index = findIndexForPinToCamera(equipmentList.Where(eqp => eqp.Marker.PinnedState.PinnedTo == Marker.ComponentName), entityRect);
				return new PinnedState(Marker.ComponentName, cameraSide, 0){PinToCameraIndex = index};
			}

			T equipment = getNearestEquipmentMarker(equipmentList, entityRect.Location);
			if (equipment != null)
			{
				PinEdge nearestEdge = getNearestEdge(equipment, entityRect.Location);
				if ((equipment.Marker.PinnedState.PinnedTo == Marker.ComponentName &&
					(nearestEdge == PinEdge.Top || nearestEdge == PinEdge.Bottom)
					))
				{
					return PinnedState.Unpinned;
				}
				if (canBePinnedToEdge(equipmentList, equipment, nearestEdge, entityRect))
				{
					return new PinnedState(equipment.Marker.ComponentName, nearestEdge,
						equipment.Marker.PinnedState.Distance + 1);
				}
			}

			return PinnedState.Unpinned;
		}

		/// <summary>
		/// Compares entityRect.Y with the projected centre Y of each direct pin, skipping any being
		/// dragged. The nearest centre at or below that Y gives its index + 1; otherwise the
		/// nearest centre above gives its own index; with none it returns 0. For centres at Y 100
		/// (index 0) and 140 (index 1), Y 120 gives 1.
		/// </summary>
		private int findIndexForPinToCamera<T>(IEnumerable<T> equipmentList, RectangleF entityRect)
			where T : class, ISprite, IMarkerEntity<IIpDeviceEquipmentMarker>
		{
			float minAbove = Single.MaxValue;
			T equipmentOnTop = null;
			float minBottom = Single.MaxValue;
			T equipmentOnBottom = null;

			foreach (T equipment in equipmentList.Where(eqp => !eqp.DragBehavior.IsDragStarted))
			{
				var projectedPosition = getEntityProjectCenter(equipment);
				float distance = entityRect.Y - projectedPosition.Y;
				if (distance >= 0)
				{
					if (distance < minAbove)
					{
						minAbove = distance;
						equipmentOnBottom = equipment;
					}
				}
				else
				{
					if (-distance < minBottom)
					{
						minBottom = -distance;
						equipmentOnTop = equipment;
					}
				}
			}
			if (equipmentOnTop == null && equipmentOnBottom == null)
			{
				return 0;
			}
			if (equipmentOnBottom == null && equipmentOnTop != null)
			{
				return equipmentOnTop.Marker.PinnedState.PinToCameraIndex;
			}
			return equipmentOnBottom.Marker.PinnedState.PinToCameraIndex + 1;
		}

		/// <summary>
		/// Refuses the edge equal to GetOppositeEdge of the target's own pin edge, and any edge
		/// already taken by another item that is not being dragged. Left and right need |dx| in
		/// [target width, target width + rect width] with Y strictly inside the target's height.
		/// Top and bottom need |dy| in [h/2, 1.5h] with X strictly inside the target's width.
		/// </summary>
		private bool canBePinnedToEdge<T>(IEnumerable<T> equipmentList, T equipment, PinEdge edge, RectangleF entityRect)
		where T : ISprite, IMarkerEntity<IIpDeviceEquipmentMarker>
		{
			if (!PinnedState.GetOppositeEdge(equipment.Marker.PinnedState.PinnedToEdge).Equals(edge))
			{
				if (equipmentList.Where(eqp => !eqp.DragBehavior.IsDragStarted)
					.Where(eqp => eqp.Marker.PinnedState.PinnedTo == equipment.Marker.ComponentName &&
						eqp.Marker.PinnedState.PinnedToEdge == edge).Any())
				{
					// the selected edge is not free
					return false;
				}

				var entityPosition = getEntityProjectCenter(equipment);

				if (edge == PinEdge.Left || edge == PinEdge.Right)
				{
					float distance = Math.Abs(entityPosition.X - entityRect.X);
					float minDistance = entityPosition.Width;
					float maxDistance = minDistance + entityRect.Width;
					float minY = entityPosition.Y - entityPosition.Height/2;
					float maxY = entityPosition.Y + entityPosition.Height/2;

					return distance.FloatCompare(minDistance) >= 0 &&
							distance.FloatCompare(maxDistance) <= 0 &&
							entityRect.Y.FloatCompare(minY) > 0 &&
							entityRect.Y.FloatCompare(maxY) < 0;
				}

				if (edge == PinEdge.Top || edge == PinEdge.Bottom)
				{
					var distance = Math.Abs(entityPosition.Y - entityRect.Y);
					float minDistance = entityPosition.Height/2;
					float maxDistance = minDistance + entityPosition.Height;
					float minX = entityPosition.X - entityPosition.Width/2;
					float maxX = entityPosition.X + entityPosition.Width/2;

					return distance.FloatCompare(minDistance) >= 0 &&
							distance.FloatCompare(maxDistance) <= 0 &&
							entityRect.X.FloatCompare(minX) > 0 &&
							entityRect.X.FloatCompare(maxX) < 0;
				}
			}
			return false;
		}

		/// <summary>
		/// Measures the distance to the midpoint of each of the four sides. On ties, vertical wins
		/// over horizontal, Right wins over Left, and Bottom wins over Top.
		/// </summary>
		private PinEdge getNearestEdge(IMarkerEntity<IIpDeviceEquipmentMarker> equipment, PointF entityCenter)
		{
			RectangleF entityPos = getEntityProjectCenter(equipment);

			var targetUp = new PointF(entityPos.X, entityPos.Y - entityPos.Height/2);
			var distanceUp = getLenghtBetweenTwoPoints(targetUp, entityCenter);

			var targetDown = new PointF(entityPos.X, entityPos.Y + entityPos.Height/2);
			var distanceDown = getLenghtBetweenTwoPoints(targetDown, entityCenter);

			var targetLeft = new PointF(entityPos.X - entityPos.Width/2, entityPos.Y);
			var distanceLeft = getLenghtBetweenTwoPoints(targetLeft, entityCenter);

			var targetRight = new PointF(entityPos.X + entityPos.Width/2, entityPos.Y);
			var distanceRight = getLenghtBetweenTwoPoints(targetRight, entityCenter);

			double minHorizontal = Math.Min(distanceLeft, distanceRight);
			var nearestHorizontal = distanceLeft < distanceRight? PinEdge.Left : PinEdge.Right;
			double minVertical = Math.Min(distanceUp, distanceDown);
			var nearestVertical = distanceUp < distanceDown? PinEdge.Top : PinEdge.Bottom;

			return minHorizontal < minVertical
				? nearestHorizontal
				: nearestVertical;
		}

		/// <summary>
		/// Returns default(T) when the list is empty or every item is being dragged. The caller
		/// checks for null.
		/// </summary>
		private T getNearestEquipmentMarker<T>(IEnumerable<T> equipmentList, PointF entityCenter)
		where T : ISprite, IMarkerEntity<IIpDeviceEquipmentMarker>
		{
			T nearestMarker = default(T);
			double minDistance = double.MaxValue;

			foreach (T equipment in equipmentList.Where(eqp => !eqp.DragBehavior.IsDragStarted))
			{
				RectangleF projectedEntityPosition = getEntityProjectCenter(equipment);

				double distance = getLenghtBetweenTwoPoints(projectedEntityPosition.Location, entityCenter);

				if (distance < minDistance)
				{
					minDistance = distance;
					nearestMarker = equipment;
				}
			}

			return nearestMarker;
		}

		/// <summary>
		/// |dx| must be strictly between half the camera's width and that plus the rect width, on
		/// the requested side, with Y inside the camera's height inclusively. For a camera centred
		/// at X 200 with width 40, a right pin needs X in (220, 220 + rect width).
		/// </summary>
		private bool checkPinToCamera(RectangleF entityRect, PinEdge pinEdge)
		{
			var cameraPos = getEntityProjectCenter(this);

			float distance = Math.Abs(cameraPos.X - entityRect.X);
			float halfWidth = cameraPos.Width/2;

			return distance.FloatCompare(halfWidth) > 0 &&
					distance.FloatCompare(halfWidth + entityRect.Width) < 0 &&
					pointHorizontalSide(cameraPos, entityRect.Location) == pinEdge &&
					entityRect.Y.FloatCompare(cameraPos.Y - cameraPos.Height/2) >= 0 &&
					entityRect.Y.FloatCompare(cameraPos.Y + cameraPos.Height/2) <= 0;
		}

		/// <summary>
		/// The returned rectangle's X and Y are treated as the projected centre by every caller,
		/// which offsets from them by half the width and height.
		/// </summary>
		private RectangleF getEntityProjectCenter(ISprite entity)
		{
			Vector3 entityPosition = entity.Entity.ParentNode.DerivedPosition;
			return Scene.ProjectRectangleToViewport((float)entityPosition.x, (float)entityPosition.y,
				(float)entityPosition.z, entity.Width, entity.Height);
		}

		private double getLenghtBetweenTwoPoints(PointF firstPoint, PointF secondPoint)
		{
			float x = firstPoint.X - secondPoint.X;
			float y = firstPoint.Y - secondPoint.Y;

			return Math.Sqrt(x*x + y*y);
		}

		/// <summary>
		/// Returns Center when the point lies within the span or exactly on an edge.
		/// </summary>
		private static PinEdge pointHorizontalSide(RectangleF entityRect, PointF testPoint)
		{
			float difLeft = testPoint.X - (entityRect.X - entityRect.Width/2);
			float difRight = testPoint.X - (entityRect.X + entityRect.Width/2);

			if (difLeft > 0 && difRight > 0)
			{
				return PinEdge.Right;
			}

			if (difLeft < 0 && difRight < 0)
			{
				return PinEdge.Left;
			}

			return PinEdge.Center;
		}

		private void updateCameraSectorEditableState()
		{
			CameraSector.IsEditable = IsEditable && IsSelected;
		}

		private void updateCameraSectorSelectedState()
		{
			CameraSector.IsSelected = IsSelected;
		}

		private void setCameraVideoFrameVisibility()
		{
			if (CameraVideoFrame != null)
			{
				// The frame shows only when the sector is visible, video is on, and, if
				// onlyViewOnArm is set, the camera is armed.
				CameraVideoFrame.IsVisible = CameraSector.IsVisible && (!_onlyViewOnArm || _state.IsArmed) && _state.IsVideoOn;
				UpdateTitleLabelPosition();
			}
		}

		private void cameraSector_MouseClick(object sender, ChainedMouseEventArgs e)
		{
			OnMouseClick(e);
		}

		private void cameraVideoFrame_MouseClick(object sender, ChainedMouseEventArgs e)
		{
			OnMouseClick(e);
		}

		private void cameraVideoFrame_SizeChanged(object sender, EventArgs e)
		{
			OnNodeUpdatedFromParent();
		}

		/// <summary>
		/// Saves the frame's final incline, angle and distance on the marker, then announces them.
		/// </summary>
		private void cameraVideoFrame_DragStopped(object sender, EventArgs e)
		{
			var newArrangement = new CameraVideoFrameArrangement
			{
				Incline = CameraVideoFrame.Incline,
				Angle = CameraVideoFrame.Angle,
				Distance = CameraVideoFrame.Distance
			};

			Marker.VideoFrameArrangement = newArrangement;

			onVideoFrameArrangementChanged(newArrangement);
		}

		/// <summary>
		/// Only an actual change to the field of view updates the marker, resets its immersion data
		/// and raises FieldOfViewChanged.
		/// </summary>
		private void cameraSector_SectorChangeButtonDragStopped(object sender, EventArgs e)
		{
			VideoCameraFieldOfView newFovAngle = Scene.ConvertToFieldOfView(CameraSector.FieldOfView);

			if (!Marker.FieldOfView.Equals(newFovAngle))
			{
				Marker.FieldOfView = newFovAngle;
				Marker.ResetImmersionData();

				onFieldOfViewChanged(newFovAngle);
			}
		}

		/// <summary>
		/// The sector's hover is mirrored onto the camera, which in turn re-runs OnHoveredChanged.
		/// </summary>
		private void cameraSector_HoveredChanged(object sender, EventArgs e)
		{
			IsHovered = CameraSector.IsHovered;

			setSectorColor();
		}

		private void cameraSector_PanomorphImmersiveViewEnablementChanged(object sender, EventArgs e)
		{
			setCameraSectorVisibility();
		}

		private void cameraSector_VisibleChanged(object sender, EventArgs eventArgs)
		{
			setCameraVideoFrameVisibility();
		}
		
		/// <summary>
		/// The column nodes are destroyed only if the node exists. The base dispose runs in every
		/// case.
		/// </summary>
		protected override void dispose(bool disposeManagedResources)
		{
			if (!IsDisposed)
			{
				if (disposeManagedResources)
				{
					destroyCameraSelectAnimation();
					_jumpingAnimation.Dispose();

					Scene.MapViewModeChanged -= scene_MapViewModeChanged;
					Marker.FieldOfViewChanged -= marker_FieldOfViewChanged;

					if (Node != null)
					{
						Node.RemoveAndDestroyChild(_sensorColumnNode);
						Node.RemoveAndDestroyChild(_relayColumnNode);
					}

					CameraSector.MouseClick -= cameraSector_MouseClick;
					CameraSector.SectorChangeButtonDragStopped -= cameraSector_SectorChangeButtonDragStopped;
					CameraSector.HoveredChanged -= cameraSector_HoveredChanged;
					CameraSector.PanomorphImmersiveViewEnablementChanged -= cameraSector_PanomorphImmersiveViewEnablementChanged;
					CameraSector.VisibleChanged -= cameraSector_VisibleChanged;
					CameraSector.Dispose();

					if (CameraVideoFrame != null)
					{
						CameraVideoFrame.MouseClick -= cameraVideoFrame_MouseClick;
						CameraVideoFrame.DragStopped -= cameraVideoFrame_DragStopped;
						CameraVideoFrame.Dispose();
						CameraVideoFrame = null;
					}
				}
			}
			base.dispose(disposeManagedResources);
		}

		/// <summary>
		/// Reapplies the marker's field of view and propagates the node transforms.
		/// </summary>
		private void marker_FieldOfViewChanged(object sender, EventArgs e)
		{
			updateFieldOfView();
			if (Node != null)
			{
				Node.Update(true, true);
			}
		}

		private void scene_MapViewModeChanged(object sender, EventArgs eventArgs)
		{
			updateCameraSectorVisibility();
		}

		/// <summary>
		/// Rejects a stream resolution with a zero or negative side. Links with a null point are
		/// dropped from each list separately, so the two lists can differ in length. The corners
		/// come out in the order (0,0), (1,0), (0,1), (1,1), and success depends only on
		/// WarpPerspective returning NoErrors.
		/// </summary>
		private bool tryGetProjectedVideoVertices(IEnumerable<ImmersionModePointsLink> links, out List<PointF> projectedVideoVertices, out Matrix3 projectionTransform)
		{
			projectionTransform = Matrix3.Zero;
			Size srcCameraViewPort = VideoFrameData.CameraAdapter.LowQualityStreamResolution;
			if (srcCameraViewPort.Width <= 0 || srcCameraViewPort.Height <= 0)
			{
				projectedVideoVertices = null;
				return false;
			}
			var srcMapPoints = (links
				.Select(link => new { link, videoPoint = link.VideoPoint })
				.Where(a => a.videoPoint != null)
				.Select(a => a.videoPoint.Value))
				.ToList();
			var dstMapPoints = (links
				.Select(link => new { link, mapPoint = link.MapPoint })
				.Where(a => a.mapPoint != null)
				.Select(a => a.mapPoint.Value))
				.ToList();

			Matrix3 projectionMatrix;
			ProjectionTransformStatus status = ImmersionModeHelper.WarpPerspective(srcMapPoints, dstMapPoints, out projectionMatrix);
			var videoVertices = new List<PointF>()
			{
				new PointF(0, 0),
				new PointF(1, 0),
				new PointF(0, 1),
				new PointF(1, 1),
			};
			projectedVideoVertices = videoVertices.Select((videoPoint) => ImmersionModeHelper.ProjectPointRelative(videoPoint, projectionMatrix)).ToList();
			projectionTransform = projectionMatrix;
			return (status == ProjectionTransformStatus.NoErrors);
		}

		/// <summary>
		/// Scales a 0..1 point to stream pixels. For example, (0.5, 0.25) at 640x480 gives (320,
		/// 120). A missing point or an empty resolution gives PointF.Empty.
		/// </summary>
		private PointF toFramePoint(PointF? videoPoint)
		{
			Size srcCameraViewPort = VideoFrameData.CameraAdapter.LowQualityStreamResolution;
			if (!videoPoint.HasValue || srcCameraViewPort.IsEmpty)
			{
				return PointF.Empty;
			}
			float frameX = videoPoint.Value.X * srcCameraViewPort.Width;
			float frameY = videoPoint.Value.Y * srcCameraViewPort.Height;
			return new PointF(frameX, frameY);
		}

		/// <summary>
		/// Keeps the x and z of the converted 3D position and drops y.
		/// </summary>
		private PointF toMapPlane2dPoint(PointF? mapPoint)
		{
			if (!mapPoint.HasValue)
			{
				return Point.Empty;
			}
			Vector3 position = Scene.ConvertMapRelativePosition(mapPoint.Value);
			return new PointF((float)position.x, (float)position.z);
		}

		/// <summary>
		/// The frame stands flat only when flat was requested and the frame exists, is visible and
		/// has received content.
		/// </summary>
		public bool IsVideoFrameInclined
		{
			get
			{
				return _shouldBeVideoFrameInclined
					|| CameraVideoFrame == null
					|| !CameraVideoFrame.IsVisible
					|| !CameraVideoFrame.VideoTextureRenderer.IsContentReceived;
			}
		}

		public void ShouldVideoFrameBeInclined(bool value)
		{
			if (_shouldBeVideoFrameInclined != value)
			{
				_shouldBeVideoFrameInclined = value;
				updateVideoFrameInclination();
				Update();
			}
		}

		/// <summary>
		/// Inclination affects where the title goes, so the label is moved and its visibility
		/// refreshed every time.
		/// </summary>
		private void updateVideoFrameInclination()
		{
			if (CameraVideoFrame != null)
			{
				CameraVideoFrame.IsInclined = IsVideoFrameInclined;
			}

			UpdateTitleLabelPosition();
			SetTitleLabelVisibility();
		}

		protected override void SetTitleLabelVisibility()
		{
			if (TitleLabel == null)
			{
				return;
			}

			TitleLabel.IsVisible = IsVisible && Marker.DisplayTitle;
		}

		/// <summary>
		/// An inclined frame or no frame uses the base placement. Otherwise the label sits above
		/// the camera, and also above the frame unless disconnected. For example, a label height of
		/// 12, Height 30 and a frame height of 240 give 5 + 6 + 30 + 240 = 281.
		/// </summary>
		protected override void UpdateTitleLabelPosition()
		{
			if (Node == null || TitleLabel == null)
			{
				return;
			}

			if (CameraVideoFrame == null || CameraVideoFrame.IsInclined)
			{
				base.UpdateTitleLabelPosition();
				return;
			}

			float borderOffset = 5f + TitleLabel.Height/2f + Height;
			if (!State.Disconnected)
			{
				borderOffset += CameraVideoFrame.Height;
			}

			Vector3 position = Scene.ProjectToScreenPlane(Node.DerivedPosition);
			Vector3 offset = borderOffset*Vector3.UnitY;
			Quaternion camOrientation = Scene.Camera.DerivedOrientation;

			Vector3 newPosition = position + camOrientation*offset;
			Vector3 offPos = DerivedPositionToRelative(newPosition);
			Quaternion orientation = Node.DerivedOrientation.Inverse()*camOrientation;
			orientation.Normalize();

			TitleLabel.LocalTransform = Matrix4.Compose(offPos, Vector3.UnitScale, orientation);

			onTitlePositionChanged();
		}

		/// <summary>
		/// The setting is divided by 1000, converting milliseconds to seconds. Keyframes are fixed
		/// by the inclination at creation time, which is why content arrival discards the
		/// animation.
		/// </summary>
		private CameraSelectAnimation getCameraSelectAnimation()
		{
			if (_selectAnimation == null)
			{
				float selectAnimationTime = Scene.AnimationSettings.CameraSelectAnimationTime/1000f;
				_selectAnimation = new CameraSelectAnimation(Name + CAMERA_SELECT_ANIMATION_NAME_POSTFIX, this, selectAnimationTime);
				_selectAnimation.Completed += cameraSelectAnimation_Completed;

				if (IsVideoFrameInclined)
				{
					_selectAnimation.SetKeyFrames(Style.NormalInclinedSize, Style.SelectedInclinedSize);
				}
				else
				{
					_selectAnimation.SetKeyFrames(Style.NormalNonInclinedSize, Style.SelectedNonInclinedSize);
				}
			}

			return _selectAnimation;
		}

		/// <summary>
		/// Refreshes layout at the final size, then releases the animation so the next toggle
		/// builds a fresh one.
		/// </summary>
		private void cameraSelectAnimation_Completed(object sender, EventArgs e)
		{
			Update();
			destroyCameraSelectAnimation();
		}

		private void destroyCameraSelectAnimation()
		{
			if (_selectAnimation != null)
			{
				_selectAnimation.Stop();
				_selectAnimation.Dispose();
				_selectAnimation = null;
			}
		}
	}
}
