/*
 * Keeps a pair of OpenGL buffers for a dewarped panomorph mesh and draws the mesh through them.
 * GenerateBuffersIfNeeded must run first, with a context current, because it creates both buffers
 * and records that context. LoadDrawArrays then uploads the controller's vertex and index arrays.
 * On each frame, RenderModel sets the viewport, the subclass projection and a fixed camera, and a
 * subclass then calls DrawVideo.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Panomorph;
using OpenTK;
using OpenTK.Graphics;
using OpenTK.Graphics.OpenGL;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers.VideoFrame.VideoDrawer
{
    public abstract class BasePanomorphModeVideoRenderer : IPanomorphModeVideoRenderer
    {
        protected int VertexBufferId = -1;
        protected int IndexBufferId = -1;
        protected readonly IDewarpController Wrapper;
        /// <summary>
        /// Context the buffers were created in. It stays null until buffers exist, which makes
        /// Dispose and DrawVideo do nothing.
        /// </summary>
        private IGraphicsContext _context;

        protected BasePanomorphModeVideoRenderer(IDewarpController wrapper)
        {
            Wrapper = wrapper;
        }

        #region IPanomorphModeVideoRenderer Members

        public void GenerateBuffersIfNeeded()
        {
            // Only the vertex id is tested, because both ids are created together, so later calls
            // keep the existing pair.
            if (VertexBufferId == -1)
            {
                _context = GraphicsContext.CurrentContext;
                VertexBufferId = GL.GenBuffer();
                IndexBufferId = GL.GenBuffer();
            }
        }

        public unsafe void LoadDrawArrays()
        {
            GL.BindBuffer(BufferTarget.ArrayBuffer, VertexBufferId);
            GL.BindBuffer(BufferTarget.ElementArrayBuffer, IndexBufferId);

            Vertex3D[] vertices = Wrapper.VertexArray;
            int[] indices = Wrapper.IndexArray;

            // Byte sizes are element count times element size; for example, 1000 indices of 4
            // bytes each take 4000 bytes.
            GL.BufferData(BufferTarget.ArrayBuffer, (IntPtr) (vertices.Length*sizeof (Vertex3D)), vertices, BufferUsageHint.StaticDraw);
            GL.BufferData(BufferTarget.ElementArrayBuffer, (IntPtr) (Wrapper.IndexArray.Length*sizeof (uint)), indices, BufferUsageHint.StaticDraw);
        }

        #region IDisposable Members

        public void Dispose()
        {
            if (checkContext())
            {
                // An id that GL no longer recognises is traced and skipped rather than deleted,
                // and the ids are not reset afterwards.
                if (IndexBufferId != -1 && checkIsBuffer(IndexBufferId))
                {
                    GL.DeleteBuffer(IndexBufferId);
                }

                if (VertexBufferId != -1 && checkIsBuffer(VertexBufferId))
                {
                    GL.DeleteBuffer(VertexBufferId);
                }
            }
        }

        #endregion

        private bool checkIsBuffer(int bufferId)
        {
            if (!GL.IsBuffer(bufferId))
            {
                Trace.TraceError("BasePanomorphModeVideoRenderer::checkIsBuffer : invalid openGL bufferId!");
                return false;
            }

            return true;
        }

        private bool checkContext()
        {
            // With no recorded context the buffers were never generated, so this returns false
            // without tracing.
            if (_context == null)
                return false;
            if (!_context.IsCurrent)
            {
                Trace.TraceError("BasePanomorphModeVideoRenderer::checkContext : invalid openGL context!");
                return false;
            }

            return true;
        }

        #endregion

        public virtual void RenderModel(Rectangle videoRectangle)
        {
            GL.Viewport(videoRectangle.Left, videoRectangle.Top, videoRectangle.Width, videoRectangle.Height);

            SetZoom();
        }

        protected unsafe void DrawVideo(int elementsLength)
        {
            if (checkContext())
            {
                GL.BindBuffer(BufferTarget.ArrayBuffer, VertexBufferId);
                GL.BindBuffer(BufferTarget.ElementArrayBuffer, IndexBufferId);
                // The vertex layout is interleaved: three position floats at byte 0, two
                // texture-coordinate floats at byte 12, with the whole Vertex3D as the stride.
                GL.VertexPointer(3, VertexPointerType.Float, sizeof (Vertex3D), new IntPtr(0));
                GL.TexCoordPointer(2, TexCoordPointerType.Float, sizeof (Vertex3D), new IntPtr(12));
                // Indices are read as 32-bit unsigned ints from the start of the bound element
                // buffer, and the controller supplies the primitive type.
                GL.DrawElements(Wrapper.DrawMode, elementsLength, DrawElementsType.UnsignedInt, IntPtr.Zero);
            }
        }

        protected void SetZoom()
        {
            SetProjection();
            // The camera sits at the origin looking down negative Z with Y up, so only the
            // projection and the model transform decide what is seen.
            SetCamera(0f, 0f, 0f, 0f, 0f, -1f);
        }

        protected void SetCamera(float posX, float posY, float posZ, float targetX, float targetY, float targetZ)
        {
            GL.MatrixMode(MatrixMode.Modelview);
            Matrix4d mat = Matrix4d.LookAt(
                posX, posY, posZ,
                targetX, targetY, targetZ,
                0, 1, 0);
            GL.LoadMatrix(ref mat);
        }

        /// <summary>
        /// Called before the camera is set, so the modelview matrix is loaded last and stays
        /// current for the subclass transform.
        /// </summary>
        protected abstract void SetProjection();
    }
}
