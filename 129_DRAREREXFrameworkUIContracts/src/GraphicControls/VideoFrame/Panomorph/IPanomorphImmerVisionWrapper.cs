/*
 * Contract for a wrapper around a panomorph engine that maps a wide-angle input image to a
 * navigable, zoomable output view drawn through OpenTK. Callers follow its lifecycle through
 * IsStarted, IsInitialized and IsInitializationInProcess, and feed frames through InitializeModel.
 * They move the view with the Execute members, and the conversion methods translate points between
 * input image, output video and relative coordinates. Engine-side changes arrive through the
 * events, and Dispose releases the wrapper.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.BusinessLayer.Contracts.Configuration.Panomorph;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Renderer;
using DRAREREX.Framework.UI.Utility;
using OpenTK.Graphics.OpenGL;
namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Panomorph
{
    public interface IPanomorphImmerVisionWrapper : System.IDisposable
    {
        bool IsStarted { get; }        
        bool IsInitialized { get; } 
        bool IsInitializationInProcess { get; }
        bool IsImmersiveView { get; }
        /// <summary>
        /// Lets callers check whether navigation is permitted at a given zoom value before moving
        /// the view.
        /// </summary>
        bool IsNavigationAllowedForZoom(float zoomValue);
        // Parameters from panomorph engine
        BeginMode DrawMode { get; }
        /// <summary>
        /// The buffer size and the real video size are exposed separately, so they need not match.
        /// </summary>
        Size OutputVideoBufferSize { get; }
        Size OutputVideoRealSize { get; }
        IList<float> ZoomSteps { get; }
        void Start();
        void Stop();
        void SetPanomorphSettings(IImmervisionPanomorphSettings panomorphSettings);
        DigitalZoomParameters CurrentZoomParameters { get; }
        RectangleF GetCurrentRelativeWindow();
        /// <summary>
        /// Возвращает рекомендуемую продолжительность анимации при переходе параметров зума
        /// </summary>
        float GetAnimationDurationForZooming(DigitalZoomParameters oldParams, DigitalZoomParameters newParams);
        float GetZoomValueForPointToClick();
        // mouse interaction        
        PointF? GetRelativeInputPointByOutput(Point? outputPoint);
        void ExecuteZoomParameters(DigitalZoomParameters zoomParameters);
        /// <summary>
        /// Размер окна, в котором отображается видео с текущим зумом
        /// </summary>
        Size ZoomedVideoSize { get; }
        /// <summary>
        /// Сдвиг относительно окна отображения для позиционирования видеоокна с текущим зумом внутри окна
        /// </summary>
        Size ZoomedVideoOffset { get; set; }
        /// <summary>
        /// Takes three sizes at once: the aspect size, the client size and the maximum size of the
        /// view.
        /// </summary>
        void ChangeViewSize(Size newViewAspectSize, Size newViewClientSize, Size newViewMaxSize);
        Point GetInputPointByRelativeCoord(double xRelCoord, double yRelCoord);
        PointF GetRelativeInputPointByAbsoluteInput(int xAbsCoord, int yAbsCoord);
        /// <summary>
        /// Reports through success whether the point could be mapped; check it before using the
        /// returned point.
        /// </summary>
        Point GetInputVideoPointByOutputVideoPoint(Point outputVideoPoint, out bool success);
        Point GetOutputVideoPointByInputVideoPoint(Point inputVideoPoint, out bool success);

        void ExecuteMove(Point moveValue);
        void ExecuteMoveToPoint(Point point);
        void ExecuteZoom(float newZoom);
        void ExecuteAreaZoom(RectangleF zoomArea);
        /// <summary>
        /// Computes DigitalZoomParameters without applying them; the next method takes the area in
        /// input-image terms instead.
        /// </summary>
        DigitalZoomParameters GetZoomParametersByAreaZoom(RectangleF zoomArea);
        DigitalZoomParameters GetZoomParametersByInputAreaZoom(RectangleF zoomArea);
        float ZoomValue { get; }

        /// <summary>
        /// Index arrays for the PTZ view and for the perimetric view, the latter split into two
        /// parts.
        /// </summary>
        int[] PTZIndexPointerArr { get; }
        int[] PerimetricIndexPointerArrPart1 { get; }
        int[] PerimetricIndexPointerArrPart2 { get; }
        PanomorphViewType ViewType { get; }
        void SetOutputBuffer(Size outputBufferSize);
        bool IsOutputVideoSizeEquals(Size videoSize);
        void Resize();
        Size GetNormalizedSize(Size size);
        /// <summary>
        /// Takes raw image bytes with an explicit stride, texture size and normalized output size;
        /// reset defaults to true.
        /// </summary>
        bool InitializeModel(byte[] inputImage, Size textureSize, Size normalizedOutputSize, int stride, bool reset = true);
        void ResetView();
        PanomorphCameraPosition GetCameraPosition();
        PanomorphViewType GetViewType();
        /// <summary>
        /// Converts pan and tilt in place through the ref parameters.
        /// </summary>
        void Get3DapiPositionFromReal(ref float pan3Drendering, ref float tilt3Drendering);
        Vertex3D[] GetVertexArray();
        
        #region Human detection
        void SetVideoRenderer(IVideoRenderer videoRenderer);
        #endregion Human detection

        #region events
        /// <summary>
        /// Notifications raised by the wrapper for data updates, PTZ changes, buffer resizes, zoom
        /// step changes, finished initialization and settings changes.
        /// </summary>
        event EventHandler PanomorphDataUpdated;
        event EventHandler PTZChanged;
        event EventHandler PanomorphBufferResized;
        event EventHandler ZoomStepsChanged;
        event EventHandler InitializationCompleted;
        event EventHandler PanomorphSettingsChanged;
        #endregion events
    }
}
