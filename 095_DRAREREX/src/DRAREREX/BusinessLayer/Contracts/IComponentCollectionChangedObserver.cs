/*
 * Contract for observing changes to the component collections of a configuration, with one event
 * for each component kind. Each typed event hands its handlers the component type named in its
 * declaration, so a subscriber can react to one kind without casting.
 */
using System.ComponentModel;
using garvito.ngp.BusinessLayer;
using garvito.ngp.BusinessLayer.Archive;
using Drarerex.Ngp.BusinessLayer.Configuration;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using IComponent = garvito.ngp.BusinessLayer.IComponent;

namespace DRAREREX.BusinessLayer.Contracts
{
	public partial interface IComponentCollectionChangedObserver
	{
		/// <summary>
		/// Uses the framework's non-generic CollectionChangeEventHandler, so handlers get
		/// CollectionChangeEventArgs rather than the typed component data of the other events.
		/// </summary>
		event CollectionChangeEventHandler DomainCollectionChanged;

		event ComponentCollectionChangedEventHandler<IHost> HostCollectionChanged;

		event ComponentCollectionChangedEventHandler<ICamera> CameraCollectionChanged;

		event ComponentCollectionChangedEventHandler<IIpDevice> IpDeviceCollectionChanged;

		event ComponentCollectionChangedEventHandler<IArchive> ArchiveCollectionChanged;

		/// <summary>
		/// Email and SMS notifiers share INotifier as their item type, so only the event raised
		/// tells them apart.
		/// </summary>
		event ComponentCollectionChangedEventHandler<INotifier> EmailNotifierCollectionChanged;

		event ComponentCollectionChangedEventHandler<IMMExportAgent> ExportAgentCollectionChanged;

		event ComponentCollectionChangedEventHandler<INotifier> SmsNotifierCollectionChanged;

		event ComponentCollectionChangedEventHandler<IHostSpeaker> HostSpeakerCollectionChanged;

		event ComponentCollectionChangedEventHandler<ISpeaker> SpeakerCollectionChanged;

		event ComponentCollectionChangedEventHandler<IMicrophone> MicrophoneCollectionChanged;

		event ComponentCollectionChangedEventHandler<IIoDeviceChannel> IoDeviceChannelCollectionChanged;

		event ComponentCollectionChangedEventHandler<IDeviceNode> DeviceNodeCollectionChanged;

		event ComponentCollectionChangedEventHandler<IRelay> RelayCollectionChanged;

		event ComponentCollectionChangedEventHandler<IRay> SensorCollectionChanged;

		event ComponentCollectionChangedEventHandler<ITelemetry> TelemetryCollectionChanged;

		event ComponentCollectionChangedEventHandler<IEmbeddedStorage> EmbeddedStorageCollectionChanged;

        event ComponentCollectionChangedEventHandler<IDetector2> DetectorCollectionChanged;

		/// <summary>
		/// Typed on the general component interface rather than on one component kind.
		/// </summary>
		event ComponentCollectionChangedEventHandler<IComponent> AnyCollectionChanged;
	}
}
