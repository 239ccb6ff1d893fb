// Stand-in for Axiom.Core.Root of the Axiom 3D engine: the engine's root, which holds the render system, the scene
// manager factories (scene managers are made by type name) and the render windows. Plain: one render system that
// draws nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using Axiom.Collections;
using Axiom.Graphics;

namespace Axiom.Core
{
    public class Root : DisposableObject
    {
        private readonly List<SceneManagerFactory> _factories = new List<SceneManagerFactory>();
        private readonly Dictionary<SceneManager, SceneManagerFactory> _sceneManagers = new Dictionary<SceneManager, SceneManagerFactory>();
        private readonly List<RenderWindow> _renderTargets = new List<RenderWindow>();

        public Root()
        {
            Instance = this;
            RenderSystems.Add(new RenderSystem());
        }

        public static Root Instance { get; private set; }

        public List<RenderSystem> RenderSystems { get; } = new List<RenderSystem>();

        public RenderSystem RenderSystem { get; set; }

        public RenderWindow Initialize(bool autoCreateWindow, string windowTitle)
        {
            return autoCreateWindow ? CreateRenderWindow(windowTitle, 800, 600, false, new NamedParameterList()) : null;
        }

        public void AddSceneManagerFactory(SceneManagerFactory factory) => _factories.Add(factory);

        public void RemoveSceneManagerFactory(SceneManagerFactory factory) => _factories.Remove(factory);

        public SceneManager CreateSceneManager(string typeName)
        {
            var factory = _factories.FirstOrDefault(f => f.MetaData.typeName == typeName);
            if (factory == null)
                throw new ArgumentException("No scene manager factory for type " + typeName);
            var sceneManager = factory.CreateInstance(typeName + _sceneManagers.Count);
            _sceneManagers.Add(sceneManager, factory);
            return sceneManager;
        }

        public void DestroySceneManager(SceneManager sceneManager)
        {
            if (_sceneManagers.TryGetValue(sceneManager, out var factory))
            {
                _sceneManagers.Remove(sceneManager);
                factory.DestroyInstance(sceneManager);
            }
        }

        public RenderWindow CreateRenderWindow(string name, int width, int height, bool isFullScreen, NamedParameterList miscParams)
        {
            var window = new RenderWindow(name, width, height);
            _renderTargets.Add(window);
            return window;
        }

        public void DetachRenderTarget(RenderWindow target) => _renderTargets.Remove(target);

        protected override void dispose(bool disposeManagedResources)
        {
            if (Instance == this)
                Instance = null;
            base.dispose(disposeManagedResources);
        }
    }
}
