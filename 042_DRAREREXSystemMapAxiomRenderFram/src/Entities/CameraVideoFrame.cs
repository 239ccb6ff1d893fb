/*
 * Shows a video camera's live texture as a frame sprite in the map scene. The frame lies flat
 * above the camera's billboard or, when inclined, sits in the camera's field of view or at its
 * calibrated image plane. The constructor subscribes to camera-sector, renderer and scene events
 * and creates the entity from the renderer's material. It then builds three drag buttons and loads
 * the incline, distance and angle before the first sizing. Sizing flows from getFrameWidth through
 * getPreferredSize, Resize and setLocalTransform to the button positions. Tracked objects from the
 * video data appear as pooled billboards that crop the same texture and are placed through the
 * camera calibration.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Axiom.Core;
using Axiom.Math;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Geometry;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Map.Contracts.Entities;
using Size = System.Drawing.Size;

namespace DRAREREX.System.Map.AxiomRenderFramework.Entities
{
    using Utility = Axiom.Math.Utility;
    /// <summary>
    /// A sprite whose entity uses the video texture renderer's material, drawn in the overlay
    /// render queue.
    /// </summary>
    internal class CameraVideoFrame : SpriteBase, ICameraVideoFrame
    {
        /// <summary>
        /// The angle and incline defaults are in degrees and are converted to radians in
        /// setVideoFrameArrangement. The distance is relative and is scaled by the field-of-view
        /// direction length in getFrameDistance.
        /// </summary>
        private const float DEFAULT_ANGLE = 45;
        private const float DEFAULT_INCLINE = 70;
        private const float DEFAULT_RELATIVE_DISTANCE = 0.5f;
        /// <summary>
        /// The change buttons stay hidden while the scene's video transparency compares less than
        /// or equal to this value.
        /// </summary>
        private const float MINIMAL_VIDEO_TRANSPARENCY = 0f;

        /// <summary>
        /// Skin ids handed to SetSkin in createVideoFrameButtons, one for each of the three
        /// buttons.
        /// </summary>
        public const string CAMERA_VIDEO_FRAME_LEFT_CHANGE_BUTTON_SKIN_ID = "{D1ABA605-21E4-4111-A65B-B7E5B71D0966}";
        public const string CAMERA_VIDEO_FRAME_RIGHT_CHANGE_BUTTON_SKIN_ID = "{DD61FC29-7477-4313-B73B-46E6ABA6AE78}";
        public const string CAMERA_VIDEO_FRAME_INCLINE_CHANGE_BUTTON_SKIN_ID = "{859D2384-7FE9-4E4F-88C6-36675038F589}";

        /// <summary>
        /// The share of the viewport height the immersion frame fills. A scene 900 px tall gives a
        /// 600 px frame. The same factor scales tracking offsets and the calibrated world height.
        /// </summary>
        private const double IMMERSION_FRAME_HEIGHT_FACTOR = 0.6666666666666666;

        private readonly VideoCameraMarkerEntity _videoCamera;

        private CameraVideoFrameChangeButton _leftVideoFrameChangeButton;
        private CameraVideoFrameChangeButton _rightVideoFrameChangeButton;
        private CameraVideoFrameInclineChangeButton _inclineVideoFrameChangeButton;

        /// <summary>
        /// Picks both the parent (camera marker or its link billboard) and which branch of
        /// setLocalTransform runs.
        /// </summary>
        private bool _isInclined;
        public bool IsInclined
        {
            get { return _isInclined; }
            // Acts only on a real change. It reattaches first, so setSize then computes the
            // transform against the new parent.
            set
            {
                if (_isInclined != value)
                {
                    _isInclined = value;
                    UpdateAttachment();
                    setSize();
                }
            }
        }

        public event EventHandler DragStopped;
        public event EventHandler ContentReceived;
        public event EventHandler ViewportSizeChanged;

        #region ICameraVideoFrame Implementation
        public IVideoData VideoData
        {
            get { return VideoTextureRenderer.VideoData; }
            set
            {
                // After disposal a new value is ignored, because the renderer has already been
                // disposed.
                if (IsDisposed) return;
                VideoTextureRenderer.VideoData = value;
            }
        }

        public IVideoTextureRenderer VideoTextureRenderer { get; private set; }

        public double Incline { get; private set; }
        public double Angle { get; private set; }
        public double Distance { get; private set; }

        /// <summary>
        /// A billboard pool. Active billboards are keyed by ObjectId, and available ones are hidden
        /// and reused before new ones are created.
        /// </summary>
        private readonly List<TrackingResultBillboard> _activeBillboards = new List<TrackingResultBillboard>();
        private readonly List<TrackingResultBillboard> _availableBillboards = new List<TrackingResultBillboard>();
        #endregion

        /// <summary>
        /// The renderer must exist before CreateEntity, which needs its material name. Buttons must
        /// exist before setVideoFrameArrangement, because setSize can reach
        /// updatePositionVideoFrameButtons through setLocalTransform.
        /// </summary>
        public CameraVideoFrame(MapScene scene, IVideoData videoData, VideoCameraMarkerEntity videoCamera) : base(scene)
        {
            _videoCamera = Guard.ArgumentNotNull(videoCamera, "videoCamera");

            _videoCamera.CameraSector.FieldOfViewChanged += cameraSector_FieldOfViewChanged;
            _videoCamera.CameraSector.EditableChanged += cameraSector_EditableChanged;

            VideoTextureRenderer = new VideoTextureRenderer(scene, videoData)
            {
                Transparency = (float) Scene.VideoTransparency,
                IsEnabled = IsVisible,
            };

            VideoTextureRenderer.VideoSizeChanged += videoTextureRenderer_VideoSizeChanged;
            VideoTextureRenderer.ContentReceived += videoTextureRenderer_ContentReceived;

            Scene.VideoTransparencyChanged += scene_VideoTransparencyChanged;

            CreateEntity(VideoTextureRenderer.MaterialName, RenderQueueGroupID.Overlay);

            createVideoFrameButtons();

            setVideoFrameArrangement();

            DependsOnCamera = true;
        }

        #region Methods
        /// <summary>
        /// Button visibility depends on the camera having a non-empty texture, so it is rechecked
        /// once content arrives.
        /// </summary>
        private void videoTextureRenderer_ContentReceived(object sender, EventArgs e)
        {
            CallHelper.Call(this, ContentReceived);

            updateButtonsVisibility();
        }

        /// <summary>
        /// Changes only the transform, not the size. Incline is read only in the uncalibrated
        /// inclined branch of setLocalTransform.
        /// </summary>
        public void SetIncline(float incline)
        {
            Incline = incline;

            UpdateAppearance();
        }

        public void UpdateAppearance()
        {
            if (Node == null) return;
            setLocalTransform();
        }

        /// <summary>
        /// Angle is the half-angle atan(width / (2 × distance)), and getFrameWidth inverts it. For
        /// width 2 and distance 1, Angle is π/4. With a field-of-view length of 10, the rendered
        /// width becomes tan(π/4) × 10 × 2 = 20.
        /// </summary>
        public void SetFrameWidthAndDistance(double frameWidth, double distance)
        {
            Distance = distance;
            Angle = (float)Math.Atan(frameWidth / (Distance * 2));

            setSize();
        }

        /// <summary>
        /// Does nothing until the camera marker has a node. The buttons are attached to this frame
        /// only once, and the Parent check skips that on later calls.
        /// </summary>
        public void UpdateAttachment()
        {
            if (_videoCamera.Node == null) return;

            // Inclined frames hang from the camera marker itself, flat frames from the marker's
            // link billboard.
            AttachTo(IsInclined ? (SceneEntityBase)_videoCamera : (SceneEntityBase)_videoCamera.Link.Billboard);

            if (_leftVideoFrameChangeButton.Parent != null) return;

            _leftVideoFrameChangeButton.AttachTo(this);
            _rightVideoFrameChangeButton.AttachTo(this);
            _inclineVideoFrameChangeButton.AttachTo(this);

            updatePositionVideoFrameButtons();
        }

        /// <summary>
        /// Button positions in the order left, incline, right.
        /// </summary>
        public IEnumerable<Vector3> GetMapPositions()
        {
            return new[]
            {
                _leftVideoFrameChangeButton.GetCorrectedPosition(),
                _inclineVideoFrameChangeButton.GetCorrectedPosition(),
                _rightVideoFrameChangeButton.GetCorrectedPosition()
            };
        }

        public Size VideoSize
        {
            get { return VideoTextureRenderer.VideoSize; }
        }

        public double Ratio
        {
            get { return VideoSize.Ratio(); }
        }

        /// <summary>
        /// The renderer is enabled only while visible. Size, button visibility and the node are
        /// refreshed so a newly shown frame is current.
        /// </summary>
        protected override void OnVisibleChanged()
        {
            base.OnVisibleChanged();

            VideoTextureRenderer.IsEnabled = IsVisible;

            setSize();

            updateButtonsVisibility();
            if (Node != null)
            {
                Node.Update(false, true);
            }
        }

        /// <summary>
        /// Unsubscribes every handler added in the constructor and setup before disposing the
        /// buttons and the renderer. This keeps the camera, scene and renderer from calling back
        /// into a disposed frame.
        /// </summary>
        protected override void dispose(bool disposeManagedResources)
        {
            if (!IsDisposed)
            {
                _leftVideoFrameChangeButton.DragBehavior.DragStopped -= videoFrameChangeButton_DragStopped;
                _rightVideoFrameChangeButton.DragBehavior.DragStopped -= videoFrameChangeButton_DragStopped;
                _inclineVideoFrameChangeButton.DragBehavior.DragStopped -= videoFrameChangeButton_DragStopped;

                _videoCamera.CameraSector.FieldOfViewChanged -= cameraSector_FieldOfViewChanged;
                _videoCamera.CameraSector.EditableChanged -= cameraSector_EditableChanged;

                VideoTextureRenderer.VideoSizeChanged -= videoTextureRenderer_VideoSizeChanged;
                VideoTextureRenderer.ContentReceived -= videoTextureRenderer_ContentReceived;

                Scene.VideoTransparencyChanged -= scene_VideoTransparencyChanged;

                _leftVideoFrameChangeButton.Dispose();
                _rightVideoFrameChangeButton.Dispose();
                _inclineVideoFrameChangeButton.Dispose();

                VideoTextureRenderer.Dispose();
            }
            base.dispose(disposeManagedResources);
        }

        /// <summary>
        /// Projection constraints in the scene are invalidated after every resize and transform,
        /// because the frame's extent changed.
        /// </summary>
        private void setSize()
        {
            Resize(getPreferredSize());

            UpdateAppearance();

            Scene.InvalidateXkratorProjectionConstraints();
        }

        /// <summary>
        /// Returns the active billboard for objectId. Otherwise it reuses the first pooled one or
        /// creates a 200×300 billboard attached to this frame, moves it to the active list, tags it
        /// and shows it.
        /// </summary>
        private TrackingResultBillboard getBillboard(int objectId)
        {
            TrackingResultBillboard billboard = _activeBillboards.FirstOrDefault(b => b.ObjectId == objectId);

            if (billboard == null)
            {
                billboard = _availableBillboards.FirstOrDefault();

                if (billboard == null)
                {
                    billboard = new TrackingResultBillboard(Scene, VideoTextureRenderer);
                    billboard.Resize(new SizeF(200, 300));
                    billboard.AttachTo(this);
                }

                _availableBillboards.Remove(billboard);
                _activeBillboards.Add(billboard);

                billboard.ObjectId = objectId;
                billboard.IsVisible = true;
            }

            return billboard;
        }

        /// <summary>
        /// First requires the id to be active. Both callers take the ids from _activeBillboards.
        /// </summary>
        private void removeBillboard(int objectId)
        {
            TrackingResultBillboard billboard = _activeBillboards.First(b => b.ObjectId == objectId);

            _availableBillboards.Add(billboard);
            _activeBillboards.Remove(billboard);

            billboard.IsVisible = false;
        }

        /// <summary>
        /// A screen box centred in the scene, 2/3 of its height tall and Ratio times that wide. For
        /// 1920×1080 at 16:9 this is 1280×720 with origin (320, 180).
        /// </summary>
        public Box ImmersionVideoBox
        {
            get
            {
                double frameHeight = Scene.SizeInPixels.Height*IMMERSION_FRAME_HEIGHT_FACTOR;

                var frameSize =  new Vertex(frameHeight * Ratio, frameHeight);

                return Box.FromPointAndSize(
                            (new Vertex(Scene.SizeInPixels.Width, Scene.SizeInPixels.Height) - frameSize) / 2,
                            frameSize);
            }
        }

        /// <summary>
        /// Nothing happens when the video data returns no tracking list. Without a calibrated
        /// position, existing billboards are left unchanged.
        /// </summary>
        public void UpdateTracking(bool rotateToCamera)
        {
            ICollection<IDetectorTrackingObject> trackingObjects = VideoData.GetTrackingObjects();

            if (trackingObjects == null) return;

            ImmersionCalibration calibration = _videoCamera.CalibratedPosition;

            if (_videoCamera.HasCalibratedPosition)
            {
                trackingObjects.ForEach(
                    result =>
                    {
                        TrackingResultBillboard billboard = getBillboard(result.ObjectId);

                        // Tracking coordinates are normalised 0..1 with top above bottom. The
                        // horizontal centre is shifted to -0.5..0.5 and scaled like the immersion
                        // frame. Y is negated so up is positive. bl and tr are the bottom-centre
                        // and top-centre points at distance 1.
                        Vector3 bl = toViewport(calibration, 1, ((result.CurrentLeft + result.CurrentRight)/2 - 0.5) * Ratio * IMMERSION_FRAME_HEIGHT_FACTOR, -(result.CurrentBottom - 0.5) * IMMERSION_FRAME_HEIGHT_FACTOR);
                        Vector3 tr = toViewport(calibration, 1, ((result.CurrentLeft + result.CurrentRight) / 2 - 0.5) * Ratio * IMMERSION_FRAME_HEIGHT_FACTOR, -(result.CurrentTop- 0.5) * IMMERSION_FRAME_HEIGHT_FACTOR);

                        // Unit rays from the calibrated camera position through the bottom and top
                        // points.
                        Vector3 blg = (bl - calibration.Position).ToNormalized();
                        Vector3 trg = (tr - calibration.Position).ToNormalized();

                        // The distance along the bottom ray down to the height of the image plane.
                        // It is the vertical drop divided by the ray's downward component, so b is
                        // the object's foot on that plane.
                        float obd = (float)((calibration.Position.y - _videoCamera.ImagePlane.Node.DerivedPosition.y) / Vector3.NegativeUnitY.Dot(blg));
                        Vector3 b = calibration.Position + blg * obd;
                        // Scales the top ray so its horizontal reach equals the bottom point's.
                        // This places c vertically above b, and od becomes the object's world
                        // height.
                        Vector3 projectionOfDirection = blg.ToXZ().ToNormalized();
                        Real odd = obd * blg.Dot(projectionOfDirection) / trg.Dot(projectionOfDirection);
                        Vector3 c = calibration.Position + trg * odd;
                        Real od = (c - b).y;

                        // Width follows from height by the box aspect in video units. A 0.1×0.2
                        // box at 16:9 gives d1 ≈ 0.89 × od.
                        Real d1 = od * (result.CurrentRight - result.CurrentLeft) / (result.CurrentBottom - result.CurrentTop) * Ratio;

                        // Crops the shared video texture to the detection box, with v flipped as 1
                        // − bottom.
                        billboard.TextureRectangle = new RectangleF((float)result.CurrentLeft, (float)(1 - result.CurrentBottom), (float)(result.CurrentRight - result.CurrentLeft), (float)(result.CurrentBottom - result.CurrentTop));

                        // Keeps only the x component of either the scene camera's orientation or
                        // the calibration's, depending on rotateToCamera.
                        Vector3 orientation = new Vector3((rotateToCamera ? Scene.CameraOrientation.Value.x : calibration.Orientation.ToCameraOrientation().x), 0, 0);
                        // The billboard is centred halfway between foot and top, independent of
                        // this frame's transform.
                        billboard.SetIndependentTransform((c + b) / 2, Vector3.UnitScale, orientation.ToOrientation());
                        billboard.Resize(new SizeF((float)d1, (float)od));

                        // Writes the foot position and height to the trace output at error level
                        // for every tracked object on each update.
                        global::System.Diagnostics.Trace.TraceError("bottom: {0}, {1}, {2}, height: {3}", b.x, b.y, b.z, od);
                    });

                // Releases billboards whose ids are absent from this update. ToList materialises
                // the ids before removeBillboard alters the list.
                _activeBillboards.Select(b => b.ObjectId).Where(id => !trackingObjects.Any(r => r.ObjectId == id)).ToList().ForEach(removeBillboard);
            }
        }

        public void HideTracking()
        {
            // The ids are copied first because removeBillboard removes entries from
            // _activeBillboards.
            _activeBillboards.Select(b => b.ObjectId).ToList().ForEach(removeBillboard);
        }
        #endregion

        #region ISprite Implementation
        public SizeF ViewportSize { get; private set; }

        /// <summary>
        /// Only runs while the projection is visible. Flat frames report Size unchanged. Inclined
        /// ones are scaled by the pixel scale factor and the parent's derived x scale, then
        /// truncated to int.
        /// </summary>
        public override void CorrectNodePosition()
        {
            base.CorrectNodePosition();

            CameraProjection projection = GetCameraProjection();

            if (!projection.IsVisible) return;

            SizeF newSize = Size;

            if (IsInclined)
            {
                double scale = projection.PixelScaleFactor*Parent.Node.DerivedScale.x;
                newSize = new Size((int) (scale*Size.Width), (int) (scale*Size.Height));
            }

            // The event fires only when a side moves more than 5 px. A width change from 300 to
            // 304 is ignored, while 300 to 306 raises it.
            if (Math.Abs(newSize.Width - ViewportSize.Width) > 5 || Math.Abs(newSize.Height - ViewportSize.Height) > 5)
            {
                ViewportSize = newSize;
                CallHelper.Call(this, ViewportSizeChanged);
            }
        }
        #endregion

        /// <summary>
        /// Builds a world point at distance along the calibrated view direction. The x and y
        /// offsets are converted to world lengths by calibration.ToWorldOffset at that distance.
        /// </summary>
        private Vector3 toViewport(ImmersionCalibration calibration, double distance, double x, double y)
        {
            Vector3 cameraOrientation = calibration.Orientation.ToCameraOrientation();

            Vector3 direction = MapScene.GetCameraDirection(cameraOrientation); // corrected camera direction
            Vector3 up = MapScene.GetCameraUp(cameraOrientation); // corrected camera up vector

            Vector3 right = direction.Cross(up); // the X axis

            return calibration.Position + direction * distance + right * (Real)calibration.ToWorldOffset(distance, x) + up * (Real)calibration.ToWorldOffset(distance, y);
        }

        private double getFrameDistance()
        {
            // Relative Distance times the camera's field-of-view direction length. 0.5 on a
            // 20-unit field gives 10.
            return Distance * _videoCamera.FieldOfView.Direction.Length;
        }

        private double getFrameWidth()
        {
            // Flat frames use a fixed width of 300. Inclined ones span twice the half-angle's
            // tangent at the frame distance.
            return IsInclined ? Math.Tan(Angle)*getFrameDistance()*2 : 300;
        }

        /// <summary>
        /// Chooses among three placements: the calibrated image plane, the inclined field-of-view
        /// plane, or flat above the marker. Buttons are repositioned after each.
        /// </summary>
        private void setLocalTransform()
        {
            if (IsInclined)
            {
                if (_videoCamera.HasCalibratedPosition)
                {
                    ImmersionCalibration calibration = _videoCamera.CalibratedPosition;

                    // The vertical gap from the calibrated camera down to the image plane node
                    // serves as the viewing distance.
                    double distance = calibration.Position.y - _videoCamera.ImagePlane.Node.DerivedPosition.y;

                    double worldHeight = calibration.ToWorldOffset(distance, (float)IMMERSION_FRAME_HEIGHT_FACTOR);

                    Resize(new SizeF((float)(worldHeight * Ratio), (float)worldHeight));
                    
                    Vector3 direction = MapScene.GetCameraDirection(calibration.Orientation.ToCameraOrientation());

                    // The frame sits on the view ray at that distance, turned a quarter turn about
                    // X from the calibration orientation.
                    SetIndependentTransform(calibration.Position + direction * (Real)distance, Vector3.UnitScale, calibration.Orientation * Quaternion.FromAngleAxis(Utility.HALF_PI, Vector3.UnitX));
                }
                else
                {
                    // The rotation turns +Y onto the field-of-view direction. Incline then tilts
                    // about that rotation's X axis.
                    Quaternion rotation = Vector3.UnitY.GetRotationTo(_videoCamera.CameraSector.FieldOfView.Direction);
                    Vector3 xAxis;
                    Vector3 yAxis;
                    Vector3 zAxis;
                    rotation.ToAxes(out xAxis, out yAxis, out zAxis);

                    Quaternion inclineRotation = Quaternion.FromAngleAxis((Real)Incline, xAxis);

                    // The frame lies on the direction at the frame distance and is pushed half its
                    // height along its inclined up axis. This puts the bottom edge on the
                    // direction line.
                    Vector3 position = rotation * Vector3.UnitY * (Real)getFrameDistance() + inclineRotation * rotation * Vector3.UnitY * Height / 2;

                    SetLocalTransform(position, Vector3.UnitScale, inclineRotation * rotation);
                }
            }
            else
            {
                // Raised by the camera's height plus half the frame height, so the frame's bottom
                // edge rests on top of the marker.
                SetLocalTransform(Vector3.UnitY * (Real)(_videoCamera.Height + Height / 2), Vector3.UnitScale, Quaternion.Identity);
            }

            updatePositionVideoFrameButtons();
        }

        private SizeF getPreferredSize()
        {
            // Height is width divided by the video ratio. A flat frame at ratio 1.5 becomes
            // 300×200.
            double width = getFrameWidth();
            return new SizeF((float)width, (float)(width / Ratio));
        }

        #region Event Handlers
        private void videoTextureRenderer_VideoSizeChanged(object sender, EventArgs e)
        {
            // Hidden frames skip resizing. OnVisibleChanged calls setSize when the frame becomes
            // visible.
            if (IsVisible)
            {
                setSize();
            }
        }

        private void cameraSector_FieldOfViewChanged(object sender, EventArgs e)
        {
            setSize();
        }

        private void scene_VideoTransparencyChanged(object sender, EventArgs eventArgs)
        {
            VideoTextureRenderer.Transparency = (float)Scene.VideoTransparency;
            updateButtonsVisibility();
        }
        #endregion

        /// <summary>
        /// The left and right buttons share one drag behaviour type, and the incline button uses
        /// its own. Each behaviour is bound to the camera marker.
        /// </summary>
        private void createVideoFrameButtons()
        {
            _leftVideoFrameChangeButton = new CameraVideoFrameChangeButton(Scene);

            setup(
                _leftVideoFrameChangeButton,
                CAMERA_VIDEO_FRAME_LEFT_CHANGE_BUTTON_SKIN_ID,
                new CameraVideoFrameChangeByDragging(_leftVideoFrameChangeButton, _videoCamera),
                StringResources.CameraVideoFrameChangeButton_ToolTipTitle);

            _rightVideoFrameChangeButton = new CameraVideoFrameChangeButton(Scene);

            setup(
                _rightVideoFrameChangeButton,
                CAMERA_VIDEO_FRAME_RIGHT_CHANGE_BUTTON_SKIN_ID,
                new CameraVideoFrameChangeByDragging(_rightVideoFrameChangeButton, _videoCamera),
                StringResources.CameraVideoFrameChangeButton_ToolTipTitle);

            _inclineVideoFrameChangeButton = new CameraVideoFrameInclineChangeButton(Scene);

            setup(
                _inclineVideoFrameChangeButton,
                CAMERA_VIDEO_FRAME_INCLINE_CHANGE_BUTTON_SKIN_ID,
                new CameraVideoFrameInclineChangeByDragging(_inclineVideoFrameChangeButton, _videoCamera),
                StringResources.CameraVideoFrameChangeButton_InclineChange_ToolTipTitle);
        }

        /// <summary>
        /// Buttons start hidden until updateButtonsVisibility decides. The DragStopped subscription
        /// made here is removed in dispose.
        /// </summary>
        private void setup(BaseCameraVideoFrameChangeButton button, string skinId, DragBehavior dragBehavior, string title)
        {
            button.IsVisible = false;
            button.DragBehavior = dragBehavior;
            button.DragBehavior.DragStopped += videoFrameChangeButton_DragStopped;
            button.SetSkin(skinId);
            button.ToolTipInfo.Title = title;
        }

        /// <summary>
        /// Re-raises any button's drag stop as this frame's DragStopped, dropping the event data.
        /// </summary>
        private void videoFrameChangeButton_DragStopped(object sender, DataEventArgs<ISceneEntity> e)
        {
            CallHelper.Call(this, DragStopped);
        }

        private void updatePositionVideoFrameButtons()
        {
            // The left and right buttons sit at ±half the width, and the incline button at half
            // the height.
            _leftVideoFrameChangeButton.SetPosition(Width / 2);
            _rightVideoFrameChangeButton.SetPosition(-Width / 2);
            _inclineVideoFrameChangeButton.SetPosition(Height / 2);
        }

        private void updateButtonsVisibility()
        {
            bool isMinimalTransparency = Scene.VideoTransparency.DoubleCompare(MINIMAL_VIDEO_TRANSPARENCY) <= 0;
            // A missing frame data or texture counts as no video, because the null-conditional
            // chain yields null and null is not false.
            bool isVideoIsAvailable = _videoCamera.VideoFrameData?.Texture?.IsEmpty == false;

            // All four conditions must hold: the sector is editable, the frame is visible, video
            // is present and transparency is above the minimum.
            bool isVisible = _videoCamera.CameraSector.IsEditable
                && IsVisible
                && isVideoIsAvailable
                && !isMinimalTransparency;

            _leftVideoFrameChangeButton.IsVisible = isVisible;
            _rightVideoFrameChangeButton.IsVisible = isVisible;
            _inclineVideoFrameChangeButton.IsVisible = isVisible;
        }

        private void cameraSector_EditableChanged(object sender, EventArgs e)
        {
            updateButtonsVisibility();
        }

        /// <summary>
        /// Stored arrangement values are used as they are. Defaults are converted from degrees, so
        /// 45° becomes π/4 and 70° about 1.22 rad. setSize then applies them.
        /// </summary>
        private void setVideoFrameArrangement()
        {
            if (_videoCamera.TypedMarker.VideoFrameArrangement != null)
            {
                Incline = _videoCamera.TypedMarker.VideoFrameArrangement.Incline;
                Distance = _videoCamera.TypedMarker.VideoFrameArrangement.Distance;
                Angle = _videoCamera.TypedMarker.VideoFrameArrangement.Angle;
            }
            else
            {
                Incline = Utility.DegreesToRadians(DEFAULT_INCLINE);
                Distance = DEFAULT_RELATIVE_DISTANCE;
                Angle = Utility.DegreesToRadians(DEFAULT_ANGLE);
            }

            setSize();
        }

        /// <summary>
        /// A sprite that reuses the video renderer's material, so its texture rectangle can crop
        /// one tracked object.
        /// </summary>
        private class TrackingResultBillboard : SpriteBase
        {
            public int ObjectId { get; set; }

            public TrackingResultBillboard(MapScene scene, IVideoTextureRenderer renderer) : base(scene)
            {
                CreateEntity(renderer.MaterialName, RenderQueueGroupID.Overlay);
                Size = new SizeF(50, 100);
            }

            public override void Resize(SizeF newSize, bool force = false)
            {
                // Size is cleared to empty before delegating, so the base Resize starts from an
                // empty size each time.
                Size = default(SizeF);
                base.Resize(newSize, force);
            }
        }
    }
}
