using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
    /// <summary>
    /// Implementation of simple <see cref="ISite"/> for <see cref="PropertyGrid"/> control passing its component.
    /// </summary>
    public sealed class PropertyGridSite : ISite
    {
        /// <summary>
        /// The site gets its own empty container.
        /// </summary>
        private readonly IContainer _container = new Container();
        /// <summary>
        /// This is created on first AddService, so a site with no services keeps no dictionary.
        /// </summary>
        private Dictionary<Type, object> _services;

        /// <summary>
        /// Constructor of <see cref="PropertyGridSite"/>.
        /// </summary>
        /// <param name="name">Site name.</param>
        /// <param name="component">Component of the <see cref="PropertyGrid"/> control.</param>
        public PropertyGridSite(string name, IComponent component)
        {
            Name = name;
            Component = component;
        }
        /// <summary>
        /// Component of the <see cref="PropertyGrid"/> control.
        /// </summary>
        public IComponent Component { get; set; }

        IContainer ISite.Container 
        { 
            get => _container; 
        }

        /// <summary>
        /// Has true if the <see cref="PropertyGrid"/> is on DesignMode.
        /// </summary>
        public bool DesignMode { get; set; }
        
        /// <summary>
        /// Name of the site.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Add an object that can act as a service. 
        /// </summary>
        public void AddService<T>(T service) where T : class
        {
            if(_services == null)
            {
                _services = new Dictionary<Type, object>();
            }
            // Services are keyed by the generic type argument, not the runtime type. Adding again
            // for the same type replaces the old service.
            _services[typeof(T)] = service;
        }

        object IServiceProvider.GetService(Type serviceType)
        {
            if(_services != null)
            {
                // A lookup must use the exact registered type. Base types and interfaces do not
                // match.
                if(_services.TryGetValue(serviceType, out var service))
                {
                    return service;
                }
            }
            // Unknown services give null, which ISite consumers treat as not available.
            return null;
        }
    }
}
