/*
 * Owns the current zoom state for a video monitor and swaps it in setState when a zoom, expand,
 * collapse or layout change is requested. setState unhooks and stops the old state, then hooks the
 * new one's events and starts it with the old state's index. It then raises
 * UpdateZoomButtonsRequested. ZoomStarted and ZoomFinished from the active state are passed on as
 * this controller's own events. Zoom in and zoom out run only when a channel is selected, zoom is
 * permitted and the active state allows it.
 */
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Zoom;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Controls.Monitor.Zoom;
using DRAREREX.System.Video.Controls.Monitor.Zoom.Controllers;
using DRAREREX.Framework.Utility;
using System;

namespace DRAREREX.System.Video.Controls.Monitor
{
    public class ZoomProcessController : IZoomProcessController
    {
        #region Fields

        private int _channelIndex;
        private bool _isZoomPermitted;
        private readonly IVideoMonitorView _videoMonitorView;
        private AbstractZoomState _zoomState;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Before any state has been set, the step is reported as ZoomZero.
        /// </summary>
        public ZoomStep Step
        {
            get { return _zoomState?.Step ?? ZoomStep.ZoomZero; }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// There is no state at first. The first LayoutChanged event creates a ZeroZoomState with
        /// no cell selected, and the selected channel starts as -1.
        /// </summary>
        public ZoomProcessController(IVideoMonitorView videoMonitorView)
        {
            _videoMonitorView = Guard.ArgumentNotNull(videoMonitorView, "videoMonitorView");
            _videoMonitorView.ChannelContainer.LayoutChanged += channelContainer_LayoutChanged;
            _videoMonitorView.MonitoringModeChanged += videoMonitorView_MonitoringModeChanged;
            _channelIndex = -1;
        }

        #endregion Constructors

        #region Public methods

        /// <summary>
        /// Unhooks the view events and stops the active state, so that no padding animation keeps
        /// running after disposal.
        /// </summary>
        public void Dispose()
        {
            _videoMonitorView.ChannelContainer.LayoutChanged -= channelContainer_LayoutChanged;
            _videoMonitorView.MonitoringModeChanged -= videoMonitorView_MonitoringModeChanged;
            setState(null);
        }

        public event EventHandler ZoomStarted;

        public event EventHandler ZoomFinished;

        public event EventHandler UpdateZoomButtonsRequested;

        /// <summary>
        /// Passing -1 clears the selection, and an expanded or full zoom is collapsed back to the
        /// step stored before expanding. This method expects a state to already be set.
        /// </summary>
        public void SetSelectedChannelIndex(int index, bool isZoomPermitted)
        {
            _isZoomPermitted = isZoomPermitted;
            _channelIndex = index;
            _zoomState.Index = index;
            if (index == -1)
            {
                if (_zoomState.Step == ZoomStep.ZoomExpanded ||
                    _zoomState.Step == ZoomStep.ZoomFull)
                {
                    setState(_zoomState.SetCollapse(_channelIndex));
                }
            }
        }

        /// <summary>
        /// With no channel selected, the new permission is ignored; SetSelectedChannelIndex sets it
        /// again when a channel is chosen.
        /// </summary>
        public void UpdateSelectedChannelZoomPermit(bool isZoomPermitted)
        {
            if (_channelIndex <= -1)
            {
                return;
            }
            _isZoomPermitted = isZoomPermitted;
        }

        /// <summary>
        /// Toggles between expanded and collapsed: Expanded or Full collapses, and any other step
        /// expands the selected channel.
        /// </summary>
        public void ProcessExpandOrCollapseRequest()
        {
            if (_zoomState.Step == ZoomStep.ZoomExpanded ||
                _zoomState.Step == ZoomStep.ZoomFull)
            {
                setState(_zoomState.SetCollapse(_channelIndex));
            }
            else
            {
                setState(_zoomState.SetExpand(_channelIndex));
            }
        }

        /// <summary>
        /// Jumps straight to the requested step for the selected channel; steps other than these
        /// four are ignored.
        /// </summary>
        public void ZoomRequest(ZoomStep step)
        {
            switch (step)
            {
                case ZoomStep.ZoomZero:
                    setState(new ZeroZoomState(_videoMonitorView, _channelIndex));
                    break;

                case ZoomStep.ZoomFirst:
                    setState(new FirstZoomState(_videoMonitorView, _channelIndex));
                    break;

                case ZoomStep.ZoomSecond:
                    setState(new SecondZoomState(_videoMonitorView, _channelIndex));
                    break;

                case ZoomStep.ZoomFull:
                    setState(new FullZoomState(_videoMonitorView, _channelIndex));
                    break;

                default:
                    return;
            }
        }

        public void ZoomInRequest()
        {
            if (isZoomInPossibility())
            {
                setState(_zoomState.ZoomIn(_channelIndex, _videoMonitorView.ViewMode.MapViewMode == BusinessLayer.Contracts.MapViewMode.MapView));
            }
        }

        public void ZoomOutRequest()
        {
            if (isZoomOutPossibility())
            {
                setState(_zoomState.ZoomOut(_channelIndex, _videoMonitorView.ViewMode.MapViewMode == BusinessLayer.Contracts.MapViewMode.MapView));
            }
        }

        /// <summary>
        /// All four conditions must hold: a state exists, a channel is selected, zoom is permitted
        /// and the state allows this zoom type.
        /// </summary>
        public bool IsZoomPossibleForChannel(ZoomType zoom, int channelIdx)
        {
            return _zoomState != null && channelIdx > -1 &&
                   (_isZoomPermitted && _zoomState.IsZoomPossible(zoom, channelIdx));
        }

        #endregion Public methods

        #region Private methods

        /// <summary>
        /// Any layout change drops the zoom and clears the selected cell on the state.
        /// </summary>
        private void channelContainer_LayoutChanged(object sender, EventArgs e)
        {
            setState(new ZeroZoomState(_videoMonitorView, -1));
        }

        /// <summary>
        /// Leaving normal monitoring mode zooms out one step, when that is allowed.
        /// </summary>
        private void videoMonitorView_MonitoringModeChanged(object sender, EventArgs e)
        {
            if (!_videoMonitorView.MonitoringMode.IsNormal)
            {
                processZoomOutRequest();
            }
        }

        /// <summary>
        /// The new state is started with the previous state's index. For the first state that index
        /// is -1, so its padding stays empty until a channel is set.
        /// </summary>
        private void setState(AbstractZoomState state)
        {
            var previousChannelIndex = -1;
            if (_zoomState != null)
            {
                previousChannelIndex = _zoomState.Index;
                _zoomState.ZoomStarted -= zoomState_ZoomStarted;
                _zoomState.ZoomFinished -= zoomState_ZoomFinished;
                _zoomState.Stop();
            }
            if (state != null)
            {
                _zoomState = state;
                _zoomState.ZoomStarted += zoomState_ZoomStarted;
                _zoomState.ZoomFinished += zoomState_ZoomFinished;
                _zoomState.Start(previousChannelIndex);
                onUpdateZoomButtonsRequested();
            }
        }

        private void processZoomOutRequest()
        {
            if (isZoomOutPossibility())
            {
                setState(_zoomState.ZoomOut(_channelIndex, _videoMonitorView.ViewMode.MapViewMode == BusinessLayer.Contracts.MapViewMode.MapView ));
            }
        }

        private bool isZoomInPossibility()
        {
            return IsZoomPossibleForChannel(ZoomType.ZoomIn, _channelIndex);
        }

        private bool isZoomOutPossibility()
        {
            return IsZoomPossibleForChannel(ZoomType.ZoomOut, _channelIndex);
        }

        private void zoomState_ZoomStarted(object sender, EventArgs e)
        {
            onZoomStarted();
        }

        private void zoomState_ZoomFinished(object sender, EventArgs e)
        {
            onZoomFinished();
        }

        private void onUpdateZoomButtonsRequested()
        {
            CallHelper.Call(UpdateZoomButtonsRequested, this);
        }

        private void onZoomStarted()
        {
            CallHelper.Call(ZoomStarted, this);
        }

        private void onZoomFinished()
        {
            CallHelper.Call(ZoomFinished, this);
        }

        #endregion Private methods
    }
}
