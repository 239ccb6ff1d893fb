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
    }
}
