/*
 * Drives dewarping for a frame. It wraps an IBaseDewarpController as Dewarp, is started and
 * stopped, and takes panomorph settings. It builds an index array and a vertex array, drawn with
 * an OpenGL PrimitiveType. Zoom is expressed as DigitalZoomParameters: areas, moves and zoom
 * values become parameter sets, and points are mapped between input and output video. Events
 * report vertex data, PTZ, zoom steps, start state, initialization and settings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.Framework.UI.Utility;
using OpenTK.Graphics.OpenGL;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Panomorph
{
    public interface IDewarpController : IDisposable
    {
        IBaseDewarpController Dewarp { get; }

        bool IsInitialized { get; }

        bool IsNavigationAllowedForZoom(DigitalZoomParameters zoom);

        /// <summary>
        /// Modes of the drawing of model
        /// </summary>
        PrimitiveType DrawMode { get; }

        Size OutputVideoSize { get; }

        void Start();
        void Stop();

        bool IsStarted { get; }

        /// <summary>
        /// A read-only IList of floats; ZoomStepsChanged is the event declared beside it.
        /// </summary>
        IList<float> ZoomSteps { get; }

        void SetPanomorphSettings(IImmervisionPanomorphSettings panomorphSettings);

        DigitalZoomParameters CurrentZoomParameters { get; }

        RectangleF GetCurrentRelativeWindow();

        float GetAnimationDurationForZooming(DigitalZoomParameters oldParams,
            DigitalZoomParameters newParams);

        float GetZoomValueForPointToClick();

        PointF GetRelativeInputPointByOutput(PointF outputPoint);

        void ExecuteZoomParameters(DigitalZoomParameters zoomParameters);

        void ChangeViewSize(Size newViewAspectSize, Size newViewClientSize, Size newViewMaxSize);

        /// <summary>
        /// This method and the next map points in opposite directions between input and output
        /// video.
        /// </summary>
        PointF GetInputVideoPointByOutputVideoPoint(PointF outputVideoPoint);

        PointF GetOutputVideoPointByInputVideoPoint(PointF inputVideoPoint);

        DigitalZoomParameters GetZoomParametersByAreaZoom(RectangleF zoomArea);

        /// <summary>
        /// Takes a RectangleF like the method above, but its name places the area on the input
        /// side.
        /// </summary>
        DigitalZoomParameters GetZoomParametersByInputAreaZoom(RectangleF zoomArea);
        int[] IndexArray { get; }
        Vertex3D[] VertexArray { get; }

        void SetOutputBuffer(Size outputBufferSize);

        /// <summary>
        /// reset defaults to true. The result is a bool, while IsInitialized stays a separate
        /// read-only flag.
        /// </summary>
        bool InitializeModel(ITexture texture, Size normalizedOutputSize, bool reset=true);

        void ResetView();

        /// <summary>
        /// Returns a new parameter set from a start set and a pixel shift, whereas ExecuteMove
        /// takes the shift alone.
        /// </summary>
        DigitalZoomParameters GetDigitalZoomParametersForMove(DigitalZoomParameters start,
            Point shift);

        void ExecuteMove(Point moveValue);

        void ExecuteAreaZoom(RectangleF zoomArea);

        DigitalZoomParameters GetDefaultZoomParameters(float zoomValue);

        event EventHandler PanomorphVertexDataUpdated;
        event EventHandler PTZChanged;
        event EventHandler ZoomStepsChanged;
        event EventHandler IsStartedChanged;
        event EventHandler InitializationCompleted;
        event EventHandler PanomorphSettingsChanged;
    }
}
