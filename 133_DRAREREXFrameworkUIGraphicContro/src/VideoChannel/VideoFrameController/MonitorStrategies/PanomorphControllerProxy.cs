/*
 * Wraps a replaceable inner dewarp controller, held in ActualDewarpController, and exposes it as
 * one IDewarpController. Every member forwards to the inner controller. Its six events are
 * re-raised under the proxy's own events, so listeners subscribe once and keep working across
 * SetDewarpController swaps. Forwarding of events is tied to the proxy's own started state: Start
 * subscribes and then starts the inner controller, and Stop stops it and then unsubscribes. A few
 * members return defaults when no controller is set, but most dereference it directly, so a
 * controller must be set before they are called.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Panomorph;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using OpenTK.Graphics.OpenGL;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.VideoFrameController.MonitorStrategies
{
    public class PanomorphControllerProxy : IDewarpController, IDisposable
    {
        public event EventHandler PanomorphVertexDataUpdated;
        public event EventHandler PTZChanged;
        public event EventHandler ZoomStepsChanged;
        public event EventHandler IsStartedChanged;
        public event EventHandler InitializationCompleted;
        public event EventHandler PanomorphSettingsChanged;

        /// <summary>
        /// The proxy's own started flag, separate from the inner controller's IsStarted. It decides
        /// whether a newly set controller is subscribed at once, and it keeps Start and Stop from
        /// running twice in a row.
        /// </summary>
        private bool _isProxyStarted;

        public IDewarpController ActualDewarpController { get; private set; }

        public IBaseDewarpController Dewarp => ActualDewarpController?.Dewarp;

        /// <summary>
        /// Detaches the proxy's handlers from the old controller before replacing it, so that
        /// controller's events stop reaching proxy listeners. The old controller is neither stopped
        /// nor disposed here. The new one is only subscribed, not started, even when the proxy is
        /// started.
        /// </summary>
        public void SetDewarpController(IDewarpController newController)
        {
            if (ActualDewarpController != null)
            {
                unsubscribeController();
            }

            ActualDewarpController = newController;

            if (_isProxyStarted)
            {
                subscribeController();
            }
        }

        /// <summary>
        /// Reports the inner controller's state, or false without one. It can therefore differ from
        /// _isProxyStarted, for example after a swap to a controller that was never started.
        /// </summary>
        public bool IsStarted => ActualDewarpController?.IsStarted == true;

        public DigitalZoomParameters CurrentZoomParameters => ActualDewarpController?.CurrentZoomParameters;

        public DigitalZoomParameters GetDigitalZoomParametersForMove(DigitalZoomParameters start, Point shift)
        {
            return ActualDewarpController.GetDigitalZoomParametersForMove(start, shift);
        }

        public RectangleF GetCurrentRelativeWindow()
        {
            return ActualDewarpController.GetCurrentRelativeWindow();
        }

        /// <summary>
        /// Returns false when no inner controller is set, instead of throwing.
        /// </summary>
        public bool IsInitialized => ActualDewarpController?.IsInitialized == true;

        public bool IsNavigationAllowedForZoom(DigitalZoomParameters zoom)
        {
            return ActualDewarpController.IsNavigationAllowedForZoom(zoom);
        }

        /// <summary>
        /// Reads through Dewarp, which is null when no inner controller is set, so this needs a
        /// controller.
        /// </summary>
        public Size OutputVideoSize => Dewarp.OutputVideoSize;

        public int[] IndexArray => ActualDewarpController.IndexArray;

        public PrimitiveType DrawMode => ActualDewarpController.DrawMode;

        /// <summary>
        /// When there is no inner controller, or it reports null, this falls back to a single step
        /// of 1f, so callers never get a null list.
        /// </summary>
        public IList<float> ZoomSteps
        {
            get
            {
                IList<float> result = ActualDewarpController?.ZoomSteps;
                if (result == null)
                {
                    result = new List<float> { 1f };
                }

                return result;
            }
        }

        public float GetAnimationDurationForZooming(DigitalZoomParameters oldParams, DigitalZoomParameters newParams)
        {
            return ActualDewarpController.GetAnimationDurationForZooming(oldParams, newParams);
        }

        public float GetZoomValueForPointToClick()
        {
            return ActualDewarpController.GetZoomValueForPointToClick();
        }

        public void ChangeViewSize(Size newViewAspectSize, Size newViewClientSize, Size newViewMaxSize)
        {
            ActualDewarpController.ChangeViewSize(newViewAspectSize, newViewClientSize, newViewMaxSize);
        }

        /// <summary>
        /// Without an inner controller the settings are dropped, not kept for a controller set
        /// later.
        /// </summary>
        public void SetPanomorphSettings(IImmervisionPanomorphSettings panomorphSettings)
        {
            if (ActualDewarpController != null)
            {
                ActualDewarpController.SetPanomorphSettings(panomorphSettings);
            }
        }

        /// <summary>
        /// Subscribes before starting the inner controller, so events it raises while starting
        /// already reach proxy listeners.
        /// </summary>
        public void Start()
        {
            if (!_isProxyStarted)
            {
                subscribeController();
                ActualDewarpController.Start();
                _isProxyStarted = true;
            }
        }

        /// <summary>
        /// Stops the inner controller before unsubscribing, so events raised during its shutdown
        /// are still forwarded.
        /// </summary>
        public void Stop()
        {
            if (_isProxyStarted)
            {
                ActualDewarpController.Stop();
                unsubscribeController();
                _isProxyStarted = false;
            }
        }

        public PointF GetRelativeInputPointByOutput(PointF outputPoint)
        {
            return ActualDewarpController.GetRelativeInputPointByOutput(outputPoint);
        }

        public PointF GetInputVideoPointByOutputVideoPoint(PointF outputVideoPoint)
        {
            return ActualDewarpController.GetInputVideoPointByOutputVideoPoint(outputVideoPoint);
        }

        public PointF GetOutputVideoPointByInputVideoPoint(PointF inputVideoPoint)
        {
            return ActualDewarpController.GetOutputVideoPointByInputVideoPoint(inputVideoPoint);
        }

        public DigitalZoomParameters GetZoomParametersByAreaZoom(RectangleF zoomArea)
        {
            return ActualDewarpController.GetZoomParametersByAreaZoom(zoomArea);
        }

        public DigitalZoomParameters GetZoomParametersByInputAreaZoom(RectangleF zoomArea)
        {
            return ActualDewarpController.GetZoomParametersByInputAreaZoom(zoomArea);
        }

        /// <summary>
        /// Stop runs first so the handlers are detached. Then the inner controller is disposed and
        /// the reference cleared. The explicit cast requires the inner controller to implement
        /// IDisposable; a null controller is skipped by the null-conditional call.
        /// </summary>
        public void Dispose()
        {
            Stop();

            ((IDisposable)ActualDewarpController)?.Dispose();
            ActualDewarpController = null;
        }

        /// <summary>
        /// Unlike most forwarders, this one is a no-op when no inner controller is set.
        /// </summary>
        public void ExecuteZoomParameters(DigitalZoomParameters newZoomParameters)
        {
            ActualDewarpController?.ExecuteZoomParameters(newZoomParameters);
        }

        public void ExecuteAreaZoom(RectangleF zoomArea)
        {
            ActualDewarpController.ExecuteAreaZoom(zoomArea);
        }

        public DigitalZoomParameters GetDefaultZoomParameters(float zoomValue)
        {
            return ActualDewarpController.GetDefaultZoomParameters(zoomValue);
        }

        public void ExecuteMove(Point moveValue)
        {
            ActualDewarpController.ExecuteMove(moveValue);
        }

        public Vertex3D[] VertexArray => ActualDewarpController.VertexArray;

        public void ResetView()
        {
            ActualDewarpController.ResetView();
        }

        public bool InitializeModel(ITexture texture, Size outputSize, bool reset = true)
        {
            return ActualDewarpController.InitializeModel(texture, outputSize, reset);
        }

        public void SetOutputBuffer(Size outputBufferSize)
        {
            ActualDewarpController.SetOutputBuffer(outputBufferSize);
        }

        /// <summary>
        /// Attaches one handler per forwarded event. It must mirror unsubscribeController exactly;
        /// otherwise handlers stay attached to replaced controllers, or events arrive twice.
        /// </summary>
        private void subscribeController()
        {
            ActualDewarpController.PanomorphVertexDataUpdated += dewarpController_PanomorphVertexDataUpdated;
            ActualDewarpController.PTZChanged += dewarpController_PTZChanged;
            ActualDewarpController.ZoomStepsChanged += dewarpController_ZoomStepsChanged;
            ActualDewarpController.IsStartedChanged += dewarpController_IsStartedChanged;
            ActualDewarpController.InitializationCompleted += dewarpController_InitializationCompleted;
            ActualDewarpController.PanomorphSettingsChanged += dewarpController_PanomorphSettingsChanged;
        }

        private void unsubscribeController()
        {
            ActualDewarpController.PanomorphVertexDataUpdated -= dewarpController_PanomorphVertexDataUpdated;
            ActualDewarpController.PTZChanged -= dewarpController_PTZChanged;
            ActualDewarpController.ZoomStepsChanged -= dewarpController_ZoomStepsChanged;
            ActualDewarpController.IsStartedChanged -= dewarpController_IsStartedChanged;
            ActualDewarpController.InitializationCompleted -= dewarpController_InitializationCompleted;
            ActualDewarpController.PanomorphSettingsChanged -= dewarpController_PanomorphSettingsChanged;
        }

        /// <summary>
        /// Each handler re-raises the matching proxy event through CallHelper.Call, passing the
        /// proxy itself rather than the inner sender. The incoming EventArgs are not passed on.
        /// </summary>
        private void dewarpController_PanomorphVertexDataUpdated(object sender, EventArgs e)
        {
            CallHelper.Call(this, PanomorphVertexDataUpdated);
        }

        private void dewarpController_PTZChanged(object sender, EventArgs e)
        {
            CallHelper.Call(this, PTZChanged);
        }

        private void dewarpController_ZoomStepsChanged(object sender, EventArgs e)
        {
            CallHelper.Call(this, ZoomStepsChanged);
        }

        private void dewarpController_IsStartedChanged(object sender, EventArgs e)
        {
            CallHelper.Call(this, IsStartedChanged);
        }

        private void dewarpController_InitializationCompleted(object sender, EventArgs e)
        {
            CallHelper.Call(this, InitializationCompleted);
        }

        private void dewarpController_PanomorphSettingsChanged(object sender, EventArgs e)
        {
            CallHelper.Call(this, PanomorphSettingsChanged);
        }
    }
}
