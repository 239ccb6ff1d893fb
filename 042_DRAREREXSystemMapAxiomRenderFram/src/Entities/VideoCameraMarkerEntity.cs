/*
 * Draws a video camera marker on the map scene and manages the parts attached to it: a billboard
 * widget, a field-of-view sector, an optional video frame projection, a preview of search results,
 * and two columns of pinned equipment. The constructor subscribes sector, marker and scene events
 * to handlers that refresh the field of view and visibility, and dispose removes those
 * subscriptions. The alert state, selection, hover and two forced flags decide whether the
 * bouncing animation runs. The marker's immersion links drive both the lazy calibration and the
 * warp-perspective transform. GetWarpPerspective caches the geometry that ProjectVideoPoint later
 * reads. Most visibility changes pass through updateCameraVideoFrameVisibility, then
 * updateVideoFrameInclination, then the title label update.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Axiom.Core;
using Axiom.Math;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.BusinessLayer.Model.Map;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Geometry;
using DRAREREX.System.Map.AxiomRenderFramework.Animations;
using DRAREREX.System.Map.AxiomRenderFramework.Entities.MarkerEntityWidgets;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Map.Contracts.Entities;

#endregion


namespace DRAREREX.System.Map.AxiomRenderFramework.Entities
{
  /// <summary>
  ///   Класс для отображения маркера камеры на карте сцены карты.
  /// </summary>
  internal sealed class VideoCameraMarkerEntity : BillboardMarkerEntity, IVideoCameraMarkerEntity
  {
    /// <summary>
    /// Pause and jump duration are the first two arguments to BouncingAnimation; the bounce height,
    /// count and bounciness constants below are passed after them.
    /// </summary>
    private const float PAUSE_BETWEEN_ANIMATIONS = 2.0f;
    private const float JUMP_ANIMATION_TIME = 1.0f;

    /// <summary>
    ///   Макс. высота подъема при анимации.
    /// </summary>
    private const float MAX_BOUNCE_HEIGHT = 8.0f ;

    /// <summary>
    ///   Количество "подскоков", с которыми происходит анимация.
    /// </summary>
    private const int BOUNCES = 3;

    /// <summary>
    ///   Коэффициент на который домножается скорость каждого следующего прыжка при анимации.
    ///   Стоит =1 будут прыжки с одинаковой скоростью.
    /// </summary>
    private const double BOUNCINESS = 1.4;

    /// <summary>
    /// Stored only through CurrentBounceHeight, which turns NaN into 0.
    /// </summary>
    private float _currentBounceHeight;
    private readonly BouncingAnimation _jumpingAnimation;
    /// <summary>
    /// A forced start runs the animation whatever else holds; a forced stop only suppresses
    /// bouncing caused by an alert, not a forced start (see startOrStopBounceAnimation).
    /// </summary>
    private bool _isBouncingStartForced;
    private bool _isBouncingStopForced;
    /// <summary>
    /// Cached by GetWarpPerspective and read by ProjectVideoPoint, so that method depends on a
    /// previous GetWarpPerspective call.
    /// </summary>
    private Matrix3 _projectionTransform;
    private PointF[] _warpPerspectiveGeometry;
    /// <summary>
    /// Filled lazily by the CalibratedPosition getter, or assigned directly through its setter.
    /// </summary>
    private ImmersionCalibration _calibratedPosition;
    /// <summary>
    /// Created on demand by getPreview, so it stays null until a non-null search result arrives.
    /// </summary>
    private Preview _preview;

    /// <summary>
    /// Kept in pin order: the list position equals each device's PinToCameraIndex after
    /// updatePinToCameraIndexes runs. Sensors go here and all other devices go to the relay list.
    /// </summary>
    private readonly List<IpDeviceEquipmentMarkerEntity> _pinnedSensorList = new List<IpDeviceEquipmentMarkerEntity>();
    private readonly List<IpDeviceEquipmentMarkerEntity> _pinnedRelayList = new List<IpDeviceEquipmentMarkerEntity> ();
    private readonly CameraMarkerEntityWidget _widget;
    private VideoCameraState _state;
    /// <summary>
    /// Created lazily by CameraStateOnFocusing and reset to a fresh state whenever the camera
    /// leaves the alert state.
    /// </summary>
    private CameraState _cameraStateOnFocusing;
    private bool _shouldBeVideoFrameInclined = true;
    private bool _showVideoFrame = true;

    /// <summary>
    /// State is assigned before the widget and sector exist; its setter reads only
    /// CameraStateOnFocusing. The style is needed at once because the sector colour comes from it.
    /// </summary>
    public VideoCameraMarkerEntity(MapScene scene, IVideoCameraMarker marker, FieldOfView fieldOfView, IVideoCameraStyle style, bool onlyViewOnArm) : base(scene, marker)
    {
      TypedStyle = style;
      OnlyViewOnArm = onlyViewOnArm;
      State = new VideoCameraState();

      _widget = new CameraMarkerEntityWidget(this);
      Link.SetBillboard(new ControlBillboard(Scene, _widget));

      CameraSector2 = new CameraSector(scene, this, fieldOfView, style.GetColorForSector(this).ToColorEx())
      {
        IsEditable = false,
        Cursor = null,
        CombineHoverWithParent = true
      };
      CameraSector2.PanomorphImmersiveViewEnablementChanged += cameraSector_PanomorphImmersiveViewEnablementChanged;
      CameraSector2.SectorChangeButtonDragStopped += cameraSector_SectorChangeButtonDragStopped;
      TypedMarker.FieldOfViewChanged += marker_FieldOfViewChanged;
      Scene.MapViewModeChanged += scene_MapViewModeChanged;

      Link.Billboard.SizeChanged += onSizeChanged;

      _jumpingAnimation = new BouncingAnimation(JUMP_ANIMATION_TIME, PAUSE_BETWEEN_ANIMATIONS, this, MAX_BOUNCE_HEIGHT, BOUNCES, BOUNCINESS);
      // Evaluates the initial state, so a marker that is created already in alert starts bouncing
      // straight away.
      startOrStopBounceAnimation();
      IsClickEventAllowedAfterDragging = true;
      IsSelectable = true;
    }

    public VideoCameraMarker TypedMarker
    {
      // The cast yields null if Marker is not a VideoCameraMarker, and members that dereference
      // TypedMarker would then throw.
      get { return Marker as VideoCameraMarker; }
    }

    public IVideoCameraStyle TypedStyle { get; }

    public bool OnlyViewOnArm { get; }

    public ICameraSector CameraSector => CameraSector2;

    #region Поля, свойства

    public CameraSector CameraSector2 { get; }

    public ICameraVideoFrame CameraVideoFrame { get; private set; }

    /// <summary>
    ///   Текущая высота от которой отсчитывается анимация.
    /// </summary>
    public float CurrentBounceHeight
    {
      get { return _currentBounceHeight; }
      set
      {
        // NaN is turned into 0 so that no NaN height is stored; values within FloatEqual tolerance
        // of the current one leave the field unchanged.
        if (Single.IsNaN(value))
        {
          value = 0;
        }

        if (!_currentBounceHeight.FloatEqual(value))
        {
          _currentBounceHeight = value;
        }
      }
    }

    public bool HasCalibratedPosition
    {
      get { return _calibratedPosition != null && _calibratedPosition.IsValid; }
    }

    public ImmersionCalibration CalibratedPosition
    {
      get
      {
        // Calibration runs only while nothing is cached and the link list is complete. A non-null
        // but invalid result stays cached, so it is not computed again until the setter clears it.
        // CameraVideoFrame is dereferenced here, so a frame must exist once the links are
        // complete.
        if (_calibratedPosition == null && TypedMarker.ImmersionData.IsCompleteLinkList)
        {
          _calibratedPosition = ImmersionCalibrator.Calibrate(TypedMarker.ImmersionData.Links, this, CameraVideoFrame.ImmersionVideoBox);
          if (_calibratedPosition.IsValid)
          {
            // A valid calibration rewrites the marker's position and field of view. The calibrated
            // direction is flattened to XZ, normalized, then scaled by the current sector
            // direction length to keep the radius: for example, length 10 with a unit direction
            // (0.6, 0.8) gives (6, 8) before the relative rotation.
            Marker.RelativePosition = ImagePlane.ToRelativePosition(_calibratedPosition.Position);
            var direction = MapScene.GetCameraDirection(_calibratedPosition.Orientation.ToCameraOrientation()).ToXZ().ToNormalized();
            var relativeDirection = ImagePlane.ToRelativeRotate(direction * FieldOfView.Direction.Length);

            TypedMarker.FieldOfView = new FieldOfView
            {
              Angle = FieldOfView.Angle,
              Direction = relativeDirection
            }.ToFieldOfView();

            // The frame appearance depends on the marker pose that was just changed, so it is
            // refreshed here.
            CameraVideoFrame.UpdateAppearance();
          }
        }
        return _calibratedPosition;
      }

      set { _calibratedPosition = value; }
    }

    public IVideoData PanomorphVideoData
    {
      get { return CameraSector.VideoData; }
      set { CameraSector.VideoData = value; }
    }

    public IVideoData VideoFrameData
    {
      get { return CameraVideoFrame?.VideoData; }
      set
      {
        // Assigning null disposes the frame, the first non-null value creates and wires a new
        // frame, and later values only replace its data.
        if (value == null)
        {
          disposeVideoFrame();
        }
        else if (CameraVideoFrame == null)
        {
          CameraVideoFrame = new CameraVideoFrame(Scene, value, this);
          CameraVideoFrame.DragStopped += cameraVideoFrame_DragStopped;
          CameraVideoFrame.SizeChanged += cameraVideoFrame_SizeChanged;
          CameraVideoFrame.ContentReceived += cameraVideoFrame_ContentReceived;
          // Attachment and hover combining are set before the visibility is computed, so the new
          // frame starts out hidden or shown correctly.
          CameraVideoFrame.UpdateAttachment();
          CameraVideoFrame.CombineHoverWithParent = true;
          updateCameraVideoFrameVisibility();
        }
        else
        {
          CameraVideoFrame.VideoData = value;
        }
      }
    }

    public bool ShowVideoFrame
    {
      get { return _showVideoFrame; }
      set
      {
        // Skips the refresh when the value is unchanged.
        if (_showVideoFrame == value)
        {
          return;
        }

        _showVideoFrame = value;
        updateCameraVideoFrameVisibility();
      }
    }

    private void cameraVideoFrame_ContentReceived(object sender, EventArgs e)
    {
      // IsVideoFrameInclined depends on IsContentReceived, so the arrival of content can open the
      // frame and move the title label.
      Update();
      updateVideoFrameInclination();
    }

    public Size DefaultVideoFrameSize
    {
      get { return GlobalConsts.DEFAULT_VIEW_PORT_SIZE; }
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

    /// <summary>
    ///    Состояние камеры.
    /// </summary>
    public VideoCameraState State
    {
      get { return _state; }
      private set
      {
        // Assigning an equal value does nothing, so resetCameraStateIfNeeded runs only on a real
        // change.
        if (_state == value)
        {
          return;
        }

        _state = value;
        resetCameraStateIfNeeded();
      }
    }

    public CameraState CameraStateOnFocusing
    {
      // Never returns null: the first read creates an empty CameraState and stores it.
      get { return _cameraStateOnFocusing ?? (_cameraStateOnFocusing = new CameraState()); }
      set { _cameraStateOnFocusing = value; }
    }

    /// <summary>
    /// Флаг, указывающий, что видеопроекция может быть показана (для панелей клиента).
    /// </summary>
    public bool CanShowVideoFrame { get; set; }
    #endregion

    protected override int SetChildPriority(SceneEntityBase child)
    {
      // Only the sector gets a special priority; every other child uses the base rule.
      if (child != CameraSector)
      {
        return base.SetChildPriority(child);
      }

      // The sector is placed five above the image plane's priority, for example plane 10 gives
      // sector 15; with no image plane the result is 0 and the sector is not changed.
      int? priority = this.GetImagePlane(false)?.Priority;
      return priority == null ? 0 : CameraSector2.SetPriority(priority.Value + 5);
    }

    #region Методы

    /// <summary>
    ///   Обновить состояние маркер.
    /// </summary>
    /// <param name="state">Новое состояние маркера.</param>
    public void UpdateState(VideoCameraState state)
    {
      State = state; // через свойство для сброса состояния на фокусе
      // Runs after State is assigned, because the animation decision reads the new alert flag.
      startOrStopBounceAnimation();
      updateCameraVideoFrameVisibility();
      Update();
    }

    #endregion

    #region Overrides of MarkerEntity

    protected override void OnPinnedToClusterChanged()
    {
      // Pinning to a cluster changes both sector visibility and whether the frame is inclined, so
      // both are recomputed before the redraw.
      updateCameraSectorVisibility();
      updateVideoFrameInclination();
      Update();
      base.OnPinnedToClusterChanged();
    }

    public override void Update()
    {
      // Disposed markers ignore updates, because the sector and frame may already be gone.
      if (IsDisposed)
      {
        return;
      }

      _widget.Update();
      base.Update();
      // The sector colour is read from the style on every update, so it follows state changes
      // without its own event.
      CameraSector.BackgroundColor = TypedStyle.GetColorForSector(this).ToColorEx();
      // This also recomputes sector and video frame visibility through
      // updateCameraSectorEditableState.
      updateCameraSectorEditableState();
      CameraVideoFrame?.UpdateAppearance();
    }

    public override Framework.Utility.CustomUIA.HelpText HelpText
    {
      get
      {
        var result = base.HelpText;
        result.AddValue("State", State.HelpText, false);
        return result;
      }
    }
    #endregion

    #region Работа с оборудованием, закреплённым на камере

    private List<IpDeviceEquipmentMarkerEntity> getList(IpDeviceEquipmentMarkerEntity device)
    {
      // Sensors go to the sensor list and every other device type goes to the relay list.
      return isSensor(device) ? _pinnedSensorList : _pinnedRelayList;
    }

    private PinEdge getPinEdge(IpDeviceEquipmentMarkerEntity device)
    {
      // Sensors report the left edge and all other devices report the right edge.
      return isSensor(device) ? PinEdge.Left : PinEdge.Right;
    }
    public void PinEquipment(IpDeviceEquipmentMarkerEntity device)
    {
      // Device node markers are never pinned; duplicates are also ignored.
      if (device.Marker is IDeviceNodeMarker)
      {
        return;
      }
      var deviceList = getList(device);
      if (deviceList.Contains(device))
      {
        return;
      }
      // Inserts at the index stored in the device's pinned state, normally the value computed by
      // CanBeEquipmentPinned. The list is then renumbered so indexes run 0..n-1 again, and the
      // column is laid out anew.
      deviceList.Insert(device.TypedMarker.PinnedState.PinToCameraIndex, device);
      device.AttachTo(ChildrenHolder);
      updatePinToCameraIndexes(deviceList);
      arrangeEquipmentColumn(deviceList);
    }

    public void UnpinEquipment(IpDeviceEquipmentMarkerEntity device)
    {
      if (device.Marker is IDeviceNodeMarker)
      {
        return;
      }
      var deviceList = getList(device);
      // The device goes back under the image plane before it leaves the list; afterwards the
      // indexes are renumbered, the pinned state is cleared and the remaining column is laid out
      // again.
      device.AttachTo(ImagePlane.ChildrenHolder);
      deviceList.Remove(device);
      updatePinToCameraIndexes(deviceList);
      device.TypedMarker.PinnedState = PinnedState.Unpinned;
      arrangeEquipmentColumn(deviceList);
    }
    #endregion

    #region Подпрыгивание

    /// <summary>
    ///   Метод поздравляющий оператора с появлением данного маркера.
    /// </summary>
    public override void SayHello(bool start = false)
    {
      // Restarts or stops the animation only when the forced flag actually changes.
      if (_isBouncingStartForced != start)
      {
        _isBouncingStartForced = start;
        startOrStopBounceAnimation();
      }
    }

    /// <summary>
    /// Метод, запрещающий отображение тревоги на маркере
    /// </summary>
    public void ToggleBouncingStop(bool stop = false)
    {
      // Same pattern as SayHello, for the stop flag.
      if (_isBouncingStopForced != stop)
      {
        _isBouncingStopForced = stop;
        startOrStopBounceAnimation();
      }
    }
    #endregion

    #region Distortion transformation

    /// <summary>
    /// Each read recomputes the warp and overwrites the cached transform and geometry.
    /// </summary>
    public bool IsWarpValid => GetWarpPerspective().Length == 4;

    /// <summary>
    ///   Получение матрицы искажения для данной камеры.
    /// </summary>
    public PointF[] GetWarpPerspective()
    {
      List<PointF> projectedVideoVertices;
      Matrix3 projectionTransform;

      // If any prerequisite is missing, the cache is reset to a zero matrix and an empty array,
      // which ProjectVideoPoint then treats as invalid. Vertices from a failed transform are
      // discarded.
      if (Entity == null ||
          Node == null ||
          VideoFrameData == null ||
          !TypedMarker.ImmersionData.IsCompleteLinkList ||
          !tryGetProjectedVideoVertices(TypedMarker.ImmersionData.Links, out projectedVideoVertices, out projectionTransform))
      {
        _projectionTransform = Matrix3.Zero;
        _warpPerspectiveGeometry = Array.Empty<PointF>();
      }
      else
      {
        _projectionTransform = projectionTransform;
        _warpPerspectiveGeometry = projectedVideoVertices.ToArray();
      }
      return _warpPerspectiveGeometry;
    }

    public PointF ProjectVideoPoint(PointF videoPoint)
    {
      // Valid means exactly four cached corners from the last GetWarpPerspective call; otherwise
      // it logs, asserts and returns PointF.Empty.
      bool isValid = _warpPerspectiveGeometry != null && _warpPerspectiveGeometry.Length == 4;
      Guard.LogAndAssert(isValid, "[VideoCamera] Cannot project a video point. Warp perspective is invalid.");

      if (!isValid)
      {
        return PointF.Empty;
      }
      return ImmersionModeHelper.ProjectPointRelative(videoPoint, _projectionTransform);
    }
    #endregion

    public CameraState GetCameraState(ImmersionCalibration calibration)
    {
      // The calibration position is relative to the marker, so it is converted to an absolute
      // position before the scene builds the camera state.
      return Scene.GetCameraState(calibration.Orientation, ToAbsolutePosition(calibration.Position),
      calibration.FieldOfView, ImagePlane);
    }

    #region Overrides


    /// <summary> Called when [attached].</summary>
    protected override void OnAttached()
    {
      base.OnAttached();
      // Children are reattached in order: the sector to the marker, the frame through its own
      // attachment logic, and a preview created before the node existed to ChildrenHolder.
      CameraSector2.AttachTo(this);
      CameraVideoFrame?.UpdateAttachment();
      _preview?.AttachTo(ChildrenHolder);
    }

    protected override void OnVisibleChanged()
    {
      // The sector follows the marker's visibility unless panomorph immersive view keeps it shown.
      updateCameraSectorVisibility();
      base.OnVisibleChanged();
    }

    #endregion
    #region Видимость сектора

    /// <summary>
    ///   Метод, обновляющий видимость поля обзора.
    /// </summary>
    private void updateCameraSectorVisibility()
    {
      if (CameraSector != null)
      {
        CameraSector.IsVisible = canSectorBeVisible();
        updateCameraVideoFrameVisibility();
      }
    }

    private bool canSectorBeVisible()
    {
      // The sector is shown when the marker is visible or panomorph immersive view is on, and the
      // FOV radius is correct or the scene is in indoor immersion on floor mode.
      return (IsVisible || CameraSector.IsPanomorphImmersiveViewEnabled) && 
        (CameraSector.IsFovRadiusCorrect(FieldOfView.Direction) || Scene.MapViewMode == MapViewMode.IndoorImmersionOnFloor);
    }
    #endregion

    #region Overrides of BillboardMarkerEntity

    protected override void UpdateChildComponents()
    {
      // The equipment columns are placed before the base updates the other child components.
      updateEquipmentColumnNodes();
      base.UpdateChildComponents();
    }

    /// <summary> Выполняет действия при изменении состояния, показывающего, является ли текущий объект выбранным.</summary>
    protected override void OnSelectedChanged()
    {
      base.OnSelectedChanged();
      // Selecting or hovering a marker pauses alert bouncing, so both changes re-evaluate the
      // animation.
      startOrStopBounceAnimation();
    }

    /// <summary> Выполняет действия при изменении состояния, показывающего, является ли текущий объект наведенным.</summary>
    protected override void OnHoveredChanged()
    {
      base.OnHoveredChanged();
      startOrStopBounceAnimation();
    }

    private void onSizeChanged(object sender, EventArgs e)
    {
      // Column positions depend on the billboard's width and height, so a resize moves the pinned
      // equipment.
      updateEquipmentColumnNodes();
    }
    #endregion

    #region Private Methods

    /// <summary>Resets the state of the camera if needed.</summary>
    private void resetCameraStateIfNeeded()
    {
      // Replaces a non-zero stored focus state only when the camera is not in alert; in alert the
      // focus state is kept.
      if (!CameraStateOnFocusing.IsZero && !State.IsAlert)
      {
        CameraStateOnFocusing = new CameraState();
      }
    }

    protected override void OnEnabledChanged()
    {
      // The sector and any existing frame are enabled or disabled together with the marker.
      CameraSector.IsEnabled = IsEnabled;
      if (CameraVideoFrame != null)
      {
        CameraVideoFrame.IsEnabled = IsEnabled;
      }
      base.OnEnabledChanged();
    }

    protected override void OnRenderQueueGroupChanged()
    {
      // Pinned devices of both lists take the marker's render queue group, so they draw in the
      // same layer.
      foreach (IpDeviceEquipmentMarkerEntity deviceMarkerEntity in _pinnedRelayList.Concat(_pinnedSensorList))
      {
        deviceMarkerEntity.RenderQueueGroup = RenderQueueGroup;
      }
      base.OnRenderQueueGroupChanged();
    }

    /// <summary>
    ///   Метод старта/остановки анимации подпрыгивания.
    /// </summary>
    private void startOrStopBounceAnimation()
    {
      // && binds tighter than ||: a forced start always bounces; otherwise bouncing needs alert,
      // no selection, no hover and no forced stop.
      if (_isBouncingStartForced || State.IsAlert && !IsSelected && !IsHovered && !_isBouncingStopForced)
      {
        _jumpingAnimation.Start();
      }
      else
      {
        _jumpingAnimation.Stop();
      }
    }

    private void updatePinToCameraIndexes(IEnumerable<IpDeviceEquipmentMarkerEntity> equipmentList)
    {
      // Writes each device's list position as its PinToCameraIndex, for example three devices get
      // 0, 1, 2.
      equipmentList.ForEach((eqp, index) => eqp.TypedMarker.PinnedState.PinToCameraIndex = index);
    }

    private void arrangeEquipmentColumn(IList<IpDeviceEquipmentMarkerEntity> equipmentList)
    {
      if (equipmentList.Any())
      {
        // The highest index is placed first at the start y, and each following device is raised by
        // its height plus the vertical margin. With height 20 and margin 4, indexes 2, 1, 0 land
        // at y0, y0+24 and y0+48.
        var ordered = equipmentList.OrderByDescending(eqp => eqp.TypedMarker.PinnedState.PinToCameraIndex).ToList();
        Vector3 vector = getEquipmentStartPos(ordered);
        foreach (IpDeviceEquipmentMarkerEntity markerEntity in ordered)
        {
          markerEntity.LocalPosition = vector;
          vector.y += markerEntity.Height + TypedStyle.PinnedEquipmentMarkerMargin.Vertical;
        }        
      }
    }

    private Vector3 getEquipmentStartPos(IList<IpDeviceEquipmentMarkerEntity> equipmentList)
    {
      // X is ((Width + widest device) / 2 + side margin), positive for sensors and negative for
      // others; the side is taken from the first device. Example: Width 40, widest 20, margin 5
      // gives 35 or -35. Y centres the column: Height 40 with two devices of 20 + 4 gives (40 -
      // 48) / 2 = -4 plus the bottom margin. The result is rounded.
      var maxWidth = equipmentList.Max(marker => marker.Width);
      var totalHeight = equipmentList.Sum(marker => marker.Height + TypedStyle.PinnedEquipmentMarkerMargin.Vertical);
      var isSensorDevice = isSensor(equipmentList.First());
      return new Vector3((((this.Width + maxWidth) / 2 + (isSensorDevice ? TypedStyle.PinnedEquipmentMarkerMargin.Left : TypedStyle.PinnedEquipmentMarkerMargin.Right)) * (isSensorDevice ? 1 : -1)), (this.Height - totalHeight) / 2 + TypedStyle.PinnedEquipmentMarkerMargin.Bottom, 0).Round();
    }

    private void updateEquipmentColumnNodes()
    {
      arrangeEquipmentColumn(_pinnedSensorList);
      arrangeEquipmentColumn(_pinnedRelayList);
    }

    private bool isSensor(IpDeviceEquipmentMarkerEntity device)
    {
      return device.Marker is ISensorMarker;
    }

    private void updateFieldOfView()
    {
      // Copies the marker's field of view into the sector, then re-checks visibility because the
      // radius check may change.
      FieldOfView = FieldOfView.FromFieldOfView(TypedMarker.FieldOfView);
      updateCameraSectorVisibility();
    }

    #endregion

    #region Equipment events handlers

    public PinnedState CanBeEquipmentPinned(IpDeviceEquipmentMarkerEntity device, Point location)
    {
      // Sensors are tested against the column on the positive-x side and other devices against the
      // negative side.
      var factor = isSensor(device) ? 1 : -1;
      if (checkPinToCamera(device, location, factor))
      {
        // Devices that are being dragged are left out, so a device that is moved within its own
        // column does not count against itself.
        var equipmentList = getList(device).Where(eqp => !eqp.DragBehavior.IsDragStarted).ToList();
        var nominalY = location.Y + device.Height / 2.0;
        // The insertion index comes from LowerBound over the remaining devices, comparing each
        // one's projected screen Y with the dragged device's centre Y.
        var index = equipmentList.LowerBound(entity => Scene.ProjectPointToViewportPixels(entity.Node.DerivedPosition).Y > nominalY ? 1 : -1);
        return new PinnedState(Name, getPinEdge(device)){PinToCameraIndex = index};
      }

      return PinnedState.Unpinned;
    }

    private bool checkPinToCamera(IpDeviceEquipmentMarkerEntity device, Point location, int factor)
    {
      var thisPos = Scene.ProjectPointToViewportPixels(Node.DerivedPosition);
      // Horizontally, the column centre (marker x plus or minus (Width + device width) / 2) must
      // lie within the device's width around location.X. For example, marker x 100, Width 40,
      // device 20, sensor gives 130, and location.X 125 spans 115..135, which passes. Vertically,
      // location.Y must lie between the marker's top and its anchor y.
      return ((thisPos.X + (Width + device.Width)/2.0*factor)
        .ArgumentInRangeInclusive(location.X - (device.Width / 2.0), location.X + (device.Width / 2.0)))
      && (((double)location.Y)
        .ArgumentInRangeInclusive(thisPos.Y - Height, thisPos.Y));
    }
    #endregion

    #region CameraSector Events Handlers

    private void updateCameraSectorEditableState()
    {
      // The sector can be edited only while the marker is both editable and selected.
      CameraSector.IsEditable = IsEditable && IsSelected;
      updateCameraSectorVisibility();
    }
    #endregion

    #region Video Frame Events Handlers

    private void updateCameraVideoFrameVisibility()
    {
      // нельзя использовать метод SceneEntityHelper.SetVisible, потому что тогда потеряется СostumState камеры
      if (CameraVideoFrame != null)
      {
        // The frame is shown only if the sector can be shown, the client allows it, ShowVideoFrame
        // is on and no preview is visible, because the preview takes the frame's place.
        CameraVideoFrame.IsVisible = canSectorBeVisible() && CanShowVideoFrame && ShowVideoFrame && !isPreviewVisible;
      }
      // Runs even without a frame, so the preview position and title offset still update.
      updateVideoFrameInclination();
    }

    private void cameraVideoFrame_SizeChanged(object sender, EventArgs e)
    {
      // A frame resize re-runs the child layout, including the equipment columns.
      UpdateChildComponents();
    }

    private void cameraVideoFrame_DragStopped(object sender, EventArgs e)
    {
      // The frame's incline, angle and distance after a drag are written to the marker.
      var arrangement = new CameraVideoFrameArrangement
      {
        Incline = CameraVideoFrame.Incline,
        Angle = CameraVideoFrame.Angle,
        Distance = CameraVideoFrame.Distance
      };
      TypedMarker.VideoFrameArrangement = arrangement;
    }
    #endregion

    #region Camera Events Handlers

    private void cameraSector_SectorChangeButtonDragStopped(object sender, EventArgs e)
    {
      var fov = CameraSector.FieldOfView.ToFieldOfView();
      // Writes the marker and clears its immersion data only when the dragged sector's field of
      // view really differs.
      if (!TypedMarker.FieldOfView.Equals(fov))
      {
        TypedMarker.FieldOfView = fov;
        TypedMarker.ResetImmersionData();
      }
    }
    #endregion
    #region panomorph settings events handlers

    void cameraSector_PanomorphImmersiveViewEnablementChanged(object sender, EventArgs e)
    {
      // Turning panomorph immersive view on or off changes canSectorBeVisible, so visibility is
      // recomputed.
      updateCameraSectorVisibility();
    }
    #endregion

    #region Overrides of DisposableBase

    protected override void dispose(bool disposeManagedResources)
    {
      if (!IsDisposed)
      {
        // Unsubscribes the constructor's marker, scene and sector handlers and disposes the owned
        // animation, sector and frame; the base dispose runs in every case.
        if (disposeManagedResources)
        {
          _jumpingAnimation.Dispose();
          Scene.MapViewModeChanged -= scene_MapViewModeChanged;
          TypedMarker.FieldOfViewChanged -= marker_FieldOfViewChanged;
          CameraSector2.SectorChangeButtonDragStopped -= cameraSector_SectorChangeButtonDragStopped;
          CameraSector2.PanomorphImmersiveViewEnablementChanged -= cameraSector_PanomorphImmersiveViewEnablementChanged;
          CameraSector2.Dispose();
          disposeVideoFrame();          
        }
      }
      base.dispose(disposeManagedResources);
    }

    private void disposeVideoFrame()
    {
      if (CameraVideoFrame == null)
      {
        return;
      }

      // Handlers are removed before disposal and the property is set to null, so the
      // VideoFrameData getter returns null and the next non-null value creates a new frame.
      CameraVideoFrame.DragStopped -= cameraVideoFrame_DragStopped;
      CameraVideoFrame.SizeChanged -= cameraVideoFrame_SizeChanged;
      CameraVideoFrame.ContentReceived -= cameraVideoFrame_ContentReceived;
      CameraVideoFrame.Dispose();
      CameraVideoFrame = null;
    }

    #endregion

    #region Camera Marker Events Handlers

    private void marker_FieldOfViewChanged(object sender, EventArgs e)
    {
      updateFieldOfView();
    }
    #endregion

    #region Scene Events Handlers

    private void scene_MapViewModeChanged(object sender, EventArgs eventArgs)
    {
      updateCameraSectorVisibility();
    }

    #endregion

    #region Warp perspective

    private bool tryGetProjectedVideoVertices(IEnumerable<ImmersionModePointsLink> links, out List<PointF> projectedVideoVertices, out Matrix3 projectionTransform)
    {
      projectionTransform = Matrix3.Zero;
      // Video points and map positions are collected separately from links that have them, so the
      // two lists can differ in length when some links lack one side.
      var source = links.Where(link => link.VideoPoint.HasValue).Select(link => new {link, videoPoint = link.VideoPoint});
      var relativeVideoVertices = source.Where(a => a.videoPoint.HasValue).Select(a => a.videoPoint.Value).ToList();
      var mapVertices = links.Where(link => link.MapRelativePosition.HasValue)
        .Select(link => link.MapRelativePosition.Value)
        .ToList();

      var status = ImmersionModeHelper.GetProjectionTransform(relativeVideoVertices, mapVertices, out projectionTransform);

      // The relative video corners (0,0), (1,0), (0,1), (1,1) are projected in this order; they
      // are projected even on failure, and the result is then reported false.
      var videoVertices = new List<PointF> 
      {
        new PointF(0, 0),
        new PointF(1, 0),
        new PointF(0, 1),
        new PointF(1, 1),
      };
      var transform = projectionTransform;
      projectedVideoVertices = videoVertices.Select(videoPoint => ImmersionModeHelper.ProjectPointRelative(videoPoint, transform)).ToList();
      return status == ProjectionTransformStatus.Success;
    }
    #endregion

    #region Video frame

    public bool IsVideoFrameInclined
    {
      get
      {
        // Inclined when inclining is wanted and the marker is not pinned to a cluster, or when
        // there is no frame, the frame is hidden or no content has arrived. The frame opens flat
        // only when it is visible, has content and inclining is off or cluster-pinned.
        return (_shouldBeVideoFrameInclined && !PinnedToCluster.IsPinned) || CameraVideoFrame == null || !CameraVideoFrame.IsVisible || !CameraVideoFrame.VideoTextureRenderer.IsContentReceived;
      }
    }

    /// <summary>
    /// Обновление отображения видеопроекции.
    /// </summary>
    /// <param name="value">Если true, то при появлении контента проекция будет наклонена до вписывания в область маркера. Если false, то при появлении контента проекция будет распахнута на всю свою ширину.</param>
    public void ShouldVideoFrameBeInclined(bool value)
    {
      // Acts only on a change, then redraws and applies the new inclination.
      if (_shouldBeVideoFrameInclined != value)
      {
        _shouldBeVideoFrameInclined = value;
        Update();
        updateVideoFrameInclination();
      }
    }

    private void updateVideoFrameInclination()
    {
      if (CameraVideoFrame != null)
      {
        CameraVideoFrame.IsInclined = IsVideoFrameInclined;
      }
      if (isPreviewVisible)
      {
        // The preview sits just above the marker at Height + 2.5, rounded half to even: Height 32
        // gives 34.5, which rounds to 34.
        _preview.LocalPosition = Vector3.UnitY*Math.Round(previewOffset);
      }
      // Title label placement depends on the frame and preview state, so it is updated last.
      UpdateTitleLabel();
    }

    #endregion

    #region TitleLabel

    /// <summary> Устанавливает видимость метки заголовка.</summary>
    protected override void SetTitleLabelVisibility()
    {
      if (TitleLabel != null)
      {
        // The title needs both the marker visible and the marker's DisplayTitle flag.
        TitleLabel.IsVisible = IsVisible && Marker.DisplayTitle;
      }
    }

    private float previewHeight => isPreviewVisible ? _preview.Height : 0;

    protected override double TitleLabelOffset
    {
      // Adds the frame height when an opened, visible frame exists; otherwise adds the preview
      // height, which is 0 without a visible preview.
      get { return base.TitleLabelOffset + ((CameraVideoFrame != null && !IsVideoFrameInclined && CameraVideoFrame.IsVisible) ? CameraVideoFrame.Height : previewHeight); }
    }

    private double previewOffset => Height + 2.5;

    #endregion
    
    #region implementing IVideoFramable

    public Bitmap GetImageForLinkLine()
    {
      return TypedStyle.GetImageForLinkLine(State);
    }
    #endregion

    #region Preview

    private bool isPreviewVisible => _preview?.IsVisible ?? false;

    /// <summary>
    /// Creates a hidden preview whose visibility changes re-run the frame visibility logic, so
    /// showing the preview hides the frame. Without a node it is attached later in OnAttached.
    /// </summary>
    private Preview getPreview()
    {
    if (_preview == null) // создаём в случае, если в него добавляются результаты архивного поиска
      {
        _preview = new Preview(Scene);
        _preview.IsVisible = false;
        _preview.VisibleChanged += (o, e) => updateCameraVideoFrameVisibility();
        if (Node != null)
        {
          _preview.AttachTo(ChildrenHolder);
        }
      }
      return _preview;
    }
    public bool AddSearchResult(ISearchFragmentThumbnail result)
    {
      // A null result never creates a preview; it is passed to an existing one, and false is
      // returned when there is none.
      var preview = result == null ? _preview : getPreview();
      return preview?.AddSearchResult(result) ?? false;
    }
    #endregion

    public override IEnumerable<Vector3> BoundingPoints()
    {
      // Bounding points are the base points plus the sector arc, plus the frame's map positions
      // when a visible frame exists.
      var videoFrame = CameraVideoFrame;
      if (videoFrame == null || !videoFrame.IsVisible)
      {
        return base.BoundingPoints().Concat(CameraSector2.GetArcVertices());
      }
      return base.BoundingPoints().Concat(CameraSector2.GetArcVertices()).Concat(CameraVideoFrame.GetMapPositions());
    }
  }
}
