// Stand-in for Axiom.Core.SceneNode of the Axiom 3D engine: a node of the scene graph. Plain: no rendering here.
namespace Axiom.Core
{
    public class SceneNode : Node
    {
        public SceneNode()
        {
        }

        public SceneNode(SceneManager creator)
        {
            Creator = creator;
        }

        public SceneManager Creator { get; }

        public SceneNode CreateChildSceneNode()
        {
            var child = new SceneNode(Creator);
            AddChild(child);
            return child;
        }

        /// <summary>
        /// The frustum (or camera) takes the node's derived transform.
        /// </summary>
        public void AttachObject(Frustum frustum) => frustum.ParentNode = this;

        public void AttachObject(Entity entity) => entity.ParentSceneNode = this;
    }
}
