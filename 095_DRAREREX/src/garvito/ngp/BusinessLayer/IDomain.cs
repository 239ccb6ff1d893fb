namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// The domain this client is logged in to: its hosts and cameras.
    /// </summary>
    public interface IDomain
    {
        ITypedServiceProvider<IHost> Hosts { get; }

        ITypedContainer<ICamera> Cameras { get; }

        /// <summary>
        /// Takes the host (name, address and port of its service) into the domain.
        /// </summary>
        void AddHostToDomain(string host, string ipAddress, int port);

        /// <summary>
        /// Lets the host (by name) go from the domain.
        /// </summary>
        void RemoveHostFromDomain(string host);

        string Name { get; }

        /// <summary>The user on whose behalf alerts are reviewed.</summary>
        string CurrentUser { get; set; }

        /// <summary>The hosts the domain's server sees: its own and those free to join it; tells of each change.</summary>
        System.Collections.ObjectModel.ObservableCollection<IHostStatus> HostStatuses { get; }

        /// <summary>A copy of the configuration the domain's hosts share.</summary>
        void GetSharedConfig(out ISharedConfig config);

        /// <summary>The archives of the domain's hosts.</summary>
        ITypedContainer<IArchive> Archives { get; }
    }
}
