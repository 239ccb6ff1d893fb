using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.GraphicControls.OpenGL.Buffers;
using DRAREREX.Framework.UI.Utility;
using OpenTK.Graphics.OpenGL;
using OpenTK.Platform;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using OpenTK.Graphics;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL
{
    /// <summary>
    /// Represents OpenGL rendering environment.
    /// </summary>
    public class RenderingContext : IRenderingContext, ISynchronizeContext
    {
        private OpenTK.Graphics.IGraphicsContext _context;
        private readonly RenderingContext _mainContext;
        private IWindowInfo _windowInfo;

        /// <summary>
        /// Only the window info is tested, so ClearContext and SetContext each keep _context and
        /// _windowInfo set or cleared together.
        /// </summary>
        private bool IsContextCreated { get { return _windowInfo != null; } }

        /// <summary>
        /// When mainContext is given, this instance takes no graphics context of its own:
        /// SetContext reads the main instance's context instead, so both render through one shared
        /// OpenTK context.
        /// </summary>
        public RenderingContext(bool supportBuffering, RenderingContext mainContext)
        {
            SupportBuffering = supportBuffering;
            _mainContext = mainContext;
        }

        /// <summary> Gets rendering context graphics. </summary>
        public IGraphics Graphics { get; private set; }

        /// <summary> Gets synchronization context. </summary>
        public ISynchronizeContext SynchronizeContext { get { return this; } }

        /// <summary> Gets or sets render buffer. </summary>
        public IRenderBuffer Buffer { get; private set; }

        /// <summary> Gets rendering area bounds. </summary>
        /// <remarks> <para> Implementation must update bounds in the <see cref="BeginDraw"/> 
        /// method. This value must be used to control drawing area.</para>  </remarks>
        public Rectangle Bounds { get; private set; }

        /// <summary> Returns true if rendering engine supports buffering. </summary>
        public bool SupportBuffering { get; }

        /// <summary> Occurs when rendering context is destroyed. </summary>
        public event EventHandler ContextDestroyed;

        /// <summary> Occurs when rendering graphics started. </summary>
        public event EventHandler DrawStarted;

        /// <summary> Occurs when rendering graphics ended. </summary>
        public event EventHandler DrawEnded;

        /// <summary> Sets value of <see cref="Bounds"/> property. </summary>
        /// <param name="bounds"></param>
        public void SetRenderingAreaBounds(Rectangle bounds)
        {
            Bounds = bounds;
        }

        /// <summary> Sets render context and external window info </summary>
        public void SetContext(OpenTK.Graphics.IGraphicsContext context, IWindowInfo windowInfo)
        {
            // The context argument is ignored when a main context exists; the main instance's
            // _context is read at this moment, so the main instance needs its own SetContext call
            // before this one.
            if (_mainContext != null)
                context = _mainContext._context;

            _context = Guard.ArgumentNotNull(context, "context");
            _windowInfo = Guard.ArgumentNotNull(windowInfo, "windowInfo");

            // The GL calls below change state on whichever context is current on this thread, so
            // the context is made current first.
            MakeCurrent();

            // A swap interval of 0 lets SwapBuffers return without waiting for vertical sync.
            _context.SwapInterval = 0;
            GL.Disable(EnableCap.DepthTest);
            GL.Enable(EnableCap.AlphaTest);
            // Fragments whose alpha is exactly 0 are discarded, so fully transparent texels never
            // reach the colour buffer.
            GL.AlphaFunc(AlphaFunction.Greater, 0.0f);
            GL.Enable(EnableCap.Blend);
            // Standard alpha blending: result = src * a + dst * (1 - a). For a = 0.25, a source
            // channel of 200 over a destination of 100 gives 50 + 75 = 125.
            GL.BlendFunc(BlendingFactorSrc.SrcAlpha, BlendingFactorDest.OneMinusSrcAlpha);
            GL.Enable(EnableCap.Texture2D);
        }

        /// <summary> Destroys graphic context. </summary>
        public void ClearContext()
        {
            if (!IsContextCreated) return;

            // The context and the window info are dropped, so IsContextCreated becomes false and
            // the later draw calls do nothing until SetContext is called again.
            _context = null;
            _windowInfo = null;

            if (Buffer != null)
                Buffer.Dispose();
            Buffer = null;

            // The event is raised after the buffer is disposed and the state is cleared, so
            // handlers already see IsContextCreated as false.
            CallHelper.Call(ContextDestroyed, this);
        }

        /// <summary> Prepares context. </summary>
        /// <remarks> <para> Clears bounds and invokes <see cref="DrawStarted"/> event. </para> </remarks>
        public void BeginDraw()
        {
            if (!IsContextCreated) return;

            MakeCurrent();

            // Texture, scissor and blend state are set again every frame; resetContext in EndDraw
            // turns scissor back off.
            prepareContext();
            // This step also creates or replaces Graphics and the render buffer to match Bounds,
            // so Graphics is only read after it.
            setRenderingAreaBounds(Bounds);

            GL.Clear(ClearBufferMask.ColorBufferBit);
            Graphics.Clear();

            onDrawStarted();
        }

        /// <summary> Resets context. </summary>
        /// <remarks> <para> Invokes <see cref="DrawEnded"/> event. </para> </remarks>
        public void EndDraw()
        {
            if (!IsContextCreated) return;

            // The back buffer drawn since BeginDraw is presented before DrawEnded handlers run and
            // before the matrices are reset.
            _context.SwapBuffers();

            onDrawEnded();
            resetContext();
        }

        private void setRenderingAreaBounds(Rectangle bounds)
        {
            // With an empty or negative size, the viewport, matrices, buffer and Graphics from an
            // earlier call are all left as they were.
            if (bounds.Width <= 0 || bounds.Height <= 0)
                return;

            GL.Viewport(bounds.Left, bounds.Top, bounds.Width, bounds.Height);
            GL.MatrixMode(MatrixMode.Projection);
            GL.LoadIdentity();
            // Top is 0 and bottom is Height, so the y axis points down with the origin at the
            // top-left, matching Rectangle coordinates. For 800x600 bounds, (0,0) maps to the
            // top-left corner and (800,600) to the bottom-right.
            GL.Ortho(0.0, bounds.Width, bounds.Height, 0.0, 1.0, -1.0);
            GL.MatrixMode(MatrixMode.Modelview);
            GL.LoadIdentity();

            // The current buffer, null on the first pass, is handed to UpdateBufferSize and the
            // returned buffer replaces it.
            if (SupportBuffering)
                Buffer = RenderBuffer.UpdateBufferSize(Buffer, bounds.Size);


            // A new Graphics is built only on the first call or when the bounds differ from its
            // WindowRect, so a steady window size reuses one instance across frames.
            if (Graphics == null || Graphics.WindowRect != bounds)
                Graphics = new Graphics(bounds, SupportBuffering);
        }

        private void prepareContext()
        {
            GL.ActiveTexture(TextureUnit.Texture0);
            GL.Enable(EnableCap.Texture2D);
            GL.Enable(EnableCap.ScissorTest);
            GL.Enable(EnableCap.Blend);

            GL.BlendFunc(BlendingFactorSrc.SrcAlpha, BlendingFactorDest.OneMinusSrcAlpha);
            // Modulate multiplies each texel by the current vertex colour, so the vertex colour
            // can tint or fade textured quads.
            GL.TexEnv(TextureEnvTarget.TextureEnv, TextureEnvParameter.TextureEnvMode, (int)TextureEnvMode.Modulate);
        }

        private void resetContext()
        {
            // Both matrices are left as identity, which is what remains for the next frame when
            // setRenderingAreaBounds skips its setup on empty bounds.
            GL.MatrixMode(MatrixMode.Modelview);
            GL.LoadIdentity();
            GL.MatrixMode(MatrixMode.Projection);
            GL.LoadIdentity();
            GL.Disable(EnableCap.ScissorTest);
        }

        public void MakeCurrent()
        {
            if (!IsContextCreated)
                return;

            // Failures are logged and not rethrown, so BeginDraw and SetContext carry on with
            // their GL calls.
            try
            {
                _context.MakeCurrent(_windowInfo);
            }
            catch (Exception exp)
            {
                Log.Error(exp, "[RenderingContext]: Exception occurred while trying to call MakeCurrent.");
            }
        }

        private void onDrawStarted()
        {
            CallHelper.Call(DrawStarted, this);
        }

        private void onDrawEnded()
        {
            CallHelper.Call(DrawEnded, this);
        }
    }


    public class RootPaneLayerDrawer : RootPaneLayerDrawerBase
    {
        /// <summary>
        /// Caches one layer's flattened list of controls to draw, so the control tree is walked
        /// only after an invalidation and not on every frame.
        /// </summary>
        private class LayerDrawData
        {
            /// <summary>
            /// Starts false, so the list stays empty and the layer draws nothing until Invalidate
            /// has been called at least once.
            /// </summary>
            private bool _invalidated;
            private readonly ILogger _logger;

            private readonly List<DrawData> _drawData = new List<DrawData>();

            public LayerDrawData(ILogger logger)
            {
                _logger = logger;
            }

            public void Invalidate()
            {
                _invalidated = true;
            }

            public void Draw(RootPane rootPane, IGraphicControlLayer layer, IGraphics graphics)
            {
                if (_invalidated)
                {
                    _drawData.Clear();
                    // The list is cleared first, so repeated rebuilds do not pile up duplicate
                    // entries.
                    rootPane.CollectDrawData(layer, _drawData, Point.Empty, rootPane.Bounds);
                    _invalidated = false;
                }

                // Validate is called on every Draw, whether or not the list was rebuilt.
                layer.Validate();
                var selector = new SingleLayerSelector(layer);
                foreach (DrawData drawData in _drawData)
                {
                    // Each control's failure is logged on its own, so one faulty control does not
                    // stop the rest of the layer from drawing.
                    try
                    {
                        drawData.Control.FastDraw(graphics, selector, drawData);
                    }
                    catch (Exception exception)
                    {
                        _logger.Error(exception, $"Can`t draw element {drawData.Control.GetType()}");
                    }
                }
            }
        }

        #region fields

        private ITexture _backgroundLayerTexture;
        private ITexture _videoLayerTexture;
        private ITexture _videoElementsLayerTexture;
        private ITexture _topTexture;
        private RootPane _rootPane;

        /// <summary>
        /// One cache per entry of layerFactory.Layers, indexed by layer.Id in drawSimpleLayer, so
        /// each layer's Id has to be a valid index into this array.
        /// </summary>
        private readonly LayerDrawData[] _drawData;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="RootPaneLayerDrawer"/> class.
        /// </summary>
        /// <param name="rootPane">The root pane.</param>
        /// <param name="renderingContext">The rendering context.</param>
        /// <param name="layerFactory">Represents factory responsible for layers retrieval.</param>
        public RootPaneLayerDrawer(RootPane rootPane, IRenderingContext renderingContext,
            RootPaneLayerDrawerPolicy policy, Contracts.Factories.IGraphicControlLayerFactory layerFactory) : base(rootPane, renderingContext, policy, layerFactory)
        {
            _rootPane = rootPane;
            // The array is sized once here; layers the factory adds later have no cache entry.
            _drawData = layerFactory.Layers.Select(l => new LayerDrawData(Log)).ToArray();
            // Detached again in Dispose so the root pane no longer holds a reference to this
            // drawer.
            _rootPane.LayerLayoutInvalidated += layerLayoutInvalidated;
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public override void Dispose()
        {
            if (IsDisposed)
                return;

            if (_rootPane != null)
            {
                _rootPane.LayerLayoutInvalidated -= layerLayoutInvalidated;
                _rootPane = null;
            }

            base.Dispose();
        }

        /// <summary>
        /// Draws the layers into the rendering context.
        /// </summary>
        /// <param name="invalidated">
        /// Determines whether the layers were invalidated and should be redrawn.
        /// </param>
        public override void Draw(bool invalidated)
        {
            if (RootPane.Size.Width <= 0 || RootPane.Height <= 0)
                return; // root pane size is invalid

            if (RenderingContext.Bounds.Size.Width <= 0 || RenderingContext.Bounds.Size.Height <= 0)
                return; // context bounds are invalid

            // A frame is drawn when the caller passes invalidated or when any single layer reports
            // IsInvalidated; otherwise the previous frame stays on screen.
            if (!invalidated && !LayerFactory.Layers.Any(layer => layer.IsInvalidated))
                return; // no layer was invalidated so there is no need to redraw

            draw();
        }

        private void layerLayoutInvalidated(object sender, DataEventArgs<IGraphicControlLayer> e)
        {
            // The event argument names one layer, but every layer's cache is marked, so all lists
            // are rebuilt on their next draw.
            _drawData.ForEach(d => d.Invalidate());
        }

        private void draw()
        {
            // Without a render buffer (no buffering support) only the clear and swap of BeginDraw
            // and EndDraw happen, so the frame comes out empty.
            RenderingContext.BeginDraw();

            if (RenderingContext.Buffer != null)
            {
                // Layers are drawn back to front: background, video, video elements, then top and
                // dialog together, each one blended over the ones before. Textures are created
                // lazily on first use and kept across frames.
                drawBufferedLayer(LayerFactory.GetBackgroundLayer(), _backgroundLayerTexture ?? (_backgroundLayerTexture = CreateTexture()));
                var videoLayer = LayerFactory.GetVideoLayer();
                // A video layer that forces buffering renders into its own texture, which is also
                // exposed through LayerBuffer; otherwise that texture is disposed and the layer is
                // drawn straight into the frame every time.
                if (videoLayer.ForceBufferedDrawing)
                {
                    _videoLayerTexture = _videoLayerTexture ?? CreateTexture();
                    videoLayer.LayerBuffer = _videoLayerTexture;
                    drawBufferedLayer(videoLayer, _videoLayerTexture);
                }
                else
                {
                    videoLayer.LayerBuffer = null;
                    _videoLayerTexture?.Dispose();
                    _videoLayerTexture = null;
                    drawSimpleLayer(videoLayer);
                }
                drawBufferedLayer(LayerFactory.GetVideoElementsLayer(), _videoElementsLayerTexture ?? (_videoElementsLayerTexture = CreateTexture()));
                // Top and dialog layers share one texture, so a change in either re-renders both
                // into it.
                drawBufferedLayer(LayerFactory.GetTopLayer(), _topTexture ?? (_topTexture = CreateTexture()), LayerFactory.GetDialogLayer());
            }

            RenderingContext.EndDraw();
            Policy.UpdateLastDrawCall();
        }

        private void drawBufferedLayer(IGraphicControlLayer layer, ITexture bufferTexture, IGraphicControlLayer layer2 = null)
        {
            // Graphics is cleared before each layer so nothing queued for the previous layer
            // carries over.
            RenderingContext.Graphics.Clear();

            RootPane.NotifyLayerBeforeDraw(layer.LayerType);

            if(layer2 != null)
                RootPane.NotifyLayerBeforeDraw(layer2.LayerType);

            // The texture is re-rendered only when a layer in it is invalidated; otherwise its
            // cached content is drawn again. For example, an unchanged top layer with an
            // invalidated dialog layer still redraws both.
            if (layer.IsInvalidated || (layer2 != null && layer2.IsInvalidated))
                updateBuffer(bufferTexture, layer, layer2);

            // The texture is drawn every frame, whether or not it was just updated.
            drawBuffer(bufferTexture);

            RootPane.NotifyLayerAfterDraw(layer.LayerType);

            if (layer2 != null)
                RootPane.NotifyLayerAfterDraw(layer2.LayerType);
        }

        private void drawSimpleLayer(IGraphicControlLayer layer)
        {
            _drawData[layer.Id].Draw(RootPane, layer, RenderingContext.Graphics);
        }

        private void drawBuffer(ITexture bufferTexture)
        {
            if (RenderingContext.Bounds.Width > 0 && RenderingContext.Bounds.Height > 0)
                RenderingContext.Buffer.Draw(bufferTexture, RenderingContext.Bounds);
        }

        private void updateBuffer(ITexture bufferTexture, IGraphicControlLayer layer, IGraphicControlLayer layer2)
        {
            var updateResult = RenderingContext.Buffer.BeginRender(bufferTexture, RenderingContext.Bounds.Size);
            // When BeginRender refuses, the texture keeps its earlier content and drawBuffer still
            // draws it.
            if (!updateResult)
                return;

            // Saves the matrix selected last, the modelview left by setRenderingAreaBounds, so
            // layer drawing cannot leave transforms behind for drawBuffer.
            GL.PushMatrix();

            drawSimpleLayer(layer);

            if (layer2 != null)
            {
                // Cleared between the two layers so the second layer's drawing starts without the
                // first layer's Graphics contents.
                RenderingContext.Graphics.Clear();
                drawSimpleLayer(layer2);
            }

            GL.PopMatrix();

            RenderingContext.Buffer.EndRender();
        }
    }


    /// <summary>
    /// CanDraw passes its argument straight back and UpdateLastDrawCall records nothing; draw calls
    /// the latter after every frame.
    /// </summary>
    public class RootPaneLayerDrawerPolicy
    {
        public bool CanDraw(bool isInvalidated)
        {
            return isInvalidated;
        }

        public void UpdateLastDrawCall()
        {
        }
    }

    public class TextArea: DrawingArea, ITextArea
    {
        private string _text;
        private FontParams _fontParams;
        private bool _multiLine;
        private bool _disable;
        private StringAlignment _alignment;

        public Color BackgroundColor { get; set; } = Color.Transparent;

        /// <summary>
        /// Unlike the other setters, this one marks the area dirty even when the same value is
        /// assigned again.
        /// </summary>
        public FontParams FontParams
        {
            get { return _fontParams; }
            set
            {
                _fontParams = value;
                IsDirty = true;
            }
        }

        public string Text
        {
            get { return _text; }
            set
            {
                if (_text == value)
                    return;
                _text = value;
                IsDirty = true;
            }
        }

        public bool MultiLine
        {
            get { return _multiLine; }
            set
            {
                if (_multiLine == value)
                    return;

                _multiLine = value;
                IsDirty = true;
            }
        }

        public StringAlignment Alignment
        {
            get { return _alignment; }
            set
            {
                if (_alignment == value)
                    return;

                _alignment = value;
                IsDirty = true;
            }
        }

        public bool Disable
        {
            get { return _disable; }
            set
            {
                if (_disable == value)
                    return;

                _disable = value;
                IsDirty = true;
            }
        }

        protected override void UpdateBitmap()
        {
            CheckBitmap();

            if (Bitmap != null)
            {
                // A disabled area ignores the font colour and draws its text in light gray.
                var color = Disable ? Color.LightGray : FontParams.Color;

                using (var gr = GetGraphics())
                {
                    var rect = new Rectangle(new Point(), Bitmap.Size);

                    // With SourceCopy set below, the pixels written replace the bitmap's pixels,
                    // alpha included, instead of blending over them; the clear first wipes the
                    // previous text.
                    gr.Clear(BackgroundColor);

                    gr.TextRenderingHint = Component.TextToBitmapConverterGDI.TextRenderingHint;
                    gr.CompositingMode = global::System.Drawing.Drawing2D.CompositingMode.SourceCopy;

                    // EndEllipsis is always set; multi-line text wraps at word breaks, single-line
                    // text stays on one line.
                    var flags = global::System.Windows.Forms.TextFormatFlags.EndEllipsis |
                                (_multiLine
                                ? global::System.Windows.Forms.TextFormatFlags.WordBreak
                                : global::System.Windows.Forms.TextFormatFlags.SingleLine);

                    // Near alignment adds no flag and so keeps the default left alignment.
                    if (_alignment == StringAlignment.Far)
                        flags |= global::System.Windows.Forms.TextFormatFlags.Right;
                    if (_alignment == StringAlignment.Center)
                        flags |= global::System.Windows.Forms.TextFormatFlags.HorizontalCenter;


                    Component.TextToBitmapConverterGDI.DrawTextOnRect(
                        Text,
                        rect,
                        RectangleF.Empty,
                        null,
                        flags,
                        FontParams.Font,
                        color,
                        gr,
                        Component.TextToBitmapConverterGDI.GDIPlusPreferred);
                }
            }
        }

        public override void Draw(IGraphics graphics)
        {
            // With no text the bitmap is not rebuilt, even after property changes, and nothing
            // is drawn.
            if (string.IsNullOrEmpty(_text))
            {
                IsDirty = false;
                return;
            }

            base.Draw(graphics);
        }
    }
}
