/*
 * Builds a 3D mesh for a region marker: its outline vertices are placed twice, on the floor and 50
 * units higher, and the floor and each wall are added as a filled submesh and an outlined submesh.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Axiom.Core;
using Axiom.Graphics;
using Axiom.Math;
using DRAREREX.BusinessLayer.Model.Map;
using DRAREREX.System.Map.Contracts.Entities;

namespace DRAREREX.System.Map.AxiomRenderFramework.Entities
{
    internal class RegionEntity : MarkerEntity
    {
        public RegionEntity(MapScene scene, RegionMarker marker)
            : base(scene, marker)
        {
            CreateEntity(RenderQueueGroupID.One);
        }

        /// <summary>
        /// Возвращает привязанные объект маркера
        /// </summary>
        public RegionMarker TypedMarker => Marker as RegionMarker;

        protected override void CreateBuffers(Mesh mesh)
        {
            mesh.SetupVertexData(true, false, false, false);

            // set vertices from ring
            mesh.SetVertices(TypedMarker.Vertices
                .Select(v => new Vector3(v.X * 300f, 0f, -v.Y * 300f))
                .Concat(TypedMarker.Vertices
                    .Select(v => new Vector3(v.X * 300f, 50f, -v.Y * 300f))));

            var vertexCount = TypedMarker.Vertices.Count;
            var brush = Axiom.Graphics.MaterialManager.Instance.CreateMaterial(new ColorEx(0.25f, 0f, 0f, 1f));
            var pen = Axiom.Graphics.MaterialManager.Instance.CreateMaterial(new ColorEx(0.5f, 0.5f, 1f));


            var indices = TypedMarker.Floor.Indices;
            var submeshIndex = -1;
            // The floor is filled as a triangle fan, then outlined by a line strip that is closed
            // by repeating the first index.
            mesh.SetSubmesh(++submeshIndex, indices, OperationType.TriangleFan, brush);
            mesh.SetSubmesh(++submeshIndex, indices.Concat(Enumerable.Repeat(indices[0], 1)), OperationType.LineStrip, pen);
            TypedMarker.Walls.ForEach(wall =>
            {
                // The wall strip alternates bottom and top vertices: indices 3, 4 with 10 vertices
                // give 3, 13, 4, 14.
                mesh.SetSubmesh(++submeshIndex, wall.Indices
                    .SelectMany(index => new[] { index, index + vertexCount }),
                    OperationType.TriangleStrip, brush);
                mesh.SetSubmesh(++submeshIndex, wall.Indices
                    .SelectMany((index, position) =>
                    {
                        var result = new List<int> { index, index + vertexCount };
                        if (position > 0)
                        {
                            result.Add(index - 1 + vertexCount);
                            result.Add(index + vertexCount);
                        }

                        return result;
                    }),
                    OperationType.LineList, pen);
            });
        }
    }
}
