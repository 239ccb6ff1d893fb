/*
 * Renders offscreen through a WGL pbuffer that has its own rendering context. The constructor
 * creates the pbuffer from the context current at that time and shares objects with it.
 * BeginRender saves the current device and rendering contexts, switches to the pbuffer's context
 * and sets a bottom-left-origin orthographic view of the requested size. EndRender copies the
 * rendered pixels into the texture passed to BeginRender, then switches back to the saved
 * contexts. Draw draws a texture in whatever context is current.
 */
using System;
using System.Drawing;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.Utility;
using OpenTK.Graphics.OpenGL;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Buffers
{
    class PixelBuffer : IRenderBuffer
    {
        /// <summary>
        /// Sets the capacity of the array that receives matching pixel formats; only the first
        /// match is used.
        /// </summary>
        private const int MAX_PIXEL_FORMATS = 20;

        private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<PixelBuffer>();

        public PixelBuffer(Size size)
        {
            Size = size;
            Log.Info("[PixelBuffer]: ctor");
            // The handles start at zero, and Dispose passes them to WGL as they are.
            _hBuffer = IntPtr.Zero;
            _deviceContext = IntPtr.Zero;
            _renderingContext = IntPtr.Zero;
            _savedDeviceContext = IntPtr.Zero;
            _savedRenderingContext = IntPtr.Zero;

            // A GL context must be current on this thread, because createBuffer copies its device
            // context and shares objects with it. createBuffer also replaces Size with the size
            // actually allocated.
            createBuffer();
        }

        #region IRenderBuffer Members

        public Size Size { get; set; }

        public void Dispose()
        {
            // The context is deleted before the pbuffer's device context is released and the
            // pbuffer itself is destroyed.
            Wgl.WglDeleteContext(_renderingContext);
            Wgl.WglReleasePbufferDCARB(_hBuffer, _deviceContext);
            Wgl.WglDestroyPbufferARB(_hBuffer);
        }

        public bool BeginRender(object bufferTexture, Size bufferSize)
        {
            Guard.ArgumentNotNull(bufferTexture as Texture, "renderTexture");
            // The previous contexts are saved before switching. On failure, nothing about the
            // texture is recorded.
            if (!makeCurrent())
            {
                return false;
            }

            _bufferTexture = bufferTexture as Texture;
            _bufferTextureSize = bufferSize;

            // Clears to white with zero alpha.
            GL.ClearColor(1, 1, 1, 0);
            GL.Clear(ClearBufferMask.ColorBufferBit);
            GL.Viewport(0, 0, _bufferTextureSize.Width, _bufferTextureSize.Height);

            GL.MatrixMode(MatrixMode.Projection);
            GL.LoadIdentity();
            // Maps x from 0 to width and y from 0 to height, with y growing upward from the
            // bottom-left corner.
            GL.Ortho(0, _bufferTextureSize.Width, 0, _bufferTextureSize.Height, 1, -1);

            GL.MatrixMode(MatrixMode.Modelview);
            GL.LoadIdentity();

            GL.Enable(EnableCap.Texture2D);
            GL.Enable(EnableCap.Blend);
            GL.BlendFunc(BlendingFactorSrc.SrcAlpha, BlendingFactorDest.OneMinusSrcAlpha);
            return true;
        }

        public void EndRender()
        {
            // The pixels are read while the pbuffer's context is still current, so this read must
            // come before restoreCurrent. _bufferTexture is set only by BeginRender, so a
            // successful BeginRender must come first.
            _bufferTexture.LoadFromCurrentBuffer(_bufferTextureSize);
            if (!restoreCurrent())
            {
                Log.Error("Can't restore OpenGL context.");
            }
        }

        public void Draw(object bufferObject, Rectangle bounds)
        {
            var texture = bufferObject as Texture;
            if(texture == null)
            {
                return;
            }

            GL.Color4(1f, 1f, 1f, 1f);
            texture.Draw(bounds);
        }

        #endregion

        #region Private methods

        private void createBuffer()
        {
            // Copies the caller's current device context and rendering context; the pbuffer is
            // created from the first and shares objects with the second.
            IntPtr dc = Wgl.WglGetCurrentDC();
            IntPtr ctx = Wgl.WglGetCurrentContext();

            // Attribute/value pairs asking for an accelerated, pbuffer-capable format with 8 bits
            // for each of red, green, blue and alpha.
            int[] pixelFormatAttributes =
            {
                Wgl.WGL_SUPPORT_OPENGL_ARB, 1,
                Wgl.WGL_DRAW_TO_PBUFFER_ARB, 1,
                Wgl.WGL_ACCELERATION_ARB, Wgl.WGL_FULL_ACCELERATION_ARB,
                Wgl.WGL_RED_BITS_ARB, 8,
                Wgl.WGL_GREEN_BITS_ARB, 8,
                Wgl.WGL_BLUE_BITS_ARB, 8,
                Wgl.WGL_ALPHA_BITS_ARB, 8
            };
            int[] pixelFormats = new int[MAX_PIXEL_FORMATS];
            uint[] numberOfPixelFormats = new uint[1];
            if (!Wgl.WglChoosePixelFormatARB(dc, pixelFormatAttributes, null, MAX_PIXEL_FORMATS, pixelFormats, numberOfPixelFormats))
            {
                Guard.ThrowException<ArgumentException>("[PixelBuffer]: Can't create pixel buffer. WglChoosePixelFormatARB fail.");
                return;
            }
            // The call can succeed while still matching no format, so the count is checked
            // separately.
            if (numberOfPixelFormats[0] < 1)
            {
                Guard.ThrowException<ArgumentException>("[PixelBuffer]: Can't create pixel buffer. WglChoosePixelFormatARB can't choose suitable format.");
                return;
            }
            int pixelFormat = pixelFormats[0];
            // Each dimension passes through MathHelper.NextPow2 before the pbuffer is created, and
            // that value is what gets verified below.
            Size = new Size(MathHelper.NextPow2(Size.Width), MathHelper.NextPow2(Size.Height));
            // Zero-terminated pairs making the pbuffer bindable as a 2D RGBA texture.
            int[] pbufferAttributes = new[] { Wgl.WGL_TEXTURE_FORMAT_ARB, Wgl.WGL_TEXTURE_RGBA_ARB,
                                              Wgl.WGL_TEXTURE_TARGET_ARB, Wgl.WGL_TEXTURE_2D_ARB,
                                              0 };
            _hBuffer = Wgl.WglCreatePbufferARB(dc, pixelFormat, Size.Width, Size.Height, pbufferAttributes);
            if (_hBuffer == IntPtr.Zero)
            {
                Guard.ThrowException<ArgumentException>("[PixelBuffer]: Can't create pixel buffer. WglCreatePbufferARB fail.");
                return;
            }
            _deviceContext = Wgl.WglGetPbufferDCARB(_hBuffer);
            if (_deviceContext == IntPtr.Zero)
            {
                Guard.ThrowException<ArgumentException>("[PixelBuffer]: Can't create pixel buffer. WglGetPbufferDCARB fail.");
                return;
            }
            _renderingContext = Wgl.WglCreateContext(_deviceContext);
            // Sharing objects with the original context lets textures created there, such as the
            // one given to BeginRender, be used inside the pbuffer context.
            if (!Wgl.WglShareLists(ctx, _renderingContext))
            {
                Guard.ThrowException<ArgumentException>("[PixelBuffer]: Can't create pixel buffer. WglShareLists fail.");
                return;
            }
            // Asks WGL for the actual size. If a query fails, that dimension stays 0 and Size ends
            // up with 0 for it.
            int[] queryValue = new int[1];
            int bufferWidth = 0;
            int bufferHeight = 0;
            if (Wgl.WglQueryPbufferARB(_hBuffer, Wgl.WGL_PBUFFER_WIDTH_ARB, queryValue))
            {
                bufferWidth = queryValue[0];
                Guard.Verify(bufferWidth == Size.Width, "[PixelBuffer]: Wrong width of buffer. Expected - {0}, Obtained - {1}", Size.Width, bufferWidth);
            }
            if (Wgl.WglQueryPbufferARB(_hBuffer, Wgl.WGL_PBUFFER_HEIGHT_ARB, queryValue))
            {
                bufferHeight = queryValue[0];
                Guard.Verify(bufferHeight == Size.Height, "[PixelBuffer]: Wrong height of buffer. Expected - {0}, Obtained - {1}", Size.Height, bufferHeight);
            }
            Size = new Size(bufferWidth, bufferHeight);
        }
        
        /// <summary>
        /// Saves whatever is current before switching, so restoreCurrent can return to it.
        /// </summary>
        private bool makeCurrent()
        {
            _savedDeviceContext = Wgl.WglGetCurrentDC();
            _savedRenderingContext = Wgl.WglGetCurrentContext();
            return Wgl.WglMakeCurrent(_deviceContext, _renderingContext);
        }

        /// <summary>
        /// Returns false without switching when nothing was saved. The saved handles are cleared
        /// after use, so a second call also returns false.
        /// </summary>
        private bool restoreCurrent()
        {
            if(_savedDeviceContext == IntPtr.Zero || _savedRenderingContext == IntPtr.Zero)
            {
                return false;
            }
            bool result = Wgl.WglMakeCurrent(_savedDeviceContext, _savedRenderingContext);
            _savedDeviceContext = IntPtr.Zero;
            _savedRenderingContext = IntPtr.Zero;
            return result;
        }

        #endregion
        
        #region Private fields

        private IntPtr _deviceContext;
        private IntPtr _renderingContext;
        private IntPtr _hBuffer;
        private IntPtr _savedDeviceContext;
        private IntPtr _savedRenderingContext;
        private Texture _bufferTexture;
        private Size _bufferTextureSize;

        #endregion
    }
}
