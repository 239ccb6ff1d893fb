// Stand-in for Axiom.Core.SceneManager of the Axiom 3D engine: the owner of a scene graph, known by its name and type
// name. Plain: no rendering here.
using System;

namespace Axiom.Core
{
    public abstract class SceneManager : IDisposable
    {
        protected SceneManager(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public abstract string TypeName { get; }

        public SceneNode RootSceneNode { get; } = new SceneNode();

        public virtual void Dispose()
        {
        }
    }
}
