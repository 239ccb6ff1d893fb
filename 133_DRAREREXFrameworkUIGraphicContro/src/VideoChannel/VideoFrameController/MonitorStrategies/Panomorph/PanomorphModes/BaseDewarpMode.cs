/*
 * Base for panomorph view modes, holding the current digital zoom (field of view in radians), the
 * mesh arrays subclasses fill and the pan/tilt limits for the camera position. From MaxRealFov it
 * derives the zoom steps, a PTZ factor and an aspect ratio that blends the mode's flat ratio
 * toward the view's ratio as zoom narrows. Get3DModelData clears the arrays, lets the subclass
 * fill them and raises VertexDataUpdated. The Zoom setter raises the same event when the value
 * changes and either the subclass recalculates its intermediate mesh or the zoom crosses the
 * immersive threshold.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Panomorph;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel.VideoFrameController.MonitorStrategies.FishEye;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Geometry;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.VideoFrameController.MonitorStrategies.Panomorph.PanomorphModes
{
    public abstract class BaseDewarpMode
    {
        /// <summary>
        /// Filled by subclasses in GetImmersiveData; GetVertexArray returns ImmersiveVerticesArr
        /// unless overridden.
        /// </summary>
        public Vertex3D[] ImmersiveVerticesArr;
        public Vertex3D[] FlatEllipseVerticesArr;
        public Vertex3D[] IntermediateVerticesArr;
        public int[] IndexPointerArr;

        /// <summary>
        /// DEFAULT_ZOOM_PARAMETERS is static and initialized before any instance, so this
        /// initializer sees it even though it is declared later.
        /// </summary>
        private DigitalZoomParameters _zoom = DEFAULT_ZOOM_PARAMETERS;
        protected readonly FishEyeBaseCoordinatesCalculator FishEyeCalculator;

        protected BaseDewarpMode(FishEyeBaseCoordinatesCalculator fisheyeCalculator)
        {
            FishEyeCalculator = fisheyeCalculator;
        }

        public virtual void Setup()
        {
            // Starts with a box of size 2π by π around zero; a single-sphere camera then has one
            // side cut per position.
            PanTiltLimits = Box.FromCenterAndSize(Vertex.ZERO, new Vertex(Math.PI * 2, Math.PI));

            if (FishEyeCalculator.SphereCount == 1)
            {
                switch (FishEyeCalculator.CameraPosition)
                {
                    case DRAREREX.BusinessLayer.Contracts.Configuration.Panomorph.PanomorphCameraPosition.Wall:
                        PanTiltLimits.Second.Y = 0;
                        break;
                    case DRAREREX.BusinessLayer.Contracts.Configuration.Panomorph.PanomorphCameraPosition.Ceiling:
                        PanTiltLimits.First.Y = 0;
                        break;
                    case DRAREREX.BusinessLayer.Contracts.Configuration.Panomorph.PanomorphCameraPosition.Ground:
                        PanTiltLimits.First.X = -Math.PI / 2;
                        PanTiltLimits.Second.X = Math.PI / 2;
                        break;
                }
            }
        }

        /// <summary>
        /// Default zoom is a π field of view with an empty center point.
        /// </summary>
        public static readonly DigitalZoomParameters DEFAULT_ZOOM_PARAMETERS = new DigitalZoomParameters(PointF.Empty, (float)Math.PI);

        public DigitalZoomParameters Zoom
        {
            get { return _zoom; }
            set
            {
                // Compares old and new ZoomValue before _zoom is replaced; the second flag is true
                // when the zoom crosses the MaxRealFov threshold.
                var immersiveViewChanged = !MathHelper.FloatEqual(ZoomValue, value.ZoomValue);
                var active = !(IsImmersiveView(ZoomValue) == IsImmersiveView(value.ZoomValue));
                _zoom = value;
                // _zoom is already updated, so CalculateIntermediateMesh sees the new zoom; it
                // runs only when the value changed.
                if (immersiveViewChanged && (CalculateIntermediateMesh() | active))
                    OnVertexDataUpdated();
            }
        }

        public float ZoomValue => Zoom.ZoomValue;
        public float MaxRealFov { get; protected set; }

        public bool IsImmersiveView(float zoom)
        {
            // Immersive means the zoom is not above MaxRealFov, compared with
            // MathHelper.FloatCompare at 4.
            return MathHelper.FloatCompare(zoom, MaxRealFov, 4) <= 0;
        }

        public bool IsImmersiveView()
        {
            return IsImmersiveView(ZoomValue); 
        }

        public event EventHandler VertexDataUpdated;

        protected static IEnumerable<double> DefaultZoomSteps()
        {
            return new[] { 90.0, 70.0, 52.0, 40.0, 30.0, 20.0, 10.0 };
        }

        public IList<float> ZoomSteps()
        {
            // For example, MaxRealFov of 60° gives a 59° step, so the list is 180, 59, 52, 40, 30,
            // 20 and 10 degrees, returned in radians.
            var fovStep = MathHelper.ConvertRadiansToDegrees(MaxRealFov) - 1;
            return new[] { 180.0, fovStep }.Concat(DefaultZoomSteps().Where(v => v < fovStep))
                .Select(v => (float)MathHelper.ConvertDegreesToRadians(v)).ToArray();
        }

        public abstract double GetAnglePerPixel(double zoom, Vertex fullSize);

        public abstract Vertex GetLimitOffset(double zoom);

        public DRAREREX.BusinessLayer.Contracts.Configuration.Panomorph.PanomorphViewType PanomorphViewType { get; protected set; }

        public abstract float GetRequiredFov(Box panTiltArea);

        public double RealFov => GetRealFov(ZoomValue);

        protected double GetRealFov(double zoomValue) => Math.Min(MaxRealFov, zoomValue);

        public Vertex GetRequiredEllipseSize(Vertex fullSize)
        {
            return new Vertex(Math.PI, Math.PI) / GetAnglePerPixel(ZoomValue, fullSize);
        }

        public double GetPtzFactor(double zoom)
        {
            // Ranges from 0 at zoom π to 1 at MaxRealFov, clamped to that range; with MaxRealFov
            // π/2, zoom 3π/4 gives 0.5.
            return MathHelper.FitToInterval((Math.PI - zoom) / (Math.PI - MaxRealFov), 0d, 1d);
        }

        public Vertex GetZoomedSize(double zoom)
        {
            return GetZoomedSize(zoom, ViewMaxSize);
        }

        public Vertex GetZoomedSize(double zoom, Vertex fullSize)
        {
            double aspectRatio = GetAspectRatio(zoom);
            var VideoChannelViewSize = fullSize;
            // Largest rectangle of that aspect ratio inside fullSize, e.g. 1600×900 at ratio 2
            // gives min(800, 900) = 800, so 1600×800.
            var remainder = Math.Min(VideoChannelViewSize.X / aspectRatio, VideoChannelViewSize.Y);
            return new Vertex(remainder * aspectRatio, remainder);
        }

        /// <summary>
        /// Falls back to the calculator's output video size while its ViewMaxSize is zero.
        /// </summary>
        public Vertex ViewMaxSize => FishEyeCalculator.ViewMaxSize != Vertex.ZERO ? FishEyeCalculator.ViewMaxSize : (Vertex)FishEyeCalculator.OutputVideoSize;

        public double GetAspectRatio(double zoom)
        {
            double flatAspectRatio = FlatAspectRatio;
            // Linear blend, e.g. flat ratio 1, view ratio 16/9 and PTZ factor 0.5 give about 1.39;
            // with a zero view size only the flat ratio is used.
            return flatAspectRatio + (ViewMaxSize != Vertex.ZERO ? (ViewMaxSize.Ratio - flatAspectRatio) * GetPtzFactor(zoom) : 0);
        }

        public void Get3DModelData(Size textureSize, SizeF textureDimensions, bool flipY)
        {
            // All arrays are cleared first, so a subclass that fills only some of them leaves no
            // stale data behind.
            ImmersiveVerticesArr = null;
            FlatEllipseVerticesArr = null;
            IntermediateVerticesArr = null;
            IndexPointerArr = null;

            GetImmersiveData(flipY);
            OnVertexDataUpdated();
        }

        protected abstract void GetImmersiveData(bool flipY);

        protected virtual bool CalculateIntermediateMesh() => false;

        public virtual Vertex3D[] GetVertexArray()
        {
            return ImmersiveVerticesArr;
        }

        protected abstract double FlatAspectRatio { get; }

        public Box PanTiltLimits{ get; protected set; }

        public abstract Vertex OutputVideoToPanTilt(PointF outVideoPoint);

        public abstract PointF PanTiltToOutputVideo(Vertex panTilt);

        private void OnVertexDataUpdated()
        {
            CallHelper.Call(this, VertexDataUpdated);
        }
    }
}
