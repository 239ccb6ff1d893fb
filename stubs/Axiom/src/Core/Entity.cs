// Stand-in for Axiom.Core.Entity of the Axiom 3D engine: a mesh instance placed in a scene, in a render queue group.
// Plain: no rendering here.
namespace Axiom.Core
{
    public class Entity
    {
        public string Name { get; set; }

        public bool CastShadows { get; set; }

        public RenderQueueGroupID RenderQueueGroup { get; set; }

        public Mesh Mesh { get; set; }

        /// <summary>
        /// The scene node the entity is attached to (SceneNode.AttachObject).
        /// </summary>
        public SceneNode ParentSceneNode { get; internal set; }

        public Node ParentNode => ParentSceneNode;

        /// <summary>
        /// The material of all the entity's submeshes.
        /// </summary>
        public string MaterialName
        {
            get => Mesh != null && Mesh.SubMeshCount > 0 ? Mesh.GetSubMesh(0).MaterialName : null;
            set
            {
                for (int i = 0; Mesh != null && i < Mesh.SubMeshCount; i++)
                    Mesh.GetSubMesh(i).MaterialName = value;
            }
        }

        /// <summary>
        /// The material names of the entity's parts (its mesh's submeshes).
        /// </summary>
        public System.Collections.ICollection SubEntityMaterialNames
        {
            get
            {
                var names = new System.Collections.ArrayList();
                for (int i = 0; Mesh != null && i < Mesh.SubMeshCount; i++)
                    names.Add(Mesh.GetSubMesh(i).MaterialName);
                return names;
            }
        }
    }
}
