/*
 * Renders an Axiom render window into the rectangle that a host graphic control occupies within
 * its root pane. Attach must run first to supply the control and root pane; until then, or while
 * the window is inactive, Update does nothing. Each Update resizes the window and viewport only
 * when the control bounds or root pane size have changed. It then renders while saving and
 * restoring OpenGL state and the bound draw framebuffer, and invalidates the control.
 */
using Axiom.Core;
using Axiom.Graphics;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.OpenGL;
using DRAREREX.System.Map.Contracts;
using OpenTK.Graphics.OpenGL;
using System;
using System.Drawing;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    internal class MapRenderTarget : Axiom.Core.DisposableObject, IMapRenderTarget
    {
        private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<MapRenderTarget>();

        private RenderWindow _window;

        /// <summary>
        /// Cached from the previous Update so resizing happens only on change; both start empty, so
        /// the first Update with a non-empty control or pane sizes the window.
        /// </summary>
        private Rectangle _lastViewportBounds;
        private Size _lastRootPaneSize;

        private IBaseRootPane? _rootPane;
        private IGraphicControl? _control;

        public MapRenderTarget(RenderWindow window)
        {
            _window = window.ArgumentNotNull(nameof(window));
        }

        public string Name => _window.Name;

        public void Attach(IGraphicControl control)
        {
            _control = control.ArgumentNotNull(nameof(control));
            _rootPane = _control.GetRootPane().ArgumentNotNull("RootPane");
        }

        public void Update()
        {
            if (!canRender())
            {
                return;
            }

            checkViewport();

            // The current draw framebuffer handle is recorded so it can be rebound after Axiom
            // renders; the handle stays 0 when the extension is missing.
            bool fboAvailable = OpenGlCapabilitiesChecker.IsFboExtensionAvailable();
            int fboHandle = 0;
            if (fboAvailable)
            {
                GL.GetInteger(GetPName.DrawFramebufferBinding, out fboHandle);
            }

            OpenGLHelper.SaveFullState();
            // A render failure is logged rather than rethrown, so the framebuffer rebind, state
            // restore and control invalidation still run.
            try
            {
                _window.Update(false);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error occurred while update window");
            }

            if (fboAvailable)
            {
                GL.Ext.BindFramebuffer(FramebufferTarget.Framebuffer, fboHandle);
            }

            OpenGLHelper.RestoreFullState();

            _control.Invalidate();
        }

        private bool canRender()
        {
            return _control != null && _rootPane != null && _window.IsActive;
        }

        protected override void dispose(bool disposeManagedResources)
        {
            // Repeated disposal skips releasing the window again, but the base dispose is still
            // called.
            if (!this.IsDisposed)
            {
                if (disposeManagedResources)
                {
                    _control = null;
                    _rootPane = null;
                    if (_window != null)
                    {
                        Root.Instance.DetachRenderTarget(_window);
                        _window.Dispose();
                        _window = null;
                    }
                }
            }

            base.dispose(disposeManagedResources);
        }

        private void checkViewport()
        {
            Root.Instance.RenderSystem.Viewport = null;

            Size rootPaneSize = _rootPane.Size;
            Rectangle viewportBounds =
                new Rectangle(_control.ClientPointToRoot(Point.Empty), _control.Size);

            if (viewportBounds == _lastViewportBounds && _lastRootPaneSize == rootPaneSize)
            {
                return;
            }

            _lastViewportBounds = viewportBounds;
            _lastRootPaneSize = rootPaneSize;

            // Note: Viewport SetDimensions call is allowed only after window resize
            _window.Resize(rootPaneSize.Width, rootPaneSize.Height);

            // Fractions are relative to the window, which was just resized to the root pane; a
            // 400x300 control at (100,50) in an 800x600 pane gives 0.125, about 0.083, 0.5 and
            // 0.5.
            float mapRenderLeftInRoot = (float)viewportBounds.X / rootPaneSize.Width;
            float mapRenderTopInRoot = (float)viewportBounds.Y / rootPaneSize.Height;
            float mapRenderWidthInRoot = (float)_control.Width / rootPaneSize.Width;
            float mapRenderHeightInRoot = (float)_control.Height / rootPaneSize.Height;

            _window.GetViewport(0).SetDimensions(
                mapRenderLeftInRoot,
                mapRenderTopInRoot,
                mapRenderWidthInRoot,
                mapRenderHeightInRoot);
        }
    }
}
