// Stand-in for Axiom.Core.Node of the Axiom 3D engine: a node of the scene graph with its position and orientation,
// relative to its parent, and the derived (world) ones. Plain: no rendering here.
using System.Collections.Generic;
using Axiom.Math;

namespace Axiom.Core
{
    public class Node
    {
        private readonly List<Node> _children = new List<Node>();

        public Node Parent { get; private set; }

        public Vector3 Position { get; set; } = Vector3.Zero;

        public Quaternion Orientation { get; set; } = Quaternion.Identity;

        public Vector3 Scale { get; set; } = Vector3.UnitScale;

        public Quaternion DerivedOrientation => Parent == null ? Orientation : Parent.DerivedOrientation * Orientation;

        public Vector3 DerivedScale => Parent == null ? Scale : Parent.DerivedScale * Scale;

        public Vector3 DerivedPosition => Parent == null ? Position : Parent.DerivedOrientation * (Parent.DerivedScale * Position) + Parent.DerivedPosition;

        public void AddChild(Node child)
        {
            child.Parent?.RemoveChild(child);
            child.Parent = this;
            _children.Add(child);
        }

        public void RemoveChild(Node child)
        {
            if (_children.Remove(child))
                child.Parent = null;
        }

        /// <summary>
        /// Raised with the derived transform when the node is updated.
        /// </summary>
        public event NodeUpdateHandler UpdatedFromParent;

        /// <summary>
        /// The derived transform is computed on each read here, so an update only tells the listeners (and the
        /// children's, when asked).
        /// </summary>
        public virtual void Update(bool updateChildren, bool hasParentChanged)
        {
            UpdatedFromParent?.Invoke(DerivedPosition, DerivedOrientation, DerivedScale);
            if (updateChildren)
                foreach (var child in _children.ToArray())
                    child.Update(true, true);
        }
    }

    public delegate void NodeUpdateHandler(Vector3 derivedPosition, Quaternion derivedOrientation, Vector3 derivedScale);
}
