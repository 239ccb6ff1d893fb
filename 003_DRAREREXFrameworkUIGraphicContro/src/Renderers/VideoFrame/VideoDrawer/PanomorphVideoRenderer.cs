/*
 * Draws a panomorph video texture dewarped through a controller. It falls back to the plain base
 * drawing when the frame is marked unsupported, the texture is below the default viewport size,
 * the rectangle is empty, or the controller fails to initialize. Each draw maps the rectangle to
 * root-pane GL coordinates. Then, inside a saved GL state, it reinitializes the controller when
 * the source size or flip changed, swaps in a PTZ or surround-view mode renderer to match the view
 * type, uploads flagged mesh arrays and renders. The controller's update event only raises that
 * flag, and the upload waits for the next draw.
 */
using System;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.Configuration.Panomorph;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Panomorph;
using OpenTK.Graphics.OpenGL;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers.VideoFrame.VideoDrawer
{
    public class PanomorphVideoRenderer : BaseVideoRenderer
    {
        private readonly IVideoFrame _frame;
        private readonly IDewarpController _wrapper;
        private Rectangle _videoRectangle;
        private IPanomorphModeVideoRenderer _panomorphRenderer;
        /// <summary>
        /// Set by the controller event and by renderer creation, and cleared only once a mode
        /// renderer has taken the arrays.
        /// </summary>
        private bool _shouldUpdateArrays;
        /// <summary>
        /// Source size and texture flip seen at the last initialization; a change in either one
        /// triggers reinitialization.
        /// </summary>
        private Size _lastVideoSize;
        private bool _flipY;

        public PanomorphVideoRenderer(IVideoFrame frame, IDewarpController wrapper)
        {
            _frame = frame;
            _wrapper = wrapper;

            subscribeWrapper();
        }

        private void subscribeWrapper()
        {
            _wrapper.PanomorphVertexDataUpdated += panomorphVideoRenderer_PanomorphVertexDataUpdated;
        }

        private void unsubscribeWrapper()
        {
            _wrapper.PanomorphVertexDataUpdated -= panomorphVideoRenderer_PanomorphVertexDataUpdated;
        }

        private void panomorphVideoRenderer_PanomorphVertexDataUpdated(object sender, EventArgs e)
        {
            _shouldUpdateArrays = true;
        }

        protected override void DrawVideoTexture(Rectangle videoRectangle, ITexture texture)
        {
            if (_frame.Panomorph.IsPanomorphUnsupported ||
                texture.OriginalImageSize.Width < GlobalConsts.DEFAULT_VIEW_PORT_SIZE.Width ||
                texture.OriginalImageSize.Height < GlobalConsts.DEFAULT_VIEW_PORT_SIZE.Height ||
                videoRectangle.Width <= 0 || videoRectangle.Height <= 0)
            {
                base.DrawVideoTexture(videoRectangle, texture);
                return;
            }

            // On first use, an initialization failure marks the frame unsupported and this draw
            // takes the plain path.
            if (!_wrapper.IsInitialized)
            {
                bool initialized = tryInitialize(texture, _wrapper.Dewarp.GetZoomedVideoSize(_frame.ClientSize));
                _frame.IsPanomorphUnsupported = !initialized;
                if (!initialized)
                {
                    base.DrawVideoTexture(videoRectangle, texture);
                    return;
                }
            }

            texture.Bind();

            // When the extension is available, the bound texture gets the highest anisotropy the
            // driver reports.
            if (OpenGlCapabilitiesChecker.AnisotropicFilterSupported)
            {
                var maxAnisotropy = GL.GetInteger((GetPName)ExtTextureFilterAnisotropic.MaxTextureMaxAnisotropyExt);
                GL.TexParameter(texture.TextureTarget, (TextureParameterName)ExtTextureFilterAnisotropic.TextureMaxAnisotropyExt, maxAnisotropy);
            }

            Point pictureLocation = _frame.ClientPointToRoot(new Point(videoRectangle.Left, videoRectangle.Bottom));
            Size rootPaneSize = _frame.GetRootPane().Size;
            // OpenGL puts y=0 at the bottom, so the rectangle's bottom-left corner is flipped
            // against the root pane height. For example, a bottom at root y 500 in a 600-high pane
            // gives viewport y 100.
            pictureLocation = new Point(pictureLocation.X, rootPaneSize.Height - pictureLocation.Y);

            if (texture.TextureTarget == TextureTarget.TextureRectangleArb)
            {
                OpenGLHelper.EnableArbTextureTarget();
            }
            drawVideoTexture(new Rectangle(pictureLocation, videoRectangle.Size), texture);

            if (texture.TextureTarget == TextureTarget.TextureRectangleArb)
            {
                OpenGLHelper.DisableArbTextureTarget();
            }
        }

        private void drawVideoTexture(Rectangle videoRectangle, ITexture texture)
        {
            // Every GL state change below is undone in finally, including on the early return
            // after a failed initialization.
            OpenGLHelper.SaveFullState();
            try
            {
                _videoRectangle = videoRectangle;

                // In PTZ mode the output buffer is resized whenever it differs from the viewport,
                // and the PTZ projection takes its ratio from the output size.
                if (_wrapper.Dewarp.ViewType == PanomorphViewType.PTZ &&
                    _wrapper.OutputVideoSize != videoRectangle.Size)
                {
                    _wrapper.SetOutputBuffer(videoRectangle.Size);
                }

                if (_lastVideoSize != _frame.VideoData.LastVideoSize || texture.FlipY != _flipY)
                {
                    if (!tryInitialize(texture, _wrapper.Dewarp.GetZoomedVideoSize(_frame.ClientSize)))
                    {
                        return;
                    }

                    // After reinitializing, the arrays go straight to the current mode renderer.
                    // If there is none yet, nothing is uploaded and the flag keeps its value.
                    loadDrawArrays();
                }

                // Recreation runs before the flagged upload, so a new renderer's buffers are
                // filled within the same draw.
                if (_wrapper.IsInitialized && recreateVideoRendererNeeded())
                {
                    createPanomorphRenderer();
                }

                if (_shouldUpdateArrays)
                {
                    loadDrawArrays();
                }

                if (_wrapper.IsInitialized)
                {
                    displayModel();
                }
            }
            finally
            {
                OpenGLHelper.RestoreFullState();
            }
        }

        private void displayModel()
        {
            // DrawVideo sets both position and texture-coordinate pointers, so both client arrays
            // must be enabled while it runs.
            GL.EnableClientState(ArrayCap.VertexArray);
            GL.EnableClientState(ArrayCap.TextureCoordArray);

            _panomorphRenderer.RenderModel(_videoRectangle);

            GL.DisableClientState(ArrayCap.TextureCoordArray);
            GL.DisableClientState(ArrayCap.VertexArray);
        }

        private void loadDrawArrays()
        {
            if (_panomorphRenderer != null)
            {
                _panomorphRenderer.LoadDrawArrays();
                _shouldUpdateArrays = false;
            }
        }

        private bool tryInitialize(ITexture texture, Size normalizedOutputSize)
        {
            _lastVideoSize = _frame.VideoData.LastVideoSize;
            _flipY = texture.FlipY;
            // Size and flip are recorded before InitializeModel runs, so the change check does not
            // repeat a failed attempt until one of them changes again.
            bool initialized = _wrapper.InitializeModel(texture, normalizedOutputSize, false);
            if (!initialized)
            {
                return false;
            }

            return true;
        }

        #region IDisposable Members

        public override void Dispose()
        {
            unsubscribeWrapper();

            if (_panomorphRenderer != null)
            {
                _panomorphRenderer.Dispose();
            }
            // The controller passed in is disposed here as well, after the mode renderer that uses
            // it.
            _wrapper.Dispose();

            base.Dispose();
        }

        #endregion

        private bool recreateVideoRendererNeeded()
        {
            // For example, a PTZ renderer while the view type reads SurroundView returns true,
            // while a view type other than these two keeps whatever renderer already exists.
            return _panomorphRenderer == null ||
                   (_panomorphRenderer is PanomorphPTZVideoRenderer && _wrapper.Dewarp.ViewType == PanomorphViewType.SurroundView) ||
                   (_panomorphRenderer is PanomorphPerimetricVideoRenderer && _wrapper.Dewarp.ViewType == PanomorphViewType.PTZ);
        }

        private void createPanomorphRenderer()
        {
            if (!_wrapper.IsInitialized)
            {
                return;
            }

            IPanomorphModeVideoRenderer previousRenderer = _panomorphRenderer;
            switch (_wrapper.Dewarp.ViewType)
            {
                case PanomorphViewType.PTZ:
                    _panomorphRenderer = new PanomorphPTZVideoRenderer(_wrapper);
                    break;
                case PanomorphViewType.SurroundView:
                    _panomorphRenderer = new PanomorphPerimetricVideoRenderer(_wrapper);
                    break;
            }
            // If the switch matched no case, the field still holds the previous renderer, and this
            // check keeps it from being disposed while still in use.
            if (previousRenderer != null && !ReferenceEquals(previousRenderer, _panomorphRenderer))
            {
                previousRenderer.Dispose();
            }
            if (_panomorphRenderer != null)
            {
                _panomorphRenderer.GenerateBuffersIfNeeded();
            }

            // New buffers start empty, so the flag makes the next upload check fill them.
            _shouldUpdateArrays = true;
        }
    }
}
