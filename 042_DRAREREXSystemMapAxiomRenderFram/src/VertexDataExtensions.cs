/*
 * Builds and fills Axiom mesh geometry. SetupVertexData declares an interleaved layout in source
 * 0, SetVertices fills it through VertexBufferHelper, and SetSubmesh writes 16-bit indices into a
 * submesh, creating submeshes up to the index. SetupVertexData must run before SetVertices, which
 * reads SharedVertexData. Buffer writes go through WriteData, which locks with Discard, runs the
 * writer, logs errors instead of rethrowing, and unlocks in a finally block.
 */
using Axiom.Graphics;
using Axiom.Math;
using Axiom.Core;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility.Portability;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    internal static class VertexDataExtensions
    {
        private readonly static ILogger ContextLog = Log.WithContext(typeof(VertexDataExtensions));
        private static void addDeclarationElement(VertexData data, VertexElementType type, VertexElementSemantic semantic)
        {
            var lastElement = data.vertexDeclaration.Elements.LastOrDefault();
            // Elements are packed back to back: position takes 12 bytes, so a following normal
            // starts at 12 and a texture coordinate after it at 24.
            var offset = lastElement != null ? lastElement.Offset + lastElement.Size : 0;
            data.vertexDeclaration.AddElement(0, offset, type, semantic);
        }

        public static void SetupVertexData(this Mesh mesh,
                                           bool positions,
                                           bool normals,
                                           bool textureCoords,
                                           bool color = false)
        {
            // The layout is built once; later calls with other flags leave existing data
            // unchanged.
            if (mesh.SharedVertexData == null)
            {
                var data = new VertexData();
                if (positions)
                    addDeclarationElement(data, VertexElementType.Float3, VertexElementSemantic.Position);
                if (normals)
                    addDeclarationElement(data, VertexElementType.Float3, VertexElementSemantic.Normal);
                if (textureCoords)
                    addDeclarationElement(data, VertexElementType.Float2, VertexElementSemantic.TexCoords);
                if (color)
                    addDeclarationElement(data, VertexElementType.Color, VertexElementSemantic.Diffuse);
                mesh.SharedVertexData = data;
            }
        }

        public static void SetVertices(this Mesh mesh, IEnumerable<Vertex3> vertices)
        {
            // The upload happens when the helper is disposed at the end of the using block.
            using (var helper = mesh.SharedVertexData.WriteVertices())
                helper.Add(vertices);
        }

        public static void SetVertices(this Mesh mesh, IEnumerable<Vector3> vertices)
        {
            using (var helper = mesh.SharedVertexData.WriteVertices())
                helper.Add(vertices);
        }

        public static VertexBufferHelper WriteVertices(this VertexData vertexData)
        {
            return new VertexBufferHelper(vertexData);
        }

        public unsafe static void WriteVertices(this VertexData vertexData, List<float> vertices)
        {
            // Buffer 0 must be bound and large enough for the list; VertexBufferHelper.Dispose
            // ensures this before calling.
            vertexData.vertexBufferBinding
                      .GetBuffer(0)
                      .WriteData(data =>
                      {
                          var vertexList = data.ToFloatPointer();
                          foreach (var value in vertices)
                              *vertexList++ = value;
                      });
        }

        public unsafe static void SetSubmesh(this Mesh mesh,
                                             int index,
                                             IEnumerable<int> indices,
                                             OperationType primitiveType = OperationType.TriangleList,
                                             string materialName = null,
                                             Entity entity = null)
        {
            var hasChanges = false;
            // Creates empty submeshes until the index exists; with one submesh and index 2, two
            // are created.
            for (; mesh.SubMeshCount <= index; )
            {
                mesh.CreateSubMesh();
                hasChanges = true;
            }
            var sub = mesh.GetSubMesh(index);
            sub.OperationType = primitiveType;
            if (!string.IsNullOrEmpty(materialName))
            {
                // Only a different material counts as a change; a null or empty name keeps the
                // current one.
                hasChanges |= sub.MaterialName != materialName;
                sub.MaterialName = materialName;
            }
            var data = sub.IndexData;
            // The indices are enumerated twice, once to count and once to write, so the sequence
            // must give the same items both times.
            data.indexCount = indices.Count();
            // A new index buffer is created only when none exists or the current one is too small.
            if (data.indexBuffer == null || data.indexBuffer.IndexCount < data.indexCount)
                data.indexBuffer = HardwareBufferManager.Instance
                                                        .CreateIndexBuffer(IndexType.Size16,
                                                                           data.indexCount,
                                                                           BufferUsage.DynamicWriteOnlyDiscardable);
            data.indexBuffer
                .WriteData(buffer =>
                           {
                               var indexList = buffer.ToShortPointer();
                               // The buffer uses 16-bit indices, so each value is stored as a
                               // short.
                               foreach (var value in indices)
                                   *indexList++ = (short)value;
                           });
            // The mesh is reassigned to the entity only when submeshes were added or a material
            // changed; plain geometry updates skip this.
            if (hasChanges && entity != null)
                entity.Mesh = mesh;
        }

        public static void WriteData(this HardwareBuffer buffer, Action<Axiom.CrossPlatform.BufferBase> write)
        {
            try
            {
                // A Discard lock does not keep earlier contents, so the writer must supply all the
                // data it needs.
                var bufferData = buffer.Lock(BufferLocking.Discard);
                write(bufferData);
                bufferData.UnPin();
            }
            catch(AccessViolationException aee)
            {
                ContextLog.Error(aee, "Can not write data to buffer");
            }
            catch (Exception e)
            {
                ContextLog.Error(e, "WriteData");
            }
            finally
            {
                // The buffer is unlocked here even when the writer threw.
                if (buffer?.IsLocked == true)
                    buffer.Unlock();
            }
        }

        public static void WriteData(this HardwareBuffer buffer, Bitmap bmp)
        {
            // The bitmap is read as 32-bit ARGB and Stride times Height bytes are copied, so a 256
            // by 256 bitmap copies 1024 × 256 = 262144 bytes.
            var bitmapData = bmp.LockBits(new global::System.Drawing.Rectangle(global::System.Drawing.Point.Empty, bmp.Size), global::System.Drawing.Imaging.ImageLockMode.ReadOnly, global::System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            buffer.WriteData(buf => PortabilityUtils.Common.Copy(bitmapData.Scan0,
                                                          buf.Pin(),
                                                          bitmapData.Stride * bmp.Height));
            // The bits stay locked until the copy has finished.
            bmp.UnlockBits(bitmapData);
        }
    }
}
