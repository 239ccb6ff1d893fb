using Norvivio.Bl.Events;
using DRAREREX.BusinessLayer.Contracts.Services;
using System;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain;

namespace garvito.ngp.BusinessLayer;

/// <summary>
/// A host node with a domain, an online status and a remote file system.
/// </summary>
public partial interface IHost : IFriendlyNamedComponent, IDisposable
{
  /// <summary>
  /// Returns the domain name that the component belongs to.
  /// </summary>
  string DomainName { get; }

  /// <summary>
  /// Returns true when the specified access point belongs to this component.
  /// </summary>
  /// <param name="accessPoint"></param>
  /// <returns></returns>
  bool IsComponentOwner(string accessPoint);

  /// <summary>
  /// Shows whether host is online or down.
  /// </summary>
  HostStatus HostStatus { get; set; }

  /// <summary>
  /// Signals each new status of the host (111's similar-units lists stop their query of the host then).
  /// </summary>
  IObservable<System.Reactive.Unit> Updated { get; }

  /// <summary>
  /// Remote file system of this node.
  /// </summary>
  INodeRemoteFileSystem RemoteFileSystem { get; }

  /// <summary>
  /// The root folder of the node's disks in the older form (folders and files that can be made and sized), which the
  /// older archive-creation wizard reads.
  /// </summary>
  RemoteFolder FileSystem { get; }

  /// <summary>
  /// Platform details of the host. The setter lets it be filled in after the host is created.
  /// </summary>
  PlatformInfo PlatformInfo { get; set; }
 
  /// <summary>
  /// Time zone of the host as an offset, so host-local times can be converted.
  /// </summary>
  TimeSpan TimeZone { get; }

  /// <summary>
  /// The archives of the host; new ones are made through its factory method.
  /// </summary>
  ITypedServiceProvider<IArchive> Archives { get; }

  /// <summary>
  /// The cameras and VMDA databases of the host (older business-layer root).
  /// </summary>
  ITypedContainer<ICamera> Cameras { get; }

  ITypedContainer<IVmdaDatabase> VmdaDatabases { get; }

  /// <summary>
  /// The IP devices of the host; new ones are made through its factory method (older business-layer root).
  /// </summary>
  ITypedServiceProvider<IIpDevice> IpDevices { get; }

  /// <summary>
  /// The state of the licence the host works under (007's LicenseChecker).
  /// </summary>
  Norvivio.Bl.License.LicenseServiceStatus LicenseServiceStatus { get; }

  /// <summary>
  /// Whether the host's IP devices as they are, with newIpDeviceCount more, and the size of its archives stay
  /// within its licence.
  /// </summary>
  LicenseLimitStatus CheckLicenseForExistingIpDevices();

  LicenseLimitStatus CheckLicenseForNewIpDevices(int newIpDeviceCount);

  LicenseLimitStatus CheckLicenseForSizeOfExistingArchives();

  /// <summary>
  /// Whether the host's licence holds count more units of the feature.
  /// </summary>
  LicenseLimitStatus CheckLicenseLimit(Norvivio.Bl.License.LicensedFeatureType feature, int count);

  /// <summary>
  /// The external face recognition services the host works with (older business layer).
  /// </summary>
  ITypedServiceProvider<IExternalFaceRecognizer> ExternalFaceRecognizers { get; }

  /// <summary>
  /// The host's notifiers by kind (mail, GSM, speaker) and its export agents (older business layer).
  /// </summary>
  ITypedServiceProvider<INotifier> MailNotifiers { get; }

  ITypedServiceProvider<INotifier> GsmNotifiers { get; }

  ITypedServiceProvider<IHostSpeaker> AudioNotifiers { get; }

  ITypedServiceProvider<IMMExportAgent> ExportAgents { get; }

  /// <summary>
  /// Binds a piece of equipment to a camera or device of the host, or unbinds it (older business-layer root; 155's
  /// rebinding, 111's equipment dialog); the change is sent when the device's settings are saved.
  /// </summary>
  void AddLink(INamedComponent holder, INamedComponent component);

  void DeleteLink(INamedComponent holder, INamedComponent component);
}
