/*
 * Adapts a video frame drawing area to a dewarping controller. Until the controller is
 * initialized, sizes and coordinates come from the base area. Once it is initialized, coordinate
 * conversions can go through the controller's input-to-output point mappings, and the video size
 * comes from the digital zoom area. The cameraTransformRequired check chooses the path on each
 * call. The InitializationCompleted subscription keeps IsInitialized in step with the controller.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.Configuration.Panomorph;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Panomorph;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.VideoFrame
{
    public class PanomorphVideoFrameDrawingArea: VideoFrameDrawingArea
    {
        private readonly IDewarpController _sdk;
        private readonly IVideoFrameDrawingArea _digitalZoomDrawingArea;

        /// <summary>Флаг отрисовки простых детекторов (незавершена инициализация графической библиотеки)</summary>
        public override bool IsSimpleDetectorsDrawing => !_sdk.IsInitialized;

        /// <summary>
        /// Bounds restriction is switched off exactly when coordinate conversions go through the
        /// controller.
        /// </summary>
        public override bool RestrictByAreaBounds => !cameraTransformRequired;

        //свойства
        //=======================================================================

        /// <summary>Требуется ли трансформация координат с учетом того как отображается камера</summary>
        private bool cameraTransformRequired => _sdk.IsInitialized && _sdk.Dewarp.ViewType != PanomorphViewType.Fisheye && _sdk.CurrentZoomParameters.ZoomValue != _sdk.ZoomSteps.Max();

        /// <summary>
        /// Subscribing before reading IsInitialized means an already initialized controller is
        /// picked up here and a later one through the event handler. AspectRatioType is copied once
        /// and not refreshed afterwards.
        /// </summary>
        public PanomorphVideoFrameDrawingArea(IDewarpController sdkWrapper, IVideoFrame frame, IVideoFrameDrawingArea digitalZoomDrawingArea): base(frame)
        {
            _sdk = sdkWrapper.ArgumentNotNull(nameof(sdkWrapper));
            _sdk.InitializationCompleted += _sdk_InitializationCompleted;
            IsInitialized = _sdk.IsInitialized;
            _digitalZoomDrawingArea = digitalZoomDrawingArea.ArgumentNotNull(nameof(digitalZoomDrawingArea));
            AspectRatioType = _digitalZoomDrawingArea.AspectRatioType;
        }

        public override IEnumerable<PointF> TransformCoordinatesForQuery(IEnumerable<PointF> vertices)
        {
            // Without a controller or dewarp object, the vertices are returned unchanged.
            if (_sdk?.Dewarp == null) return vertices;

            var dewarp = _sdk.Dewarp;
            // Only fisheye views with the camera positioned Up or Down are remapped; any other
            // view or position passes the input through as is.
            if (dewarp.ViewType != PanomorphViewType.Fisheye || !dewarp.CameraPosition.In(PanomorphCameraPosition.Up, PanomorphCameraPosition.Down)) return vertices;

            return transformPerimeterToPTZ(vertices.ToList(), dewarp.PanTilt.X, dewarp.PanTilt.Y);
        }

        public override Size GetVideoSize()
        {
            if (_sdk.IsInitialized)
            {
                return _digitalZoomDrawingArea.GetVideoSize();
            }
            else
            {
                return base.GetVideoSize();
            }
        }

        public override Rectangle GetVideoRectangle()
        {
            var location = Frame.ClientRectangle.Location;
            var size = Frame.ClientSize;

            if (_sdk.IsInitialized)
            {
                // Perimeter views, or any view when KeepAspectRatio is set, replace the client
                // rectangle with the controller's zoomed size placed at Offset. An empty zoomed
                // size keeps the client rectangle.
                if (_sdk.Dewarp.ViewType == PanomorphViewType.Perimeter || KeepAspectRatio)
                {
                    var externalVideoSize = _sdk.Dewarp.GetZoomedVideoSize(Frame.ClientSize);
                    if (!externalVideoSize.IsEmpty)
                    {

                        location = new Point(Offset.Width, Offset.Height);
                        size = externalVideoSize;
                    }
                }
            }

            return new Rectangle(location, size);
        }

        public override Point GetZoomedAbsoluteCoord(PointF relCoord, out bool success, bool fit = false, bool useCameraTransform = false)
        {
            // The controller mapping is used when the current state requires it or the caller
            // forces it. With fit, both components are first clamped into 0..1, so (1.2, -0.1)
            // becomes (1, 0).
            if (cameraTransformRequired || useCameraTransform)
            {
                if (fit)
                {
                    relCoord = new PointF(relCoord.X.FitToInterval(0, 1), relCoord.Y.FitToInterval(0, 1));
                }
                var coords = _sdk.GetOutputVideoPointByInputVideoPoint(relCoord);
                // An empty result is reported as failure, yet the rounded point plus Offset is
                // still returned.
                success = !coords.IsEmpty;
                return Point.Round(coords+Offset);
            }
            return base.GetZoomedAbsoluteCoord(relCoord, out success, fit, useCameraTransform)+Offset;
        }


        public override PointF GetInputRelativeCoord(Point absCoord, out bool success, bool fit = false, bool useCameraTransform = false)
        {
            if (cameraTransformRequired || useCameraTransform)
            {
                // The absolute point goes to the controller as is: no Offset is removed and fit is
                // ignored.
                var relCoord = _sdk.GetInputVideoPointByOutputVideoPoint(new PointF(absCoord.X, absCoord.Y));
                success = !relCoord.IsEmpty;
                return relCoord;
            }
            else
            {
                // On the base path, the point is first adjusted against the current video
                // rectangle.
                AddBoundsOffset(GetVideoRectangle(), ref absCoord);
                return base.GetInputRelativeCoord(absCoord, out success, fit, useCameraTransform);
            }
        }
        public override Rectangle GetZoomedRectForRelativeRect(RectangleF relativeRect)
        {
            // Each corner is mapped with the camera transform forced on, and the result is the
            // union of 1x1 rectangles placed at those points. For example, corners (10,20) and
            // (30,5) give x=10, y=5, width 21, height 16, which is one pixel beyond the corner
            // span.
            if (_sdk.IsInitialized) {
                //углы в абсолютных
                var absVertices = relativeRect.GetVertices().Select(v =>
                    {
                        bool success;
                        return Point.Round(GetZoomedAbsoluteCoord(v, out success, useCameraTransform: true));
                    }).ToList();
                //размер левого-верхнего угла области, покрывающей углы прямоугольника
                var r = new Size(1, 1);
                //область, покрывающая все углы
                var rect = new Rectangle(absVertices[0], r);
                for (int i = 1; i < absVertices.Count; i++)
                {
                    rect = Rectangle.Union(rect, new Rectangle(absVertices[i], r));
                }
                return rect;
            } else return base.GetZoomedRectForRelativeRect(relativeRect);
        }

        #region	event handlers

        private void _sdk_InitializationCompleted(object sender, EventArgs e)
        {
            // The cached flag is refreshed before listeners are notified, so handlers see the new
            // state.
            IsInitialized = _sdk.IsInitialized;
            OnInitializationCompleted();
        }
        #endregion


        /// <summary>
        /// Each vertex's offset from the centre becomes pan/tilt deltas, using panMax = PI/2*0.75 ≈
        /// 1.178. The direction is then projected onto a unit circle and mapped back to 0..1. For
        /// example, with pan 0, tilt 0 and vertex (0.5,0.5), x_sn is 0 and y_sn is -1 for Up or +1
        /// for Down, giving (0.5, 0) or (0.5, 1).
        /// </summary>
        private List<PointF> transformPerimeterToPTZ(List<PointF> perimeterVertices, double currentPan, double currentTilt)
        {
            var res = new List<PointF>();
            var fov = 0.75;//половина горизонтального FOV камеры, в радианах
            var aspect = 2d;//соотношение сторон RetailPRO MP 10x
            var panMax = Math.PI / 2 * fov;
            var isUpward = _sdk.Dewarp.CameraPosition == PanomorphCameraPosition.Up;
            foreach (var vertice in perimeterVertices)
            {
                var a = vertice.X - 0.5; var b = vertice.Y - 0.5;
                // Horizontal offsets are scaled by an extra factor of aspect, and both deltas are
                // negated. For example, X=1 gives a=0.5 and deltaPan ≈ -1.178.
                double deltaPan = -a * panMax * aspect;
                double deltaTilt = -b * panMax;

                double lens_azimuth = currentPan + deltaPan;
                double lens_altitude = currentTilt + deltaTilt;

                var cosPan = Math.Cos(lens_azimuth);
                var sinPan = Math.Sin(lens_azimuth);
                var cosTilt = Math.Cos(lens_altitude);
                var sinTilt = Math.Sin(lens_altitude);

                double x_sn, y_sn;

                //индексы х и у разбиты, чтобы при телескопическом наблюдении, когда кадр переворачивается, сохранялась  ориентация выделенной области на картинке
                if (isUpward)
                {x_sn = sinPan * cosTilt; y_sn = -cosPan * cosTilt;}
                else
                {
                    x_sn = sinPan * cosTilt;
                    y_sn = cosPan * cosTilt;
                }
                var newX = (float)(-x_sn * 0.5 + 0.5);
                var newY = (float)((y_sn + 1) * 0.5);
                // Projected points can fall outside the frame, so both coordinates are clamped to
                // 0..1.
                newX = Math.Max(0, Math.Min(1, newX));
                newY = Math.Max(0, Math.Min(1, newY));


                res.Add(new PointF(newX, newY));

            }
            return res;
        }
    }
}
