namespace DRAREREX.System.Video.Controllers.AlertPanel.AlertContainerStates
{
    using global::System;
    using global::System.Windows.Forms;
    using DRAREREX.BusinessLayer.Contracts;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.AlertView;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
    using DRAREREX.Framework.Utility;
    using DRAREREX.System.Video.Contracts.Controls.Monitor;

    /// <summary>
    /// A state of the alert panel container (declared nowhere; written from AlertPanelContainerController, which
    /// creates the state matching the container's opening state and, on NextStateRequested, takes GetNextState()).
    /// Activating a state sizes the container: hidden gives it no height, opened the MiddlePercent share of the root
    /// pane, full screen the whole pane. The center button toggles the panel; dragging it resizes the opened panel.
    /// </summary>
    public abstract class AbstractContainerState
    {
        protected readonly IAlertPanelContainer Container;
        protected readonly IVideoMonitorView VideoMonitor;
        protected readonly ISimpleButton CenterButton;
        protected readonly ISimpleButton MinButton;
        protected readonly ISimpleButton MaxButton;

        private AbstractContainerState _nextState;
        private IWidget _rootPane;
        private int? _mouseDownY;
        private int _mouseDownHeight;
        private bool _dragged;

        protected AbstractContainerState(IVideoMonitorView videoMonitor, IAlertPanelContainer container, ISimpleButton center, ISimpleButton min, ISimpleButton max)
        {
            VideoMonitor = videoMonitor;
            Container = container;
            CenterButton = center;
            MinButton = min;
            MaxButton = max;
        }

        public event EventHandler NextStateRequested;

        public abstract AlertPanelOpeningState OpeningState { get; }

        public AbstractContainerState GetNextState()
        {
            return _nextState;
        }

        public void Activate(IWidget rootPane)
        {
            _rootPane = rootPane;
            Container.IsFullScreen = OpeningState == AlertPanelOpeningState.FullScreen;
            Container.WorkingHeight = GetWorkingHeight(rootPane.Height);
        }

        public void Deactivate()
        {
            _mouseDownY = null;
            _rootPane = null;
        }

        public void HidePanel()
        {
            requestState(new HiddenContainerState(VideoMonitor, Container, CenterButton, MinButton, MaxButton));
        }

        public void OpenPanel()
        {
            requestState(new OpenedContainerState(VideoMonitor, Container, CenterButton, MinButton, MaxButton));
        }

        public void OpenToFullscreen()
        {
            requestState(new FullScreenContainerState(VideoMonitor, Container, CenterButton, MinButton, MaxButton));
        }

        public abstract void ProcessCenterButtonClick();

        public void ProcessMouseDown(ChainedMouseEventArgs e)
        {
            _mouseDownY = Control.MousePosition.Y;
            _mouseDownHeight = Container.WorkingHeight;
            _dragged = false;
        }

        public void ProcessMouseMove(ChainedMouseEventArgs e)
        {
            if (_mouseDownY == null || _rootPane == null)
            {
                return;
            }

            int delta = Control.MousePosition.Y - _mouseDownY.Value;
            if (!_dragged && Math.Abs(delta) < SystemInformation.DragSize.Height)
            {
                return;
            }

            _dragged = true;
            Container.WorkingHeight = Math.Max(0, Math.Min(_rootPane.Height, _mouseDownHeight + delta));
        }

        public void ProcessMouseUp(ChainedMouseEventArgs e)
        {
            if (_mouseDownY == null)
            {
                return;
            }

            _mouseDownY = null;
            if (!_dragged)
            {
                ProcessCenterButtonClick();
                return;
            }

            // A drag ends opened at the dragged height, or hidden when dragged up to nothing.
            if (Container.WorkingHeight == 0 || _rootPane == null || _rootPane.Height == 0)
            {
                HidePanel();
                return;
            }

            Container.MiddlePercent = (float)Container.WorkingHeight / _rootPane.Height;
            OpenPanel();
        }

        protected abstract int GetWorkingHeight(int rootHeight);

        private void requestState(AbstractContainerState state)
        {
            _nextState = state;
            NextStateRequested?.Invoke(this, EventArgs.Empty);
        }
    }
}
