/*
 * Draws a video texture through a 2D stitching mesh kept in its own pair of OpenGL buffers, using
 * the base drawing until the stitching reports itself initialized. The upload is lazy: the
 * constructor and the stitching's vertex-update event only set a flag. The next draw then creates
 * the buffers if needed, uploads the frame's stitching mesh, binds the buffers and draws a
 * triangle strip. Dispose unsubscribes and deletes both buffers.
 */
using System.Drawing;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using OpenTK.Graphics.OpenGL;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers.VideoFrame.VideoDrawer
{
    public class StitchedVideoRenderer : BaseVideoRenderer
    {
        protected readonly IMonitorVideoFrame Frame;
        protected IVideoStitching Stitching;
        /// <summary>
        /// -1 means not yet created, and both generateBuffersIfNeeded and Dispose test for it.
        /// </summary>
        private int _vertexBufferId = -1;
        private int _indexBufferId = -1;
        private bool _shouldUpdateArrays;

        public StitchedVideoRenderer(IMonitorVideoFrame frame, IVideoStitching stitching)
        {
            Frame     = frame;
            Stitching = stitching;
            Stitching.VertexDataUpdated += stitching_VertexDataUpdated;
            // Starts true so that the first draw uploads the mesh.
            _shouldUpdateArrays = true;
        }

        private void stitching_VertexDataUpdated(object sender, global::System.EventArgs e)
        {
            _shouldUpdateArrays = true;
        }

        protected override void DrawVideoTexture(Rectangle videoRectangle, ITexture texture)
        {
            if (!Stitching.IsInitialized)
            {
                base.DrawVideoTexture(videoRectangle, texture);
                return;
            }

            texture.Bind();

            // When the extension is available, the bound texture gets the highest anisotropy the
            // driver reports.
            if (OpenGlCapabilitiesChecker.AnisotropicFilterSupported)
            {
                var maxAnisotropy = GL.GetInteger((GetPName)ExtTextureFilterAnisotropic.MaxTextureMaxAnisotropyExt);
                GL.TexParameter(texture.TextureTarget, (TextureParameterName)ExtTextureFilterAnisotropic.TextureMaxAnisotropyExt, maxAnisotropy);
            }

            if (texture.TextureTarget == TextureTarget.TextureRectangleArb)
            {
                OpenGLHelper.EnableArbTextureTarget();
            }
            drawVideoTexture();

            if (texture.TextureTarget == TextureTarget.TextureRectangleArb)
            {
                OpenGLHelper.DisableArbTextureTarget();
            }
        }

        /// <summary>
        /// Left empty, so no background is painted behind the stitched picture.
        /// </summary>
        public override void DrawVideoBackground(Rectangle videoRectangle, byte alpha)
        {
        }

        private void drawVideoTexture()
        {
            if (_shouldUpdateArrays)
            {
                loadDrawArrays();
            }

            GL.EnableClientState(ArrayCap.VertexArray);
            GL.EnableClientState(ArrayCap.TextureCoordArray);
            renderModel();
            GL.DisableClientState(ArrayCap.TextureCoordArray);
            GL.DisableClientState(ArrayCap.VertexArray);
        }

        private unsafe void renderModel()
        {
            // Bind VBOs
            GL.BindBuffer(BufferTarget.ArrayBuffer, _vertexBufferId);
            GL.BindBuffer(BufferTarget.ElementArrayBuffer, _indexBufferId);

            // Vertex2D layout: two position floats at byte 0 and two texture-coordinate floats at
            // byte 8, with the whole struct as the stride.
            GL.TexCoordPointer(2, TexCoordPointerType.Float, sizeof(Vertex2D), (global::System.IntPtr) 8);
            // Position pointer
            GL.VertexPointer(2, VertexPointerType.Float, sizeof(Vertex2D), new global::System.IntPtr(0));
            // The element count is read from the frame's mesh on each draw, and the indices are
            // drawn as one triangle strip of unsigned ints.
            GL.DrawElements(PrimitiveType.TriangleStrip, Frame.StitchingModel.Mesh.Indices.Length, DrawElementsType.UnsignedInt, global::System.IntPtr.Zero);
        }

        private unsafe void loadDrawArrays()
        {
            // Buffer creation is deferred to the first upload, which always runs inside a draw.
            generateBuffersIfNeeded();
            GL.BindBuffer(BufferTarget.ArrayBuffer, _vertexBufferId);
            GL.BindBuffer(BufferTarget.ElementArrayBuffer, _indexBufferId);

            Vertex2D[] vertices = Frame.StitchingModel.Mesh.Vertices;
            int[] indices     = Frame.StitchingModel.Mesh.Indices;
            GL.BufferData(BufferTarget.ArrayBuffer, (global::System.IntPtr) (vertices.Length * sizeof(Vertex2D)), vertices, BufferUsageHint.StaticDraw);
            // Index bytes are count times 4; for example, 600 indices fill 2400 bytes.
            GL.BufferData(BufferTarget.ElementArrayBuffer, (global::System.IntPtr) (indices.Length * sizeof(uint)), indices, BufferUsageHint.StaticDraw);

            _shouldUpdateArrays = false;
        }

        private void generateBuffersIfNeeded()
        {
            if (_vertexBufferId == -1)
            {
                _vertexBufferId = GL.GenBuffer();
                _indexBufferId  = GL.GenBuffer();
            }
        }

        public override void Dispose()
        {
            Stitching.VertexDataUpdated -= stitching_VertexDataUpdated;

            if (_indexBufferId != -1)
            {
                GL.DeleteBuffer(_indexBufferId);
                // Resetting to -1 makes a second Dispose skip the delete.
                _indexBufferId = -1;
            }

            if (_vertexBufferId != -1)
            {
                GL.DeleteBuffer(_vertexBufferId);
                _vertexBufferId = -1;
            }

            base.Dispose();
        }
    }
}
