/*
 * Presents one node's status, as sent by the server, in the older IHost form. The display name and
 * the name are read from the HostStatus held at the time of the call, and each assignment of
 * HostStatus signals Updated. The time zone is fetched once over gRPC and then cached, and the
 * remote file system is created on first use and released in Dispose. License checks ask the
 * root's license service synchronously and compare leased plus requested counts against the node's
 * totals. The older component collections stay empty, and renaming, linking and the folder form
 * throw NotSupportedException.
 */
using System;
using System.Linq;
using Norvivio.Bl.Domain;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.Framework.Utility;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.NblServices.LegacyComponentsImpl
{
    public partial class HostImpl : IHost
    {
        public event EventHandler DisplayNameChanged;

        #region Fields

        /// <summary>
        /// Stays null until the first successful TimeZone read, then holds that offset for the rest
        /// of the object's life.
        /// </summary>
        TimeSpan? _timeZone;
        /// <summary>
        /// Created by the first read of RemoteFileSystem and released by Dispose.
        /// </summary>
        Contracts.Services.INodeRemoteFileSystem _remoteFileSystem;

        /// <summary>
        /// Supplies the domain name, the gRPC channel, call deadlines and the license service used
        /// below.
        /// </summary>
        readonly IRootContainer _root;

        #endregion

        #region Init

        /// <summary>
        /// The assignment goes through the HostStatus setter, so it already emits one Updated
        /// signal during construction. DomainName is copied here and fixed from then on.
        /// </summary>
        public HostImpl(Norvivio.Bl.Events.HostStatus hostInfo, IRootContainer root)
        {
            HostStatus = hostInfo;
            DomainName = root.DomainName;
            _root = root;
        }

        #endregion

        #region IHost Members

        public Norvivio.Bl.Events.HostStatus HostStatus
        {
            get => _hostStatus;
            set
            {
                // The value is stored before the signal is raised, so a subscriber that reads
                // HostStatus in its handler sees the new value.
                _hostStatus = value;
                _updated.OnNext(global::System.Reactive.Unit.Default);
            }
        }

        Norvivio.Bl.Events.HostStatus _hostStatus;
        /// <summary>
        /// A Unit signal carries no data: subscribers re-read HostStatus or the derived names when
        /// notified.
        /// </summary>
        readonly global::System.Reactive.Subjects.Subject<global::System.Reactive.Unit> _updated = new global::System.Reactive.Subjects.Subject<global::System.Reactive.Unit>();

        public IObservable<global::System.Reactive.Unit> Updated => _updated;

        public PlatformInfo PlatformInfo { get; set; }

        public Contracts.Services.INodeRemoteFileSystem RemoteFileSystem
        {
            get
            {
                // ReSharper disable once InvertIf
                if (_remoteFileSystem == null)
                {
                    // Built with the node name current at first access. A later status with a
                    // different NodeName does not rebuild it.
                    _remoteFileSystem = new NodeRemoteFileSystem(_root, Name);
                }

                return _remoteFileSystem;
            }
        }

        /// <summary>
        /// The server lists the node's files (RemoteFileSystem) but makes none, so the older folder form is not served.
        /// </summary>
        public RemoteFolder FileSystem => throw new NotSupportedException();

        public string DomainName { get; }
        public TimeSpan TimeZone
        {
            get
            {
                return getTimeZone();
            }
        }

        /// <summary>
        /// Filled by nothing: on this connection the client's domain collections
        /// (IDomainComponentCollections) hold the cameras and archives of every node.
        /// </summary>
        public ITypedServiceProvider<IArchive> Archives { get; } = new TypedServiceProvider<IArchive>();

        /// <summary>
        /// Like Archives, nothing in this class adds to this container or to the ones that follow.
        /// </summary>
        public ITypedContainer<ICamera> Cameras { get; } = new TypedContainer<ICamera>();

        public ITypedContainer<IVmdaDatabase> VmdaDatabases { get; } = new TypedContainer<IVmdaDatabase>();

        public ITypedServiceProvider<IIpDevice> IpDevices { get; } = new TypedServiceProvider<IIpDevice>();

        public Norvivio.Bl.License.LicenseServiceStatus LicenseServiceStatus => _root.License.ServiceStatus;

        /// <summary>
        /// A count of 0 asks whether the leases the node already holds still fit within its
        /// licensed total.
        /// </summary>
        public LicenseLimitStatus CheckLicenseForExistingIpDevices() => checkLicenseLimit(Norvivio.Bl.License.LicensedFeatureType.DeviceIpint, 0);

        /// <summary>
        /// For example, with 8 leased and a total of 10, a request for 2 gives LimitNotExceeded and
        /// a request for 3 gives LimitExceeded.
        /// </summary>
        public LicenseLimitStatus CheckLicenseForNewIpDevices(int newIpDeviceCount) => checkLicenseLimit(Norvivio.Bl.License.LicensedFeatureType.DeviceIpint, newIpDeviceCount);

        public LicenseLimitStatus CheckLicenseForSizeOfExistingArchives() => checkLicenseLimit(Norvivio.Bl.License.LicensedFeatureType.MultimediaStorageSpace, 0);

        public LicenseLimitStatus CheckLicenseLimit(Norvivio.Bl.License.LicensedFeatureType feature, int count) => checkLicenseLimit(feature, count);

        /// <summary>The server names no external face recognizers of a node.</summary>
        public ITypedServiceProvider<IExternalFaceRecognizer> ExternalFaceRecognizers { get; } = new TypedServiceProvider<IExternalFaceRecognizer>();

        /// <summary>The server tells a node's notifiers and export agents as configuration units, not in this older form.</summary>
        public ITypedServiceProvider<INotifier> MailNotifiers { get; } = new TypedServiceProvider<INotifier>();

        public ITypedServiceProvider<INotifier> GsmNotifiers { get; } = new TypedServiceProvider<INotifier>();

        public ITypedServiceProvider<IHostSpeaker> AudioNotifiers { get; } = new TypedServiceProvider<IHostSpeaker>();

        public ITypedServiceProvider<IMMExportAgent> ExportAgents { get; } = new TypedServiceProvider<IMMExportAgent>();

        #endregion

        #region ILegacyComponent Members

        /// <summary>
        /// The node's display name comes with its status; it is not renamed through this older form.
        /// </summary>
        public string DisplayName
        {
            set => throw new NotSupportedException();
            get
            {
                // Falls back to the node name when the display name is null, empty or whitespace.
                if (!String.IsNullOrWhiteSpace(HostStatus.NodeDisplayName))
                {
                    return HostStatus.NodeDisplayName;
                }
                else
                {
                    return HostStatus.NodeName;
                }
            }
        }
        public DisplayId DisplayId
        {
            get
            {
                // Relies on a conversion from string to DisplayId, so the id is the same text as
                // DisplayName.
                return DisplayName;
            }
        }
        public string Name
        {
            get
            {
                // This name keys the remote file system, the license lookup and the
                // IsComponentOwner prefix.
                return HostStatus.NodeName;
            }
        }

        public string DisplayIdWithName
        {
            get
            {
                return DisplayName;
            }
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            // Only the lazily created file system is released; when it was never read, there is
            // nothing to dispose.
            _remoteFileSystem?.Dispose();
        }

        #endregion

        public bool IsComponentOwner(string accessPoint)
        {
            // The trailing slash keeps similar names apart. With Name node1, hosts/node1/cam
            // matches, but hosts/node10/cam does not. A null accessPoint throws.
            return accessPoint.StartsWith("hosts/" + Name + "/");
        }

        #region Implementation

        TimeSpan getTimeZone()
        {
            // After one successful fetch, every later read comes from the cache and makes no
            // remote call.
            if (_timeZone.HasValue)
            {
                return _timeZone.Value;
            }

            // A blocking call bounded by the root's deadline. If it throws, the exception reaches
            // the caller, nothing is cached, and the next read tries again.
            GetHostTimeZoneResponse res = 
                _root.Grpc.Execute((DomainService.DomainServiceClient client) => client.GetHostTimeZone(new GetHostTimeZoneRequest(),deadline: _root.DeadlineService.Deadline(client)));
            // The server reports the offset in minutes, so 180 becomes 3 hours and -300 becomes -5
            // hours.
            _timeZone = TimeSpan.FromMinutes(res.TimeZone);
            return _timeZone.Value;
        }

        /// <summary>
        /// The node's leases of the feature plus the added ones against its total; a failed request is a
        /// CheckError.
        /// </summary>
        LicenseLimitStatus checkLicenseLimit(Norvivio.Bl.License.LicensedFeatureType feature, int added)
        {
            try
            {
                // Constraint and lease entries are matched by feature name string, so the enum is
                // converted to that name first.
                string name = License.originalName(feature);
                // Runs the asynchronous request to completion on the calling thread. A null
                // response yields null restrictions.
                Norvivio.Bl.License.NodeRestrictions restrictions = CallHelper.RunSynchronously(() => _root.License.GetNodeRestrictionAsync(Name))?.Restrictions;
                // Adds up every constraint entry for the feature. When the restrictions or their
                // totals are missing, the total is 0.
                int total = restrictions?.Total?.Constraints_.Where(c => c.Feature == name).Sum(c => c.Count) ?? 0;
                int acquired = restrictions?.Acquired?.LeasesInfo_.Where(l => l.Feature == name).Sum(l => l.Count) ?? 0;
                // Reaching the total exactly is allowed: 8 acquired plus 2 added against 10
                // passes. With no data, 0 + 0 against 0 also passes, but any positive added count
                // is reported as exceeded.
                return acquired + added > total ? LicenseLimitStatus.LimitExceeded : LicenseLimitStatus.LimitNotExceeded;
            }
            catch (Exception ex)
            {
                // Any failure, including a failed request or a timeout, is logged with the feature
                // and node name and returned as CheckError instead of being thrown.
                DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<HostImpl>().Error(ex, "Licence limit check failed for " + feature + " on " + Name);
                return LicenseLimitStatus.CheckError;
            }
        }

        #endregion

        /// <summary>Equipment is bound through the device's configuration on the server, not by this host.</summary>
        public void AddLink(DRAREREX.BusinessLayer.Contracts.Domain.INamedComponent holder, DRAREREX.BusinessLayer.Contracts.Domain.INamedComponent component)
        {
            throw new NotSupportedException();
        }

        public void DeleteLink(DRAREREX.BusinessLayer.Contracts.Domain.INamedComponent holder, DRAREREX.BusinessLayer.Contracts.Domain.INamedComponent component)
        {
            // Unsupported for the same reason as AddLink.
            throw new NotSupportedException();
        }
    }
}
