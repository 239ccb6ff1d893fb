using System;
using Norvivio.Bl.Events;

namespace DRAREREX.BusinessLayer.Contracts.Services
{
    /// <summary>
    /// The server's event stream of one domain, one channel per kind of event; a channel subscribes
    /// the server to its events while something is connected to it.
    /// </summary>
    public interface INotificationServiceProxy : IDisposable
    {
        IEventChannel<Event> Events { get; }
        IEventChannel<Alert> Alert { get; }
        IEventChannel<AlertState> AlertStateChanged { get; }
        IEventChannel<HostStatus> HostStatus { get; }
        IEventChannel<SItemStatus> ItemStatus { get; }
        IEventChannel<DetectorEvent> DetectorEvent { get; }
        IEventChannel<MapsChangedEvent> MapsChanged { get; }
        IEventChannel<MapProviderChangedEvent> MapProviderChanged { get; }
        IEventChannel<CameraChangedEvent> CameraChanged { get; }
        IEventChannel<ComponentChangedEvent> ComponentChanged { get; }
        IEventChannel<CommonDeviceChangedEvent> CommonDeviceChanged { get; }
        IEventChannel<AcfaComponentChangedEvent> AcfaComponentChanged { get; }
        IEventChannel<CameraArmStateEvent> CameraArmStateEvent { get; }
        IEventChannel<LayoutsChangedEvent> LayoutsChanged { get; }
        IEventChannel<ObjectActivatedEvent> ObjectActivated { get; }
        IEventChannel<ControlPanelStateEvent> ControlPanelStateEvent { get; }
        IEventChannel<GroupMembershipChangedEvent> GroupMembershipChanged { get; }
        IEventChannel<StateControlStateChangeEvent> StateControlStateChanged { get; }
        IEventChannel<CloudConfigurationChangedEvent> CloudConfigurationChanged { get; }
        IEventChannel<CounterEvent> CounterEvent { get; }
        IEventChannel<VideowallStatusEvent> VideoWallStatusEvent { get; }
        IEventChannel<VideowallChangeEvent> VideoWallChangeEvent { get; }
        IEventChannel<VideowallControlDataEvent> VideoWallControlDataEvent { get; }
        IEventChannel<ConfigChangedEvent> ConfigChanged { get; }
        IEventChannel<ACFAEvent> AcfaEvent { get; }
        IEventChannel<LicenseServiceEvent> LicenseServiceEvent { get; }
        IEventChannel<RRListChangedEvent> RealtimeRecognizerListChangedEvent { get; }
        IEventChannel<ArchiveChangedEvent> ArchiveChangedEvent { get; }
        IEventChannel<Norvivio.Bl.Settings.ExportSettingsChanged> ExportSettingsChanged { get; }
        IEventChannel<Norvivio.Bl.Settings.BookmarkSettingsChanged> BookmarkSettingsChanged { get; }
        IEventChannel<Norvivio.Bl.Settings.GDPRSettingsChanged> GDPRSettingsChanged { get; }
        IEventChannel<Norvivio.Bl.Watermarks.WatermarkActivePresetChanged> WatermarkActivePresetChanged { get; }
        IEventChannel<BookmarkChangedEvent> BookmarkChanged { get; }
        IEventChannel<ArchiveReplicationProgressEvent> ArchiveReplicationProgressEvent { get; }
        IEventChannel<ArpAgentStateChangedEvent> ArpAgentStateChangedEvent { get; }
        IEventChannel<SharedConfigChangedEvent> SharedConfigChanged { get; }
        IEventChannel<ExternalMacroEvent> ExternalMacroEvent { get; }

        /// <summary>
        /// Stops the server's events about the given subjects (components that are gone): every channel drops its
        /// filters on them, and the subscription is renewed.
        /// </summary>
        global::System.Threading.Tasks.Task Filter(global::System.Collections.Generic.IEnumerable<string> subjects);
    }
}
