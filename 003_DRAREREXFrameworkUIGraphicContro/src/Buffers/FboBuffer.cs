/*
 * Renders into a texture through an OpenGL EXT framebuffer object and draws that texture back onto
 * the current target. The constructor creates one framebuffer handle. BeginRender attaches the
 * given texture as colour attachment 0, saves every attribute group and sets a viewport of the
 * requested size. It also clears to transparent black. EndRender must follow a successful
 * BeginRender, because it pops those attributes and rebinds the framebuffer recorded in
 * _savedFboId.
 */
using System.Drawing;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.BaseUtils.Logging;
using OpenTK.Graphics.OpenGL;
using Size = System.Drawing.Size;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Buffers
{
    class FboBuffer : IRenderBuffer
    {
        private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<FboBuffer>();

        public FboBuffer(Size size)
        {
            Size = size;
            Log.Info(string.Format("Create buffer, size={0}", size));
            GL.Ext.GenFramebuffers(1, out _fboHandle);
        }

        #region IRenderBuffer Members

        public Size Size { get; set; }

        public void Dispose()
        {
            if (_fboHandle != 0)
            {
                GL.Ext.DeleteFramebuffers(1, ref _fboHandle);
            }
        }

        public bool BeginRender(object bufferTextureObject, Size bufferSize)
        {
            // The texture is checked here, and the explicit checks below also return false, with
            // nothing bound, for a null texture or for zero width or height.
            Guard.ArgumentNotNull(bufferTextureObject as Texture, "bufferTextureObject");

            var bufferTexture = bufferTextureObject as Texture;
            if (bufferTexture == null || bufferSize.Width == 0 || bufferSize.Height == 0)
            {
                return false;
            }

            // The texture is reallocated to Size before it is attached, so what is rendered
            // matches the current buffer size.
            checkInitializationOfTexture(bufferTexture);

            _bufferTextureSize = bufferSize;

            // The framebuffer binding is read only on the first call and then cached. Every later
            // BeginRender therefore restores that first binding, whatever is bound at the time.
            if (_oldHandle == null)
            {
                int result;
                GL.GetInteger(GetPName.FramebufferBinding, out result);
                _oldHandle = result;
            }
            int oldFboHandle = _oldHandle.Value;

            // If the cached binding were this buffer's own handle, EndRender would leave the
            // buffer bound, so the call gives up instead.
            if (oldFboHandle != _fboHandle)
            {
                _savedFboId = oldFboHandle;
            }
            else
            {
                Log.Error("Try to set _savedFboId equal to _fboHandle.");
                return false;
            }

            GL.Ext.BindFramebuffer(FramebufferTarget.Framebuffer, _fboHandle);
            GL.BindTexture(TextureTarget.Texture2D, bufferTexture.Id);
            GL.Ext.FramebufferTexture2D(FramebufferTarget.Framebuffer, FramebufferAttachment.ColorAttachment0Ext, TextureTarget.Texture2D, bufferTexture.Id, 0);
            GL.DrawBuffer(DrawBufferMode.ColorAttachment0);

            // The attributes are pushed before the viewport, clear colour and blend state change,
            // so the PopAttrib in EndRender undoes all three.
            GL.PushAttrib(AttribMask.AllAttribBits);
            GL.Viewport(0, 0, _bufferTextureSize.Width, _bufferTextureSize.Height);

            GL.ClearColor(0, 0, 0, 0);
            GL.Clear(ClearBufferMask.ColorBufferBit);
            
            // Colour is blended by source alpha, while alpha adds up (One, One). For example, two
            // layers of alpha 0.5 leave alpha 1.0 in the texture.
            GL.BlendFuncSeparate(BlendingFactorSrc.SrcAlpha, BlendingFactorDest.OneMinusSrcAlpha, BlendingFactorSrc.One, BlendingFactorDest.One);

            return true;
        }

        public void EndRender()
        {
            GL.PopAttrib();
            GL.Ext.BindFramebuffer(FramebufferTarget.Framebuffer, _savedFboId);
        }

        public void Draw(object bufferObject, Rectangle bounds)
        {
            var texture = bufferObject as Texture;
            if(texture == null)
            {
                return;
            }

            GL.Color4(1f, 1f, 1f, 1f);
            // Plain source-alpha blending is set here, because BeginRender's separate alpha
            // function may still be active.
            GL.BlendFunc(BlendingFactorSrc.SrcAlpha, BlendingFactorDest.OneMinusSrcAlpha);
            texture.Draw(bounds, true);
        }

        #endregion

        /// <summary>
        /// Loads an empty bitmap of Size into the texture only when Size is positive and differs
        /// from the texture's image size. For example, with Size 256x128 and a 128x128 texture, a
        /// 256x128 bitmap is loaded. The bitmap is disposed right after the upload.
        /// </summary>
        private void checkInitializationOfTexture(Texture texture)
        {
            if (Size.Width <= 0 || Size.Height <= 0
                || (texture.OriginalImageSize.Width == Size.Width && texture.OriginalImageSize.Height == Size.Height))
            {
                return;
            }

            using (var bitmap = new Bitmap(Size.Width, Size.Height))
            {
                texture.LoadImage(bitmap);
            }
        }
        
        #region Private fields

        private Size _bufferTextureSize;
        /// <summary>
        /// Zero means no framebuffer was created, and Dispose skips deletion in that case.
        /// </summary>
        private int _fboHandle;
        private int _savedFboId;
        /// <summary>
        /// Stays null until the first BeginRender, then holds the framebuffer binding seen at that
        /// moment.
        /// </summary>
        private int? _oldHandle;

        #endregion
    }
}
