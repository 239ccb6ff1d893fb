using System;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.ToolTipProcessor;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using OpenTK;
using OpenTK.Graphics;

namespace DRAREREX.Framework.UI.WinFormControls
{
    /// <summary>
    /// OpenGL surface that hosts a root pane of graphic controls: its layers are drawn through the rendering
    /// context on every tick of the frame timer while the pane is started, and at once when the window asks.
    /// </summary>
    public class GraphicPane : GLControl, IGraphicPane
    {
        private readonly IRootPane _rootPane;
        private readonly IRootPaneLayerDrawer _layerDrawer;
        private readonly IRenderingContext _renderingContext;
        private readonly IFrameTimer _frameTimer;
        private readonly IDragDropManager _dragDropManager;
        private readonly Control _releaseFocusControl = new FocusReleaserControl();
        private bool _started;

        public GraphicPane(IGraphicControlsFactory controlsFactory, IRootPaneLayerDrawerFactory rootPaneLayerDrawerFactory,
            IRenderingContext renderingContext, IFrameTimer frameTimer, IDragDropManager dragDropManager,
            IToolTipProcessor toolTipProcessor, GraphicsMode mode)
            : base(mode)
        {
            _renderingContext = renderingContext;
            _frameTimer = frameTimer;
            _rootPane = controlsFactory.CreateRootPane(this, toolTipProcessor, dragDropManager);
            // The root pane is a drop surface of the manager that its drags start through (none for the previews).
            _dragDropManager = dragDropManager;
            _dragDropManager?.RegisterDragDrop(_rootPane);
            _layerDrawer = rootPaneLayerDrawerFactory.CreateRootPaneLayerDrawer(_rootPane, renderingContext, controlsFactory.LayerFactory);
            Controls.Add(_releaseFocusControl);
        }

        public IRootPane RootPane => _rootPane;

        IBaseRootPane IGraphicPane.RootPane => _rootPane;

        public void ReleaseWinFormsControlFocus()
        {
            _releaseFocusControl.Focus();
        }

        /// <summary>Starts drawing on the frame timer.</summary>
        public void Start()
        {
            if (_started)
                return;
            _started = true;
            _frameTimer.Elapsed += frameTimer_Elapsed;
        }

        public void Stop()
        {
            if (!_started)
                return;
            _started = false;
            _frameTimer.Elapsed -= frameTimer_Elapsed;
        }

        /// <summary>
        /// Fills the given client area; in full screen the last pixel row stays free for the line the form draws
        /// along its bottom edge.
        /// </summary>
        public void SetBounds(Rectangle bounds, bool fullScreen)
        {
            if (fullScreen)
                bounds.Height = Math.Max(0, bounds.Height - 1);
            Bounds = bounds;
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            _renderingContext.SetContext(Context, WindowInfo);
            updateRootPaneBounds();
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            _renderingContext.ClearContext();
            base.OnHandleDestroyed(e);
        }

        protected override void OnClientSizeChanged(EventArgs e)
        {
            base.OnClientSizeChanged(e);
            updateRootPaneBounds();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            draw(true);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        private void updateRootPaneBounds()
        {
            _rootPane.Bounds = ClientRectangle;
            _renderingContext.SetRenderingAreaBounds(ClientRectangle);
        }

        private void frameTimer_Elapsed(object sender, EventArgs e)
        {
            if (InvokeRequired)
                BeginInvoke(() => draw(false));
            else
                draw(false);
        }

        private void draw(bool force)
        {
            if (!IsHandleCreated || IsDisposed || ClientSize.Width <= 0 || ClientSize.Height <= 0)
                return;
            _rootPane.NotifyFrameStarted();
            _layerDrawer.Draw(force);
            _rootPane.NotifyFrameEnded();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Stop();
                _dragDropManager?.RevokeDragDrop(_rootPane);
                _layerDrawer.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
