// Stand-in for Axiom.Core.Mesh and SubMesh of the Axiom 3D engine: a mesh with its shared vertex data, its submeshes
// (each with an operation type, material name and index data) and its bounding box. Plain: no rendering here.
using System.Collections.Generic;
using Axiom.Graphics;
using Axiom.Math;

namespace Axiom.Core
{
    public class Mesh
    {
        private readonly List<SubMesh> _subMeshes = new List<SubMesh>();

        public string Name { get; set; }

        public VertexData SharedVertexData { get; set; }

        public AxisAlignedBox BoundingBox { get; set; }

        public int SubMeshCount => _subMeshes.Count;

        public SubMesh CreateSubMesh()
        {
            var subMesh = new SubMesh();
            _subMeshes.Add(subMesh);
            return subMesh;
        }

        public SubMesh GetSubMesh(int index) => _subMeshes[index];
    }

    public class SubMesh
    {
        public OperationType OperationType { get; set; } = OperationType.TriangleList;

        public string MaterialName { get; set; }

        public IndexData IndexData { get; } = new IndexData();
    }
}
