// Stand-in for Axiom.Core.Resource and ResourceManager of the Axiom 3D engine: named resources (materials, textures)
// a manager creates in a resource group and finds by name. Plain: nothing is loaded from disk or to a graphics card.
using System;
using System.Collections.Generic;

namespace Axiom.Core
{
    public abstract class Resource : DisposableObject
    {
        protected Resource(string name, string group)
        {
            Name = name;
            Group = group;
        }

        public string Name { get; }

        public string Group { get; }

        public bool IsLoaded { get; private set; }

        /// <summary>
        /// Set on resources made for one entity alone, which are destroyed with it.
        /// </summary>
        public bool IsUniqueForEntity { get; set; }

        public void Load() => IsLoaded = true;

        /// <summary>
        /// Marks the resource used, loading it if it is not loaded.
        /// </summary>
        public void Touch() => Load();

        public void Unload() => IsLoaded = false;
    }

    public abstract class ResourceManager
    {
        private readonly Dictionary<string, Resource> _resources = new Dictionary<string, Resource>();

        protected abstract Resource NewResource(string name, string group);

        public Resource Create(string name, string group)
        {
            if (_resources.ContainsKey(name))
                throw new ArgumentException("A resource named " + name + " already exists.");
            var resource = NewResource(name, group);
            _resources.Add(name, resource);
            return resource;
        }

        protected void Add(Resource resource) => _resources.Add(resource.Name, resource);

        public bool ResourceExists(string name) => GetByName(name) != null;

        public Resource this[string name] => GetByName(name);

        public Resource GetByName(string name) => name != null && _resources.TryGetValue(name, out var resource) ? resource : null;

        public void Remove(string name) => _resources.Remove(name);

        public void Remove(Resource resource) => Remove(resource.Name);
    }
}
