/*
 * Renders camera video and overlays into an OpenGL control at about 25 frames a second. A timer
 * queues Draw onto the control's thread. There DoDraw asks the monitor to render, loads incoming
 * app-data into collectors keyed by viewport id, then draws one textured quad per video result,
 * topped by object boxes and scalar bars from the collectors tied to that viewport. Textures are
 * generated per view of the current layout and rebuilt when Layout changes. One lock serialises
 * drawing with texture, layout and progress changes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;
using OpenTK.Graphics.OpenGL;
using OpenTK;
using garvito.ngp.Common;
using garvito.ngp.BusinessLayer;
using garvito.ngp.mmss.Monitor;
using DRAREREX.BusinessLayer.Contracts.MonitorContainer;
using DRAREREX.BusinessLayer.Contracts.MonitorContainer.Collections;
using DRAREREX.BusinessLayer.Contracts.MonitorContainer.AppData;

namespace NVMP
{
    internal class Drawer : IDisposable
    {
        IMonitorContainer _monitor;
        private GlMonitorControl _glMonitor;
        private LayoutManager _layoutManager;
        private int _layout;
        /// <summary>
        /// Keyed by viewport id: VMDA collectors sit at 100 plus a video viewport id and scalar
        /// collectors at 200 plus it, the same ranges DoDraw routes app-data into.
        /// </summary>
        private Dictionary<int, IAppDataCollector<VmdaObject>> _vmdaCollectors;
        private Dictionary<int, IAppDataCollector<ScalarObject>> _svolCollectors;
        /// <summary>
        /// One reader is reused for every app-data result. Read refills it before each collector
        /// Load.
        /// </summary>
        private IAppDataReader _reader = AppDataCollectorFactory.CreateDeserializer();
        /// <summary>
        /// Texture target detected from the GL extension string. DoDraw throws on any video result
        /// that reports a different target.
        /// </summary>
        private TextureTarget _texType;
        private uint[] _textures;
        private Timer _timer;
        private ProgressController _progress;
        /// <summary>
        /// Set by Dispose so that Draw calls already queued on the control thread return without
        /// touching GL.
        /// </summary>
        private bool _disposed;

        private object _lockThis = new object();

        public Drawer(IMonitorContainer monitor, GlMonitorControl glMonitor, LayoutManager layoutManager)
        {
            _monitor = monitor;
            _glMonitor = glMonitor;
            _layoutManager = layoutManager;
            _vmdaCollectors = new Dictionary<int, IAppDataCollector<VmdaObject>>();
            _svolCollectors = new Dictionary<int, IAppDataCollector<ScalarObject>>();
            InitTextures();
            // Timer ticks arrive on a pool thread, so each tick queues Draw onto the control's
            // thread rather than issuing GL calls here.
            _timer = new Timer(state =>
            {
                _glMonitor.BeginInvoke(new AsyncHandler(Draw));
            });
        }

        public int Layout
        {
            get { lock (_lockThis) return _layout; }
            set
            {
                lock (_lockThis)
                {
                    // Setting the same layout again keeps the existing textures. A new layout
                    // deletes them and generates one per view of that layout.
                    if (value == _layout) return;
                    _layout = value;
                    DestroyTextures();
                    InitTextures();
                }
            }
        }

        public void Start()
        {
            // The first tick fires immediately, and then one every 40 ms.
            _timer.Change(TimeSpan.Zero, TimeSpan.FromMilliseconds(40)); // about 25Hz
        }

        public void Stop()
        {
            // A due time and period of -1 disable the timer without disposing it.
            _timer.Change(-1, -1);
        }

        public uint GetTexture(short index)
        {
            lock (_lockThis)
            {
                // The index must lie between 0 and the current layout's view count minus one.
                return _textures[index];
            }
        }

        public void Clean()
        {
            // Clears colour and depth in the back buffer and swaps, leaving a blank frame on
            // screen.
            GL.DrawBuffer(DrawBufferMode.Back);
            GL.Clear(ClearBufferMask.ColorBufferBit | ClearBufferMask.DepthBufferBit);
            _glMonitor.SwapBuffers();
        }

        public IDictionary<int, IAppDataCollector<VmdaObject>> VmdaCollectors
        {
            get { return _vmdaCollectors; }
        }

        public IDictionary<int, IAppDataCollector<ScalarObject>> SvolCollectors
        {
            get { return _svolCollectors; }
        }

        public ProgressController Progress
        {
            set
            {
                lock (_lockThis)
                {
                    // Assigning the same controller is ignored. A different one disposes the one
                    // it replaces.
                    if (_progress == value) return;
                    if (_progress != null) _progress.Dispose();
                    _progress = value;
                }
            }
        }

        private void DestroyProgress()
        {
            lock (_lockThis)
            {
                // Called on every drawn frame that has results, so the progress controller is
                // disposed as soon as the first results arrive.
                if (_progress == null) return;
                _progress.Dispose();
                _progress = null;
            }
        }

        private delegate void AsyncHandler();

        private void InitTextures()
        {
            lock (_lockThis)
            {
                // Extension detection is queued to the control's thread. Texture rectangles are
                // preferred when GL_ARB_texture_rectangle is listed, otherwise plain 2D textures
                // are used.
                _glMonitor.BeginInvoke(new AsyncHandler(() =>
                    {
                        _texType = TextureTarget.Texture2D;
                        if (GL.GetString(StringName.Extensions).IndexOf("GL_ARB_texture_rectangle") >= 0) _texType = TextureTarget.TextureRectangleArb;
                    }));
                // One texture name per view: a layout with 4 views yields 4 names, indexed 0 to 3
                // by GetTexture.
                _textures = new uint[_layoutManager.GetViewCount(_layout)];
                GL.GenTextures(_textures.Length, _textures);
            }
        }

        private void DestroyTextures()
        {
            lock (_lockThis)
            {
                GL.DeleteTextures(_textures.Length, _textures);
                _textures = null;
            }
        }

        private void Draw()
        {
            lock (_lockThis)
            {
                // Ticks already queued before Dispose ran end here.
                if (_disposed) return;
                GL.DrawBuffer(DrawBufferMode.Back);
                // The buffers are swapped only when at least one video quad was drawn, so frames
                // without video keep the previous picture on screen.
                if (DoDraw()) _glMonitor.SwapBuffers();
            }
        }

        /// <summary>
        /// Overlay colours for object boxes, all at 25% opacity, picked by object id modulo 6.
        /// </summary>
        private double[][] _colorRing = new[]
        {
            new[] { 1.0, 0.0, 0.0, 0.25 }, 
            new[] { 0.0, 1.0, 0.0, 0.25 }, 
            new[] { 0.0, 0.0, 1.0, 0.25 },
            new[] { 1.0, 1.0, 0.0, 0.25 }, 
            new[] { 1.0, 0.0, 1.0, 0.25 }, 
            new[] { 0.0, 1.0, 1.0, 0.25 }
        };

        private bool DoDraw()
        {
            // Render refreshes both ResultsVideo and ResultsAppData, which the rest of this method
            // reads.
            _monitor.Render();

            // With no results of either kind, nothing is drawn and the caller skips the swap.
            if (_monitor.ResultsVideo.Empty() && _monitor.ResultsAppData.Empty()) return false;

            DestroyProgress();

            foreach (SAppDataRenderingResults rrad in _monitor.ResultsAppData)
            {
                // Viewports above 199 carry scalar data and those from 100 to 199 carry VMDA
                // objects. Lower ids, and ids without a registered collector, are skipped.
                if (rrad.Viewport > 199)
                {
                    IAppDataCollector<ScalarObject> collector;
                    if (_svolCollectors.TryGetValue(rrad.Viewport, out collector))
                    {
                        try
                        {
                            _reader.Read(rrad);
                            collector.Load(_reader);
                            // After a successful load the loop moves on. A failed read or load is
                            // logged and the result is dropped.
                            continue;
                        }
                        catch (Exception ex)
                        {
                            Utils.Log(ex);
                        }
                    }
                    collector = null;
                }
                else if (rrad.Viewport > 99)
                {
                    IAppDataCollector<VmdaObject> collector;
                    if (_vmdaCollectors.TryGetValue(rrad.Viewport, out collector))
                    {
                        try
                        {
                            _reader.Read(rrad);
                            collector.Load(_reader);
                            continue;
                        }
                        catch (Exception ex)
                        {
                            Utils.Log(ex);
                        }
                    }
                    collector = null;
                }
            }

            int w = _glMonitor.Width, h = _glMonitor.Height;
            GL.Viewport(0, 0, w, h);

            GL.Enable(EnableCap.DepthTest);

            GL.MatrixMode(MatrixMode.Projection);
            {
                // Perspective projection with near plane 7 and far plane 12. All quads sit at eye
                // depths between 10.9 and 11 after the translation below, inside that range.
                Matrix4 pm = Matrix4.CreatePerspectiveFieldOfView(0.34888889f, 0.5625f, 7.0f, 12.0f);
                GL.LoadMatrix(ref pm);
            }
            GL.MatrixMode(MatrixMode.Modelview);

            GL.LoadIdentity();
            // Moves the scene 10 units away and 0.5 down, so quads at z -1 end up at eye depth 11.
            GL.Translate(0, -0.5f, -10);

            GL.Enable(EnableCap.DepthTest);
            GL.DepthMask(true);
            GL.ClearDepth(1.0);

            GL.Clear(ClearBufferMask.DepthBufferBit);
            GL.Enable((EnableCap)_texType);
            GL.Clear(ClearBufferMask.ColorBufferBit | ClearBufferMask.DepthBufferBit);
            {
                bool any = false;
                foreach (SVideoRenderingResults rrvid in _monitor.ResultsVideo)
                {
                    any = true;
                    // Monitor viewport ids start at 1: view n is port n + 1.
                    LayoutManager.ViewPosition vp = _layoutManager.GetViewGeometry(_layout, rrvid.Viewport - 1, w, h);

                    // Pixel x from 0 to w maps to -1 to 1, and pixel y from 0 to h maps to -1 to
                    // 2. Example: h = 300 gives thirdH = 100, so vp.y = 0 maps to -1 and vp.y =
                    // 300 maps to 2.
                    float halfW = w / 2.0f, thirdH = h / 3.0f;
                    float glx0 = (vp.x - halfW) / halfW;
                    float gly0 = (vp.y - thirdH) / thirdH;
                    float glx1 = (vp.x + vp.w - halfW) / halfW;
                    float gly1 = (vp.y + vp.h - thirdH) / thirdH;
                    float glw = glx1 - glx0;
                    float glh = gly1 - gly0;

                    TextureTarget texType = (TextureTarget)rrvid.TexTarget;
                    // Video textures are bound with the target detected here, so a result built
                    // for another target cannot be drawn.
                    if (texType != _texType)
                    {
                        throw new Exception(".NET ans C++ use mismatching texture types");
                    }

                    GL.Enable((EnableCap)_texType);
                    GL.BindTexture(_texType, rrvid.TexId);

                    // The video is drawn opaque at z -1. Texture coordinates come from TexSize, so
                    // only the part of the texture that holds the frame is shown.
                    GL.Begin(BeginMode.Quads);
                    GL.Color4(1.0, 1.0, 1.0, 1.0);
                    GL.TexCoord2(0, 0);
                    GL.Vertex3(glx0, gly0, -1);
                    GL.TexCoord2(TexSize(rrvid.Width), 0.0f);
                    GL.Vertex3(glx1, gly0, -1);
                    GL.TexCoord2(TexSize(rrvid.Width), TexSize(rrvid.Height));
                    GL.Vertex3(glx1, gly1, -1);
                    GL.TexCoord2(0.0f, TexSize(rrvid.Height));
                    GL.Vertex3(glx0, gly1, -1);
                    GL.End();

                    IAppDataCollector<VmdaObject> collector;
                    // Boxes for this viewport are drawn untextured and alpha-blended at z -0.91,
                    // which is nearer the camera than the video at -1.
                    if (_vmdaCollectors.TryGetValue(100 + rrvid.Viewport, out collector))
                    {
                        GL.Disable((EnableCap)_texType);
                        GL.Enable(EnableCap.AlphaTest);
                        GL.Enable(EnableCap.Blend);
                        GL.BlendFunc(BlendingFactorSrc.SrcAlpha, BlendingFactorDest.OneMinusSrcAlpha);
                        GL.Begin(BeginMode.Quads);
                        foreach (VmdaObject obj in collector.Objects)
                        {
                            // Example: id 7 gives 7 % 6 = 1, a green box at 25% opacity.
                            GL.Color4(_colorRing[obj.Id % _colorRing.Length]);
                            // Object edges are fractions of the viewport, and y runs downward from
                            // its top edge. Top = 0 lands on gly1, and Left = 0.25 with glx0 = -1
                            // and glw = 1 gives x = -0.75.
                            GL.Vertex3(glx0 + glw * obj.Left, gly1 - glh * obj.Top, -0.91f);
                            GL.Vertex3(glx0 + glw * obj.Right, gly1 - glh * obj.Top, -0.91f);
                            GL.Vertex3(glx0 + glw * obj.Right, gly1 - glh * obj.Bottom, -0.91f);
                            GL.Vertex3(glx0 + glw * obj.Left, gly1 - glh * obj.Bottom, -0.91f);

                            // When the object has a colour, an opaque strip 2% of the viewport
                            // height is drawn directly below its box in that colour.
                            if (obj.Hsv != null)
                            {
                                byte r, g, b;
                                HsvToRgb(obj.Hsv.Hue, obj.Hsv.Saturation, obj.Hsv.Value, out r, out g, out b);
                                GL.Color4(r, g, b, (byte)255);
                                GL.Vertex3(glx0 + glw * obj.Left, gly1 - glh * obj.Bottom - glh * 0.02f, -0.91f);
                                GL.Vertex3(glx0 + glw * obj.Right, gly1 - glh * obj.Bottom - glh * 0.02f, -0.91f);
                                GL.Vertex3(glx0 + glw * obj.Right, gly1 - glh * obj.Bottom, -0.91f);
                                GL.Vertex3(glx0 + glw * obj.Left, gly1 - glh * obj.Bottom, -0.91f);
                            }
                        }
                        GL.End();
                    }

                    IAppDataCollector<ScalarObject> collector2;
                    // Scalar bars sit at z -0.9, in front of both the video and the boxes.
                    if (_svolCollectors.TryGetValue(200 + rrvid.Viewport, out collector2))
                    {
                        GL.Disable((EnableCap)_texType);
                        GL.Enable(EnableCap.AlphaTest);
                        GL.Enable(EnableCap.Blend);
                        GL.BlendFunc(BlendingFactorSrc.SrcAlpha, BlendingFactorDest.OneMinusSrcAlpha);
                        GL.Begin(BeginMode.Quads);
                        const float barW = 0.01f;
                        const double left = 0.01;
                        foreach (ScalarObject obj in collector2.Objects)
                        {
                            GL.Color4(Color.Red);
                            // Each bar is 0.01 wide, shifted by its id, with height value / 200
                            // above the viewport bottom. Example: id 3 and value 50 span glx0 +
                            // 0.04 to glx0 + 0.05 and rise 0.25. Colour fades from red at the top
                            // to green at the bottom.
                            GL.Vertex3(glx0 + left + barW * obj.id, gly0 + obj.value / 200.0, -0.9f);
                            GL.Vertex3(glx0 + left + barW * obj.id + barW, gly0 + obj.value / 200.0, -0.9f);
                            GL.Color4(Color.Green);
                            GL.Vertex3(glx0 + left + barW * obj.id + barW, gly0 + 0.0, -0.9f);
                            GL.Vertex3(glx0 + left + barW * obj.id, gly0 + 0.0, -0.9f);
                        }
                        GL.End();
                    }
                }

                // True only if at least one video result was present.
                return any;
            }
        }

        private float TexSize(int size)
        {
            // Rectangle textures take pixel coordinates, so the size is returned as is. 2D
            // textures take the fraction of the power-of-two width actually used: 640 gives 640 /
            // 1024 = 0.625.
            if ((int)TextureTarget.TextureRectangleArb == (int)_texType) return size;
            return ((float)size) / ((float)CeilToPowerOf2(size));
        }

        private static int CeilToPowerOf2(int x)
        {
            // Powers of two are returned unchanged. Otherwise the shifts copy the highest set bit
            // into every lower bit, and adding 1 gives the next power: 640 becomes 1023, then
            // 1024.
            if ((x & (x - 1)) == 0) return x;
            x |= x >> 1;
            x |= x >> 2;
            x |= x >> 4;
            x |= x >> 8;
            x |= x >> 16;
            return x + 1;
        }

        /// <summary>
        /// Standard sector-based HSV to RGB. Hue is first wrapped into [0, 360). V at or below 0
        /// gives black, and S at or below 0 gives grey at level V.
        /// </summary>
        private static void HsvToRgb(double h, double S, double V, out byte r, out byte g, out byte b)
        {
            // 360 > h >= 0, 1 >= S >= 0, 1 >= V >= 0
            //   r,g,b values are from 0 to 255
            double H = h;
            while (H < 0) { H += 360; };
            while (H >= 360) { H -= 360; };
            double R, G, B;
            if (V <= 0)
            { R = G = B = 0; }
            else if (S <= 0) // HSV from 0 to 1
            {
                R = G = B = V;
            }
            else
            {
                // i is the 60-degree sector, and f is the position within it. Example: H = 90, S =
                // 1, V = 1 gives i = 1 and f = 0.5, so pv = 0 and qv = 0.5, and case 1 yields R =
                // 0.5, G = 1, B = 0.
                double hf = H / 60.0;
                int i = (int)Math.Floor(hf);
                double f = hf - i;
                double pv = V * (1 - S);
                double qv = V * (1 - S * f);
                double tv = V * (1 - S * (1 - f));
                switch (i)
                {
                // The color is between red and yellow
                case 0:
                    R = V;
                    G = tv;
                    B = pv;
                    break;
                // The color is between yellow and green
                case 1:
                    R = qv;
                    G = V;
                    B = pv;
                    break;
                // The color is between green and cyan
                case 2:
                    R = pv;
                    G = V;
                    B = tv;
                    break;
                // The color is between cyan and blue
                case 3:
                    R = pv;
                    G = qv;
                    B = V;
                    break;
                case 4: // The color is between blue and magenta
                    R = tv;
                    G = pv;
                    B = V;
                    break;
                case 5:
                    R = V;
                    G = pv;
                    B = qv;
                    break;
                // Sectors 6 and -1 reuse the colours of sectors 0 and 5, and any other sector
                // falls back to grey.
                case 6:
                    R = V;
                    G = tv;
                    B = pv;
                    break;
                case -1:
                    R = V;
                    G = pv;
                    B = qv;
                    break;
                default:
                    R = G = B = V;
                    break;
                }
            }
            // Channels scale to 0–255 by truncation, so R = 0.5 becomes 127. Values at or below 0
            // become 0.
            r = R > 0 ? (byte)(((int)(R * 255.0)) & 0xFF) : (byte)0;
            g = G > 0 ? (byte)(((int)(G * 255.0)) & 0xFF) : (byte)0;
            b = B > 0 ? (byte)(((int)(B * 255.0)) & 0xFF) : (byte)0;
        }

        public void Dispose()
        {
            lock (_lockThis)
            {
                // The timer is stopped first so no new ticks are queued. Setting _disposed makes
                // ticks that are already queued skip drawing.
                Stop();
                Clean();
                _timer.Dispose();
                DestroyTextures();
                DestroyProgress();
                _disposed = true;
            }
        }
    }
}
