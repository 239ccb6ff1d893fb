using System;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Panomorph;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Renderer;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel.VideoFrameController.MonitorStrategies;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.VideoFrame
{
    /// <summary>
    /// A video frame's dewarping state: the camera's panomorph settings, the dewarp controller behind a
    /// proxy that outlives controller swaps, and the frame's video renderer, which is the panomorph
    /// renderer while the mode is active. Nothing sets a dewarp controller behind the proxy yet, so the
    /// mode stays off.
    /// </summary>
    internal class PanomorphStatus : IPanomorphStatus
    {
        private readonly IVideoFrame _frame;
        private readonly IGraphicControlsFactory _factory;
        private readonly PanomorphControllerProxy _wrapper = new PanomorphControllerProxy();
        private IVideoRenderer _plainVideoRenderer;
        private bool _isPanomorphModeActive;

        public event EventHandler PanomorphSettingsChanged;

        public PanomorphStatus(IVideoFrame frame, IGraphicControlsFactory factory)
        {
            _frame = frame;
            _factory = factory;
        }

        /// <summary>
        /// While active the frame draws through the factory's panomorph renderer over the wrapper;
        /// the renderer it had before comes back when the mode ends.
        /// </summary>
        public bool IsPanomorphModeActive
        {
            get => _isPanomorphModeActive;
            set
            {
                if (_isPanomorphModeActive == value || _frame.Renderer == null)
                {
                    return;
                }
                _isPanomorphModeActive = value;
                if (value)
                {
                    _plainVideoRenderer = _frame.Renderer.VideoRenderer;
                    _frame.Renderer.VideoRenderer = _factory.CreatePanomorphVideoRenderer(_frame, _wrapper);
                }
                else
                {
                    _frame.Renderer.VideoRenderer = _plainVideoRenderer;
                }
            }
        }

        public bool IsPanomorphModeAllowed { get; set; } = true;

        public bool IsPanomorphUnsupported { get; set; }

        public IDewarpController PanomorphWrapper => _wrapper;

        public IImmervisionPanomorphSettings PanomorphSettings { get; private set; }

        public void ReinitSettings(bool isResetFlags = false)
        {
            if (isResetFlags)
            {
                IsPanomorphUnsupported = false;
                IsPanomorphModeActive = false;
            }

            PanomorphSettings = _frame.VideoData?.PanomorphSettings;
            UpdatePanomorphSettings();
        }

        /// <summary>
        /// Hands the current settings to the dewarp controller; the mode is active only when the lens is on,
        /// the mode is allowed here and a controller is there to dewarp.
        /// </summary>
        public void UpdatePanomorphSettings()
        {
            if (PanomorphSettings != null)
            {
                _wrapper.SetPanomorphSettings(PanomorphSettings);
            }

            IsPanomorphModeActive = PanomorphSettings?.IsPanomorphOn == true && IsPanomorphModeAllowed &&
                                    _wrapper.ActualDewarpController != null;

            PanomorphSettingsChanged.Call(this);
        }

        public void Dispose()
        {
            IsPanomorphModeActive = false;
            _wrapper.Dispose();
        }
    }
}
