// Stand-in for Axiom.Core.SceneManager of the Axiom 3D engine: the owner of a scene graph, known by its name and type
// name, with a root node and its named animations. Plain: no rendering here.
using System;
using System.Collections.Generic;
using Axiom.Animating;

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

        private readonly Dictionary<string, Animation> _animations = new Dictionary<string, Animation>();
        private readonly Dictionary<string, AnimationState> _animationStates = new Dictionary<string, AnimationState>();

        public Animation CreateAnimation(string name, float length)
        {
            var animation = new Animation(name, length);
            _animations.Add(name, animation);
            return animation;
        }

        public AnimationState CreateAnimationState(string name)
        {
            var state = new AnimationState(_animations[name]);
            _animationStates.Add(name, state);
            return state;
        }

        public void DestroyAnimation(string name)
        {
            _animationStates.Remove(name);
            _animations.Remove(name);
        }

        public Camera CreateCamera(string name)
        {
            var camera = new Camera { Name = name };
            RootSceneNode.CreateChildSceneNode().AttachObject(camera);
            return camera;
        }

        public Entity CreateEntity(string name, Mesh mesh) => new Entity { Name = name, Mesh = mesh };

        public virtual void Dispose()
        {
        }
    }
}
