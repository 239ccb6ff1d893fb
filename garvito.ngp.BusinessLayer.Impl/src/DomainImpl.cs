using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using garvito.ngp.Application;
using garvito.ru.InfraServer;
using omg.org.CosNaming;
using IContainer = garvito.ngp.Application.IContainer;

namespace garvito.ngp.BusinessLayer.Impl
{
    /// <summary>The domain of the host agent the root connects to: its hosts and their cameras.</summary>
    internal class DomainImpl : IDomain, IDisposable
    {
        private readonly garvito.ru.InfraServer.Domain _domain;
        private readonly Container<IHost> _hosts;
        private readonly Container<ICamera> _cameras;
        private readonly ObservableCollection<IHostStatus> _hostStatuses = new ObservableCollection<IHostStatus>();

        public DomainImpl(IContainer container)
        {
            HostAgent agent = (HostAgent)container.FindExternalObject("HostAgent/HostAgent");
            _domain = agent.GetDomain();
            Name = _domain.GetName();
            CurrentUser = Environment.UserName;
            _hosts = new Container<IHost>(_domain.EnumerateHostStatuses(false, true)
                .Where(s => s.DomainName == Name)
                .Select(s => (IHost)new HostImpl(container, this, s.HostName)));
            _cameras = new Container<ICamera>(_hosts.SelectMany(h => h.Cameras));
        }

        public string Name { get; private set; }

        public string CurrentUser { get; set; }

        public ITypedServiceProvider<IHost> Hosts
        {
            get { return _hosts; }
        }

        public ITypedContainer<ICamera> Cameras
        {
            get { return _cameras; }
        }

        /// <summary>
        /// Every host the server knows of; one that belongs to no domain is free. Read from the server at each call:
        /// the statuses gone since the last read are removed and the new ones added.
        /// </summary>
        public ObservableCollection<IHostStatus> HostStatuses
        {
            get
            {
                var current = _domain.EnumerateHostStatuses(false, true).Select(s => (IHostStatus)new HostStatusImpl(s.HostName, string.IsNullOrEmpty(s.DomainName))).ToList();
                foreach (var gone in _hostStatuses.Where(o => !current.Any(c => c.Host == o.Host && c.IsFree == o.IsFree)).ToList())
                    _hostStatuses.Remove(gone);
                foreach (var added in current.Where(c => !_hostStatuses.Any(o => o.Host == c.Host && o.IsFree == c.IsFree)).ToList())
                    _hostStatuses.Add(added);
                return _hostStatuses;
            }
        }

        public void AddHostToDomain(string host, string ipAddress, int port)
        {
            throw new NotSupportedException();
        }

        public void RemoveHostFromDomain(string host)
        {
            throw new NotSupportedException();
        }

        public void GetSharedConfig(out ISharedConfig config)
        {
            throw new NotSupportedException();
        }

        /// <summary>The CORBA root serves no archives (its hosts' Archives are not served either).</summary>
        public ITypedContainer<IArchive> Archives
        {
            get { throw new NotSupportedException(); }
        }

        public void Dispose()
        {
            _hosts.Dispose();
        }
    }

    internal class HostStatusImpl : IHostStatus
    {
        public HostStatusImpl(string host, bool isFree)
        {
            Host = host;
            IsFree = isFree;
        }

        public string Host { get; private set; }

        public bool IsFree { get; private set; }
    }

    /// <summary>
    /// Components of one kind by name, as they were when read and as their owner adds or removes them (CollectionChanged
    /// tells of each); they are neither created nor deleted here.
    /// </summary>
    internal class Container<T> : ITypedServiceProvider<T> where T : class, DRAREREX.BusinessLayer.Contracts.Domain.INamedComponent
    {
        private readonly List<T> _items;

        public Container(IEnumerable<T> items)
        {
            _items = items.ToList();
        }

        public event CollectionChangeEventHandler CollectionChanged;

        internal void Add(T item)
        {
            _items.Add(item);
            raise(CollectionChangeAction.Add, item);
        }

        internal void Remove(T item)
        {
            if (_items.Remove(item))
                raise(CollectionChangeAction.Remove, item);
        }

        private void raise(CollectionChangeAction action, T item)
        {
            CollectionChangeEventHandler handler = CollectionChanged;
            if (handler != null)
                handler(this, new CollectionChangeEventArgs(action, item));
        }

        public int Count
        {
            get { return _items.Count; }
        }

        public bool Exists(string name)
        {
            return Lookup(name) != null;
        }

        public T Lookup(string name)
        {
            return _items.FirstOrDefault(i => i.Name == name);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IConfigurableFactoryMethod CreateFactoryMethod()
        {
            return null;
        }

        public void Create(string name, params object[] createParams)
        {
            throw new NotSupportedException();
        }

        public void Delete(string name)
        {
            throw new NotSupportedException();
        }

        public void Delete(T t)
        {
            throw new NotSupportedException();
        }

        /// <summary>The host agent finds no components on the network for this root.</summary>
        public IDiscoveryProvider<T> DiscoveryProvider
        {
            get { throw new NotSupportedException(); }
        }

        public void Dispose()
        {
            foreach (IDisposable item in _items.OfType<IDisposable>())
            {
                item.Dispose();
            }
        }
    }

    internal static class Naming
    {
        /// <summary>The names bound in the context at path, of the given binding type; none when there is no such context.</summary>
        public static IEnumerable<string> List(IContainer container, string path, BindingType type)
        {
            return Names(List(container, path), type);
        }

        /// <summary>The bindings of the context at path; none when there is no such context.</summary>
        public static Binding[] List(IContainer container, string path)
        {
            NamingContext context;
            try
            {
                context = (NamingContext)container.FindExternalObject(path);
            }
            catch (omg.org.CosNaming.NamingContext_package.NotFound)
            {
                return new Binding[0];
            }
            Binding[] bindings;
            BindingIterator rest;
            context.list(int.MaxValue, out bindings, out rest);
            return bindings;
        }

        /// <summary>The names among the bindings of the given binding type.</summary>
        public static IEnumerable<string> Names(Binding[] bindings, BindingType type)
        {
            return bindings.Where(b => b.binding_type == type).Select(b => b.binding_name[0].id).ToList();
        }
    }
}
