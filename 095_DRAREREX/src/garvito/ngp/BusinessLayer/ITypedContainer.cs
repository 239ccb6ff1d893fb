using System;
using System.Collections.Generic;
using System.ComponentModel;
using DRAREREX.BusinessLayer.Contracts.Domain;

namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// The components of one kind that a domain, host or camera holds, by name; CollectionChanged
    /// tells of each one added, removed or refreshed (the component is the event's Element).
    /// </summary>
    public interface ITypedContainer<T> : IEnumerable<T>, IDisposable where T : INamedComponent
    {
        event CollectionChangeEventHandler CollectionChanged;

        int Count { get; }

        bool Exists(string name);

        /// <summary>The component of that name; null when there is none.</summary>
        T Lookup(string name);
    }

    /// <summary>
    /// A container that also creates and deletes its components on the server.
    /// </summary>
    public interface ITypedServiceProvider<T> : ITypedContainer<T> where T : INamedComponent
    {
        IConfigurableFactoryMethod CreateFactoryMethod();

        void Create(string name, params object[] createParams);

        void Delete(string name);

        void Delete(T t);

        /// <summary>
        /// Finds components of this kind on the network (an older business-layer root's IP-device discovery; 111's
        /// UnattachedIpDevicesGroupController).
        /// </summary>
        IDiscoveryProvider<T> DiscoveryProvider { get; }
    }
}
