/*
 * Runs dewarping for panomorph and fisheye video on top of the coordinate calculator it inherits.
 * It delegates geometry to a dewarp mode object, which is perimetric or PTZ depending on the
 * settings' view type. The current pan, tilt and zoom live in that mode, and every value set
 * through CurrentZoomParameters is clamped to the zoom steps and the pan and tilt limits. Before
 * InitializeModel succeeds, zoom requests are stored in a ZoomParametersSaver instead of being
 * applied. A successful initialization records the texture sizes, builds the model, restores or
 * resets the view, raises events and then replays the stored request. Stop and Dispose call
 * FinalizeModel, which clears IsInitialized.
 */
using DRAREREX.Framework.BaseUtils.Logging;
using System;
using System.Drawing;

using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.BusinessLayer.Contracts.Configuration.Panomorph;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Panomorph;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel.VideoFrameController.MonitorStrategies.FishEye;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel.VideoFrameController.MonitorStrategies.Panomorph.PanomorphModes;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Geometry;

using OpenTK.Graphics.OpenGL;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.VideoFrameController.MonitorStrategies
{
    public abstract class BaseDewarpController : FishEyeBaseCoordinatesCalculator, IDewarpController, IDisposable, IBaseDewarpController
    {
        private bool _isDisposed;
        /// <summary>
        /// Multiplied by the absolute change in zoom value to get the zooming part of
        /// GetAnimationDurationForZooming.
        /// </summary>
        private const float ANIMATION_TIME_FOR_FULL_ZOOMING_INTERVAL = 10.0f;
        /// <summary>
        /// Multiplied by the absolute change in pan (the X of the zoom point) to get the panning
        /// part of the same duration.
        /// </summary>
        private const float ANIMATION_TIME_FOR_PAN_CHANGING = 3.0f;
        /// <summary>
        /// True only while the public InitializeModel runs, and reported in its debug log line.
        /// </summary>
        private bool _isInitializationInProcess;
        /// <summary>
        /// Upper cap for the point-click zoom. It is converted to radians before use, so 80 degrees
        /// becomes about 1.396.
        /// </summary>
        private const float POINT_CLICK_MAX_FOV_DEGREE = 80.0f;
        /// <summary>
        /// Subclass hook that builds the concrete model. If it returns false, the public overload
        /// calls FinalizeModel and returns false.
        /// </summary>
        protected abstract bool InitializeModel(ITexture texture, Size outputSize);

        #region Implementation of IDewarpController

        public IBaseDewarpController Dewarp
        {
            get { return this; }
        }

        public PrimitiveType DrawMode { get; protected set; }

        public DigitalZoomParameters CurrentZoomParameters
        {
            get { return DewarpMode.Zoom; }
            // Every assignment through this setter is passed through CorrectNonRolledZoom, so the
            // mode only receives zoom values fitted to the steps and limits.
            private set { DewarpMode.Zoom = CorrectNonRolledZoom(value); }
        }

        /// <summary>
        /// Computes where a drag of shift pixels would lead from start, with the same correction a
        /// real move gets. It changes no state and does not check whether navigation is allowed.
        /// </summary>
        public DigitalZoomParameters GetDigitalZoomParametersForMove(DigitalZoomParameters start, Point shift)
        {
            return (CorrectNonRolledZoom(movePanTiltZoom(shift, start)));
        }


        private DigitalZoomParameters movePanTiltZoom(Point moveValue, DigitalZoomParameters zoom)
        {
            // The angle per pixel comes from the mode and depends on the zoom value and the view's
            // maximum size.
            double anglePerPixel = DewarpMode.GetAnglePerPixel(zoom.ZoomValue, DewarpMode.ViewMaxSize);
            double halfFov = DewarpMode.RealFov / 2;

            if (ViewType == PanomorphViewType.PTZ)
            {
                if (Math.Abs(zoom.ZoomPoint.Y) > halfFov)
                {
                    // In the PTZ view, when the tilt is beyond half the field of view, the step
                    // per pixel is divided by the larger cosine of the view's two tilt edges. This
                    // keeps drags near the poles responsive. For example, with a tilt of 1.2 rad
                    // and a half field of view of 0.5 rad, the edges are at 0.7 and 1.7 rad and
                    // the divisor is cos 0.7 ≈ 0.76.
                    anglePerPixel /= Math.Max(Math.Cos(zoom.ZoomPoint.Y - halfFov), Math.Cos(zoom.ZoomPoint.Y + halfFov));
                }
            }

            // The shift is subtracted from the zoom point. With 0.01 rad per pixel, a shift of
            // (10, -5) moves the point by (-0.1, +0.05).
            return new DigitalZoomParameters(zoom.ZoomPoint - new SizeF((float)(moveValue.X * anglePerPixel), (float)(moveValue.Y * anglePerPixel)), zoom.ZoomValue);
        }


        /// <summary>
        /// makes bounds valid considering somewhere region is out of output area 
        /// </summary>
        private static RectangleF adjustBounds(RectangleF bounds)
        {
            // Used both as the clip region and as the fallback when the clipped area is empty.
            RectangleF allBoundsSelected = Box.NORMALIZED;

            // clipping of bounds not over the limits of 0 to 1 of original frame
            bounds = RectangleF.Intersect(bounds, allBoundsSelected);

            // An area lying wholly outside the frame, for example (1.2, 0, 0.5, 0.5), has no
            // overlap and selects the whole frame.
            if (bounds.Width <= 0 || bounds.Height <= 0)
            {
                return allBoundsSelected;
            }

            return bounds;
        }

        private float adjustFishEyeZoom(float zoom)
        {
            // Fits the zoom into the interval given by the last and first entries of ZoomSteps, in
            // that order. ZoomSteps must therefore be non-empty.
            return MathHelper.FitToInterval(zoom, ZoomSteps[ZoomSteps.Count - 1], ZoomSteps[0]);
        }

        /// <summary>
        /// First fits the zoom value. It then clamps pan against the limits, adjusted by the mode's
        /// offset for that zoom, within the ±π range, and clamps tilt within the ±π/2 range.
        /// </summary>
        private DigitalZoomParameters correctZoom(DigitalZoomParameters zoom)
        {
            float zoomValue = adjustFishEyeZoom(zoom.ZoomValue);

            Box limits = DewarpMode.PanTiltLimits;
            Vertex limitOffset = DewarpMode.GetLimitOffset(zoomValue);

            // For a wall-mounted camera the tilt limits are always narrowed by the offset unless
            // the view is immersive with more than one sphere in a non-perimeter view type.
            bool forceCorrectTiltUpperLimit = CameraPosition == PanomorphCameraPosition.Wall &&
                                              (SphereCount == 1 || !DewarpMode.IsImmersiveView(zoomValue) || ViewType == PanomorphViewType.Perimeter);

            return new DigitalZoomParameters(new PointF(
                (float)correctValue(zoom.ZoomPoint.X,
                                    correctLimit(limits.First.X, -Math.PI, limitOffset.X),
                                    correctLimit(limits.Second.X, Math.PI, -limitOffset.X))
                ,
                (float)correctValue(zoom.ZoomPoint.Y,
                                    correctLimit(limits.First.Y, -Math.PI / 2, limitOffset.Y, forceCorrectTiltUpperLimit),
                                    correctLimit(limits.Second.Y, Math.PI / 2, -limitOffset.Y, forceCorrectTiltUpperLimit))
                ), zoomValue);
        }

        /// <summary>
        /// A limit equal to the full-range bound (for example a pan minimum of -π) is kept
        /// unchanged unless forceCorrect is set. Any other limit is moved by the offset, so a limit
        /// of -1.0 with an offset of 0.2 becomes -0.8.
        /// </summary>
        private static double correctLimit(double limit, double noChangeLimit, double limitOffset, bool forceCorrect = false)
        {
            if (!forceCorrect && MathHelper.DoubleEqual(limit, noChangeLimit))
            {
                return limit;
            }

            return limit + limitOffset;
        }

        /// <summary>
        /// When the violated bound is exactly ±π, the value is wrapped by one full turn instead of
        /// clamped, so pan can go round the circle. With a maximum of π, an input of 3.3 becomes
        /// 3.3 − 2π ≈ −2.983; any other bound clamps.
        /// </summary>
        private static double correctValue(double valueToCorrect, double minVal, double maxVal)
        {
            if (valueToCorrect > maxVal)
            {
                return MathHelper.DoubleEqual(maxVal, Math.PI) 
                           ? valueToCorrect - 2 * Math.PI
                           : maxVal;
            }

            if (valueToCorrect < minVal)
            {
                return MathHelper.DoubleEqual(minVal, -Math.PI) 
                           ? valueToCorrect + 2 * Math.PI
                           : minVal;
            }

            return valueToCorrect;
        }

        /// <summary>
        /// Estimates which part of the input frame is visible. It maps eight output border points
        /// (the corners and edge midpoints) to input coordinates and takes their bounding box.
        /// Outside an initialized immersive view it returns the whole frame.
        /// </summary>
        public RectangleF GetCurrentRelativeWindow()
        {
            if (!IsInitialized || !DewarpMode.IsImmersiveView())
            {
                return new RectangleF(0, 0, 1, 1);
            }
      
            Point[] controlPointCandidates = new Point[]
            {
                new Point(0, 0),
                new Point(OutputVideoSize.Width / 2, 0),
                new Point(OutputVideoSize.Width, 0),
                new Point(OutputVideoSize.Width, OutputVideoSize.Height / 2),
                new Point(OutputVideoSize.Width, OutputVideoSize.Height),
                new Point(OutputVideoSize.Width / 2, OutputVideoSize.Height),
                new Point(0, OutputVideoSize.Height),
                new Point(0, OutputVideoSize.Height / 2)
            };
            float minX = 0;
            float minY = 0;
            float maxX = 0;
            float maxY = 0;
            bool first = true;

            foreach (var controlPointCandidate in controlPointCandidates)
            {
                PointF? inputPoint = GetRelativeInputPointByOutput(controlPointCandidate);

                if (inputPoint == null)
                {
                    continue;
                }

                // A point that maps to exactly (0, 0) is skipped like an unmapped one.
                if (inputPoint.Value.IsEmpty)
                {
                    continue;
                }

                // The first accepted point seeds all four bounds, so the zero initial values never
                // enter the result.
                if (first)
                {
                    minX = maxX = inputPoint.Value.X;
                    minY = maxY = inputPoint.Value.Y;
                    first = false;
                }
                else
                {
                    if (MathHelper.FloatCompare(inputPoint.Value.X, minX) < 0)
                    {
                        minX = inputPoint.Value.X;
                    }

                    if (MathHelper.FloatCompare(maxX, inputPoint.Value.X) < 0)
                    {
                        maxX = inputPoint.Value.X;
                    }

                    if (MathHelper.FloatCompare(inputPoint.Value.Y, minY) < 0)
                    {
                        minY = inputPoint.Value.Y;
                    }

                    if (MathHelper.FloatCompare(maxY, inputPoint.Value.Y) < 0)
                    {
                        maxY = inputPoint.Value.Y;
                    }
                }
            }

            var result = new RectangleF(minX, minY, maxX - minX, maxY - minY);

            // RectangleF.IsEmpty is true when the width or height is not positive, so a single
            // point or a degenerate box falls back to the whole frame.
            if (!result.IsEmpty)
            {
                return result;
            }

            return new RectangleF(0, 0, 1, 1);
        }

        public float ZoomValue
        {
            get { return CurrentZoomParameters.ZoomValue; }
        }

        public PointF PanTilt
        {
            get { return CurrentZoomParameters.ZoomPoint; }
        }

        public Size GetZoomedVideoSize()
        {
            return DewarpMode.GetZoomedSize(ZoomValue);
        }

        public Size GetZoomedVideoSize(Size videoSize)
        {
            return DewarpMode.GetZoomedSize(ZoomValue, videoSize);
        }

        public bool IsInitialized { get; protected set; }

        public bool IsStarted { get; private set; }

        /// <summary>
        /// Once initialized, the perimeter view type always allows navigation. Other view types
        /// allow it only when the given zoom is immersive.
        /// </summary>
        public bool IsNavigationAllowedForZoom(DigitalZoomParameters zoom)
        {
            return IsInitialized && (ViewType == PanomorphViewType.Perimeter || DewarpMode.IsImmersiveView(zoom.ZoomValue));
        }

        protected bool FlipY { get; private set; }

        protected SizeF TextureDimensions { get; private set; }

        public int[] IndexArray
        {
            get { return DewarpMode.IndexPointerArr; }
        }

        public PanomorphViewType ViewType
        {
            get { return Settings.ViewType; }
        }

        public event EventHandler PanomorphVertexDataUpdated;

        public event EventHandler PTZChanged;

        public event EventHandler IsStartedChanged;

        public event EventHandler InitializationCompleted;

        public event EventHandler PanomorphSettingsChanged;

        /// <summary>
        /// Holds zoom requests made before initialization. applyCachedZoomParametersAndCommands
        /// replays them after InitializeModel succeeds.
        /// </summary>
        private readonly ZoomParametersSaver ZoomParametersSaver = new ZoomParametersSaver();

        protected BaseDewarpController()
        {
            // Reads Settings through the base class, so those settings must already be usable when
            // the constructor runs.
            updateDewarpMode();            
        }

        protected void OnPTZChanged()
        {
            this.Call(PTZChanged);
        }

        private void OnInitializationCompleted()
        {
            this.Call(InitializationCompleted);
        }

        public DigitalZoomParameters GetDefaultZoomParameters(float zoomValue)
        {
            return CorrectNonRolledZoom(new DigitalZoomParameters(Panomorph.PanomorphModes.BaseDewarpMode.DEFAULT_ZOOM_PARAMETERS.ZoomPoint, zoomValue));
        }

        public void Start()
        {
            IsStarted = true;
            CallHelper.Call(IsStartedChanged, this);
        }

        public void Stop()
        {
            FinalizeModel();
            IsStarted = false;
            CallHelper.Call(IsStartedChanged, this);
        }

        /// <summary>
        /// Returns the larger of the zoom time and the pan time; tilt changes are not counted. For
        /// example, zoom 1.0→0.5 gives 5, and a pan change of 1 rad gives 3, so the result is 5.
        /// </summary>
        public float GetAnimationDurationForZooming(DigitalZoomParameters oldParams, DigitalZoomParameters newParams)
        {
            var zoomChangingTime = Math.Abs(oldParams.ZoomValue - newParams.ZoomValue) * ANIMATION_TIME_FOR_FULL_ZOOMING_INTERVAL;

            return (float)Math.Max(Math.Abs(newParams.ZoomPoint.X - oldParams.ZoomPoint.X) * ANIMATION_TIME_FOR_PAN_CHANGING, zoomChangingTime);
        }

        /// <summary>
        /// Returns the zoom value for point-click algorithm
        /// </summary>
        public float GetZoomValueForPointToClick()
        {
            // Uses the current zoom value unless it exceeds the 80-degree cap in radians.
            return Math.Min(ZoomValue, (float)MathHelper.ConvertDegreesToRadians(POINT_CLICK_MAX_FOV_DEGREE));
        }

        public void ChangeViewSize(Size newViewAspectSize, Size newViewClientSize, Size newViewMaxSize)
        {
            // Stores the new maximum view size and notifies listeners, because angle-per-pixel and
            // the output offset depend on it.
            ViewMaxSize = newViewMaxSize;
            OnPTZChanged();
        }

        /// <summary>
        /// Half the difference between the zoomed size and the maximum view size, limited to zero.
        /// A zoomed width of 800 in a 1000 view gives -100; a larger zoomed size gives 0.
        /// </summary>
        private Vertex outputPointOffset
        {
            get { return Vertex.Min((DewarpMode.GetZoomedSize(ZoomValue) - ViewMaxSize) / 2, Vertex.ZERO); }
        }

        public PointF GetRelativeInputPointByOutput(PointF outputPoint)
        {
            // Output points are shifted by the offset before the mode maps them to pan and tilt.
            // Area zooms apply the same translation.
            return (PointF)OutputVideoToPanTiltAction((PointF)((Vertex)outputPoint + outputPointOffset));
        }

        public virtual void ExecuteAreaZoom(RectangleF zoomArea)
        {
            // Computed before the initialization check. When uninitialized this is the default
            // zoom at ZoomSteps[0], and it is stored for later.
            var zoom = GetZoomParametersByAreaZoom(zoomArea);
            if (!IsInitialized)
            {
                ZoomParametersSaver.SaveDefaultZoom(zoom);
                return;
            }
            // If the current zoom does not allow navigation, the area is ignored and the view goes
            // to the default point at ZoomSteps[0].
            if(!IsNavigationAllowedForZoom(CurrentZoomParameters))
            {
                zoom = GetDefaultZoomParameters(ZoomSteps[0]);
            }
            ExecuteZoomParameters(zoom);
        }

        /// <summary>
        /// A repeated call does nothing once the first call has finalized the model.
        /// </summary>
        public void Dispose()
        {
            if (_isDisposed)
                return;

            FinalizeModel();

            _isDisposed = true;
        }

        public Vertex3D[] VertexArray
        {
            get { return DewarpMode.GetVertexArray(); }
        }

        /// <summary>
        /// Outside immersive view, for non-perimeter types, the point is pulled toward the camera
        /// orientation. With the camera at (0, 0), a point of (1, 0.5) and a PTZ factor of 0.5, the
        /// result is (0.5, 0.25). correctZoom then clamps it.
        /// </summary>
        private DigitalZoomParameters CorrectNonRolledZoom(DigitalZoomParameters zoom)
        {
            float zoomValue = adjustFishEyeZoom(zoom.ZoomValue);           

            // Outside immersive view in a non-perimeter view type, the requested point is scaled
            // toward the camera orientation by the PTZ factor, before it is clamped to the limits.
            if (ViewType != PanomorphViewType.Perimeter && !DewarpMode.IsImmersiveView(zoomValue))
            {
                var cameraPosition = ToPanTilt(DewarpSphereOrientation);

                zoom = new DigitalZoomParameters(
                    (PointF)(cameraPosition + (zoom.ZoomPoint - cameraPosition) * DewarpMode.GetPtzFactor(zoomValue)),
                    zoomValue);
            }

            return correctZoom(zoom);
        }

        public static Vertex ToPanTilt(Axiom.Math.Quaternion q)
        {
            return toCameraOrientation(q);
        }

        /// <summary>
        /// Converts quaternion to the PanTilt values which are understandable for the camera
        /// </summary>
        private static Vertex toCameraOrientation(Axiom.Math.Quaternion q)
        {
            Axiom.Math.Vector3 x, y, z;
            q.ToAxes(out x, out y, out z);
            // Pan is atan2 of the rotated z axis's x and z parts, and tilt is minus the arcsine of
            // its y part. An unrotated axis (0, 0, 1) gives pan 0 and tilt 0.
            return new Vertex(Math.Atan2(z.x, z.z), -Math.Asin(z.y));
        }

        public override void SetPanomorphSettings(IImmervisionPanomorphSettings panomorphSettings)
        {
            // The base settings are applied first, because updateDewarpMode reads ViewType from
            // them before the view is reset.
            base.SetPanomorphSettings(panomorphSettings);
            updateDewarpMode();
            ResetView();
        }

        public void ExecuteZoomParameters(DigitalZoomParameters zoom)
        {
            // Applied at once when initialized; otherwise kept as the default zoom for the replay
            // after initialization.
            if (IsInitialized)
            {
                ExecuteZoomByCenterPoint(zoom);
            }
            else
            {
                ZoomParametersSaver.SaveDefaultZoom(zoom);
            }
        }

        public PointF GetInputVideoPointByOutputVideoPoint(PointF outputVideoPoint)
        {
            return PanTiltToInputVideoPoint(DewarpMode.OutputVideoToPanTilt(outputVideoPoint));
        }
        
        public PointF GetOutputVideoPointByInputVideoPoint(PointF inputVideoPoint)
        {
            return DewarpMode.PanTiltToOutputVideo(InputVideoToPanTilt(inputVideoPoint));
        }


        /// <summary>
        /// Create PTZParameters based on zoom area from UI perspective.
        /// </summary>
        /// <param name="zoomArea"> Rectangle in output space[0..1] </param>
        public DigitalZoomParameters GetZoomParametersByAreaZoom(RectangleF zoomArea)
        {
            // The normalized area is clipped to the unit square, scaled into pixels of the maximum
            // view size and translated by the output offset before conversion to pan and tilt.
            return GetZoomParametersByAreaZoom((adjustBounds(zoomArea) * new Box(Vertex.ZERO, ViewMaxSize))
                                                                .Translated(outputPointOffset),
                                               isInputArea: false);
        }

        /// <summary>
        /// Create PTZParameters based on zoom area from UI perspective.
        /// </summary>
        /// <param name="zoomArea"> Rectangle in input space[0..1] </param>
        public virtual DigitalZoomParameters GetZoomParametersByInputAreaZoom(RectangleF zoomArea)
        {
            return GetZoomParametersByAreaZoom(adjustBounds(zoomArea), isInputArea: true);
        }

        protected DigitalZoomParameters GetZoomParametersByAreaZoom(RectangleF zoomArea, bool isInputArea)
        {
            // Without a model, any area gives the default zoom at the first zoom step.
            if (!IsInitialized)
            {
                return GetDefaultZoomParameters(ZoomSteps[0]);
            }

            // Picks which mapping turns area points into pan and tilt: input video or output
            // video.
            DigitalZoomParameters zoom = CalculateZoomByArea(zoomArea, isInputArea ? InputVideoToPanTiltAction : OutputVideoToPanTiltAction);

            return CorrectNonRolledZoom(zoom);
        }

        private Func<PointF, Vertex> OutputVideoToPanTiltAction
        {
            get { return DewarpMode.OutputVideoToPanTilt; }
        }

        private Func<PointF, Vertex> InputVideoToPanTiltAction
        {
            get { return InputVideoToPanTilt; }
        }

        public void ExecuteMove(Point moveValue)
        {
            // Drags are ignored when the current zoom does not allow navigation. Otherwise the
            // moved point is corrected by the CurrentZoomParameters setter.
            if (IsNavigationAllowedForZoom(CurrentZoomParameters))
            {
                ExecuteZoomByCenterPoint(movePanTiltZoom(moveValue, CurrentZoomParameters));
            }
        }

        private void ExecuteZoomByCenterPoint(DigitalZoomParameters zoom)
        {
            if (!IsInitialized)
                return;

            // Goes through the correcting setter; listeners are notified after the mode holds the
            // new zoom.
            CurrentZoomParameters = zoom;
            OnPTZChanged();
        }

        public PanomorphLensDescription CameraLens
        {
            get { return Settings.PanomorphCameraLensType; }
        }

        public void ResetView()
        {
            // Does nothing before initialization and raises no PTZChanged itself. InitializeModel
            // raises it after calling this.
            if (IsInitialized)
            {
                CurrentZoomParameters = Panomorph.PanomorphModes.BaseDewarpMode.DEFAULT_ZOOM_PARAMETERS;
            }
        }

        public bool InitializeModel(ITexture texture, Size outputSize, bool reset)
        {
            try
            {
                Log.Debug(String.Format("InitializeModel, Initialization requested, current state: IsInitializationInProcess={0}, IsInitialized={1}, textureSize={2}, normalizedOutputSize={3}",
                    _isInitializationInProcess, IsInitialized, texture.OriginalImageSize, outputSize));

                _isInitializationInProcess = true;


                // The sizes and texture flags are stored before the subclass hook runs, so the
                // hook and Get3DModelData can use them.
                InputVideoSize = texture.OriginalImageSize;
                TextureDimensions = texture.TextureDimensions;
                FlipY = texture.FlipY;
                OutputVideoSize = outputSize;

                if (!InitializeModel(texture, outputSize))
                {
                    // A failed hook leaves the controller finalized and reports failure.
                    FinalizeModel();
                    return false;
                }

                DewarpMode.Get3DModelData(InputVideoSize, TextureDimensions, FlipY);

                IsInitialized = true;

                if (reset)
                {
                    ResetView();
                }
                else
                {
                    // Assigning the value to itself runs it through the correction again, now
                    // against the new sizes and model.
                    CurrentZoomParameters = CurrentZoomParameters;
                }

                OnPTZChanged();
                OnInitializationCompleted();

                // Runs after IsInitialized is set, so the replayed Execute calls apply the zoom
                // instead of storing it again.
                applyCachedZoomParametersAndCommands();

                return true;
            }
            catch (Exception ex)
            {
                // Any exception is logged and the method returns false; the finally block still
                // clears the in-process flag.
                Log.Error(ex, "InitializeModel, exception during initialization.");
            }
            finally
            {
                _isInitializationInProcess = false;
            }
            return false;
        }

        protected virtual void FinalizeModel()
        {
            // Subclasses that override this must keep clearing IsInitialized, because the Execute
            // methods depend on it.
            IsInitialized = false;
        }

        public void SetOutputBuffer(Size outputBufferSize)
        {
            OutputVideoSize = outputBufferSize;
            OnPTZChanged();
        }

        private void applyCachedZoomParametersAndCommands()
        {
            // Each cached value is checked with a false argument and then fetched with true. A
            // stored area zoom takes priority, and the default zoom is not replayed in that call.
            if (!ZoomParametersSaver.GetAreaZoomAndClear(false).IsEmpty)
            {
                ExecuteAreaZoom(ZoomParametersSaver.GetAreaZoomAndClear(true));
                return;
            }
            if (ZoomParametersSaver.GetDefaultZoomAndClear(false) != null)
            {
                ExecuteZoomParameters(ZoomParametersSaver.GetDefaultZoomAndClear(true));
            }
        }

        public Size GetRequiredVideoSize()
        {
            return GetRequiredVideoSize(DewarpMode.ViewMaxSize);
        }

        public Size GetRequiredVideoSize(Size videoSize)
        {
            // Divides the ellipse size needed for videoSize by the first ellipse's size and takes
            // the union with the minimum viewport size. Ellipses must have at least one entry.
            return LayoutUtils.UnionSizes((Size)Vertex.DivideCoords(DewarpMode.GetRequiredEllipseSize(videoSize), Ellipses[0].Size),
                GlobalConsts.PanomorphViewportMinSize);
        }

        protected void OnPanomorphSettingsChanged()
        {
            this.Call(PanomorphSettingsChanged);
        }

        protected override void OnVertexDataUpdated(object sender, EventArgs e)
        {
            this.Call(PanomorphVertexDataUpdated);
        }

        private void updateDewarpMode()
        {
            // A new mode is created only when none exists or its view type differs from the
            // settings. Every view type other than PTZ gets the perimetric mode.
            if (DewarpMode?.PanomorphViewType != ViewType)
            {
                DewarpMode = Settings.ViewType != PanomorphViewType.PTZ
                                 ? (Panomorph.PanomorphModes.BaseDewarpMode)new PanomorphPerimetricMode(this, Settings.ShowFullPerimeter)
                                 : new PTZDewarpMode(this);
            }

            // Setup runs and the zoom steps are refreshed on every call, even when the mode object
            // is kept.
            DewarpMode.Setup();
            ZoomSteps = DewarpMode.ZoomSteps();
        }

        #endregion
    }
}
