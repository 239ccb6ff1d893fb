using System;
using System.Collections.Generic;
using garvito.ngp.BusinessLayer;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl;
using garvito.ngp.BusinessLayer.Global;

namespace DRAREREX.BusinessLayer.Model.FakeObjects
{
    /// <summary>
    /// Class for usage NULL object pattern for undefined domain exception cases
    /// </summary>
    public class NullableDomain : IDomain
    {
        #region Implemenatation of IDomain

        /// <summary>
        /// Gets the name of the (domain).
        /// </summary>
        /// <value>The name.</value>
        /// <returns>The name of the object. Should not be <see langword="null"/>.</returns>
        public string Name { get { return string.Empty; } }
        
        /// <summary>
        /// Gets the peer id.
        /// </summary>
        /// <value>The peer id.</value>
        /// <returns>A <see cref="T:System.String"/> that represents the peer id.</returns>
        public string PeerId { get { return string.Empty; } }

        /// <summary>
        /// Gets the restrictions.
        /// </summary>
        /// <returns>The license restrictions.</returns>
        public string GetRestrictions()
        {
            return string.Empty;
        }

        /// <summary>
        /// Distributes the license key between domain node contents.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="adjustDomainName">if set to <see langword="true"/> domain name would be adjusted.</param>
        /// <param name="force">if set to <see langword="true"/> overrides the existing key, if any.</param>
        /// <returns><see langword="true"/> if the key has been distributed successfully; otherwise, <see langword="false"/>.</returns>
        public bool DistributeLicenseKey(string data, bool adjustDomainName, bool force)
        {
            // Always false, so callers see distribution as failed rather than done.
            return false;
        }

        /// <summary>
        /// Returns a shared configuration copy
        /// </summary>
        /// <param name="config">The shared config.</param>
        /// <remarks>
        /// Shared config changed events are distributed among all hosts in the domain (to those which are up and running).
        /// If any change (with respect to <see cref="SetSharedConfig"/>) to shared configuration should be done,
        /// the whole <see cref="ISharedConfig"/> object must be returned with <see cref="SetSharedConfig"/> method.
        /// This mechanism assumes no fine-grained configuration control, but provides better performance.
        /// </remarks>
        public void GetSharedConfig(out ISharedConfig config)
        {
            // Unlike the other members this yields null, so callers must check the config before
            // using it.
            config = null;
        }

        /// <summary>
        /// Changes the shared configuration and distributes it among all hosts.
        /// </summary>
        /// <param name="config">The shared config.</param>
        public void SetSharedConfig(ISharedConfig config)
        {
        }

        /// <summary>
        /// Rename of the domain
        /// </summary>
        /// <param name="domainName">New domainname</param>
        public void RenameDomain(string domainName)
        {
        }

        /// <summary>
        /// Gets a collection of cameras belonging to the system.
        /// </summary>
        /// <value>The cameras.</value>
        public IEnumerable<ICamera> Cameras { get { return new List<ICamera>(); } }

        /// <summary>
        /// Gets a list of known gcs hosts.
        /// </summary>
        /// <value>The hosts.</value>
        public ITypedServiceProvider<IHost> Hosts { get { return new FakeTypedServiceProvider<IHost>(); } }

        /// <summary>
        /// Gets the archives, <see cref="IArchive"/>.
        /// </summary>
        /// <value>The archives.</value>
        public IEnumerable<IArchive> Archives { get { return new List<IArchive>(); } }

        /// <summary>
        /// Gets all application sets.
        /// </summary>
        /// <value>The available application sets.</value>
        public ITypedServiceProvider<IApplications> AvailableApplicationSets { get { return new FakeTypedServiceProvider<IApplications>(); } }

        /// <summary>
        /// Gets or sets the current user.
        /// </summary>
        /// <value>The current user.</value>
        public string CurrentUser { get; set; }
        
        /// <summary>
        /// Gets or sets the friendly name (this name will be displayed on the streaming server's landing page).
        /// </summary>
        /// <value>The friendly name.</value>
        public string FriendlyName { get; set; }

        /// <summary>
        /// Gets the timezones manager which might be used to enumerate all timezones available within the domain.
        /// </summary>
        public IManager<Timezone> TimezonesManager { get; private set; }

        /// <summary>
        /// Gets the ip interconnections configuration service
        /// </summary>
        public IInfraService InfraService { get; private set; }

        /// <summary>
        /// Always false, so no tickets are reported as distributed.
        /// </summary>
        public bool DistributeTickets(IEnumerable<STicket> tickets)
        {
            return false;
        }

        /// <summary>
        /// Triggered when the shared config changed.
        /// </summary>
        public event SharedConfigChangedDelegate SharedConfigChanged;

        /// <summary>
        /// Retrieves the list of host statuses.
        /// </summary>
        /// <param name="onlyOwned">if set to <see langword="true"/> the list would contain running hosts only; otherwise the list would contain all hosts.</param>
        /// <returns>
        /// A collection of host statuses.
        /// </returns>
        public IEnumerable<SHostStatus> EnumerateHostStatuses(bool onlyOwned)
        {
            return new SHostStatus[] {};
        }

        /// <summary>
        /// Gets the tickets.
        /// </summary>
        /// <value>The tickets.</value>
        public IEnumerable<STicket> Tickets { get { return new STicket[]{}; } }

        /// <summary>
        /// Groups manager
        /// </summary>
        public IGroupsManager GroupsManager
        {
            get
            {
                // Returns null rather than an empty object, so code that builds a
                // CacheUpdateCommand from this domain gets a null manager.
                return null;
            }
        }

        #endregion
    }
}
