/*
 * Chooses the offscreen buffer implementation: an FBO when the extension is available, otherwise a
 * pbuffer. UpdateBufferSize keeps the existing buffer and only assigns the new size when FBOs are
 * available or the size is unchanged. Otherwise it disposes the buffer and creates a new one.
 */
using System.Drawing;
using DRAREREX.Framework.UI.Contracts;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Buffers
{
    public static class RenderBuffer
    {
        public static IRenderBuffer Create(Size size)
        {
            return OpenGlCapabilitiesChecker.IsFboExtensionAvailable() 
                ? createFboBuffer(size) 
                : createPixelBuffer(size);
        }

        public static IRenderBuffer UpdateBufferSize(IRenderBuffer buffer, Size size)
        {
            bool isFboExtnsionAvailable = OpenGlCapabilitiesChecker.IsFboExtensionAvailable();
            // A pbuffer's size is fixed when it is created, so resizing one requires a new buffer.
            // An FboBuffer picks up the new Size at its next BeginRender.
            if (buffer != null && (isFboExtnsionAvailable || buffer.Size.Equals(size)))
            {
                buffer.Size = size;
                return buffer;
            }

            if (buffer != null)
            {
                buffer.Dispose();
            }

            // When neither FBOs nor WGL are supported, the buffer passed in is returned as it is,
            // already disposed if it was not null.
            return OpenGlCapabilitiesChecker.IsFboExtensionAvailable() || OpenGlCapabilitiesChecker.IsWglSupported()
                ? Create(size)
                : buffer;
        }

        private static IRenderBuffer createFboBuffer(Size size)
        {
            return new FboBuffer(size);
        }

        private static IRenderBuffer createPixelBuffer(Size size)
        {
            return new PixelBuffer(size);
        }
    }
}
