/*
 * Event type codes. No member has value 5, because ET_ArchiveReplicationProgressEvent is pinned to
 * 6 and the later members count on from there.
 */
namespace DRAREREX.BusinessLayer.Contracts.SystemEvents
{
	public enum EEventType
	{
		EEventType_UNSPECIFIED,
		ET_DetectorEvent,
		ET_StateControlStateChangeEvent,
		ET_CameraChangedEvent,
		ET_IpDeviceStateChangedEvent,
		/// <summary>
		/// The members after this one take 7 onward, so ET_Audit ends at 33. Inserting a member
		/// anywhere shifts every later value.
		/// </summary>
		ET_ArchiveReplicationProgressEvent = 6,
		ET_LayoutsChangedEvent,
		ET_MapsChangedEvent,
		ET_MacroEvent,
		ET_StorageVolumeHealth,
		ET_StorageRecordState,
		ET_NotificationExternal,
		ET_PTZEvent,
		ET_Bookmark,
		ET_Alert,
		ET_AlertState,
		ET_CloudBindingChanged,
		ET_HostStatusChangedEvent,
		ET_GroupMembershipChangedEvent,
		ET_ExternalMacroEvent,
		ET_CameraArmStateEvent,
		ET_ObjectActivatedEvent,
		ET_ControlPanelStateEvent,
		ET_SItemStatus,
		ET_LoosingVmdaData,
		ET_ACFAEvent,
		ET_ServiceLifeEvent,
		ET_TextEvent,
		ET_HidEvent,
		ET_IntegrityEvent,
		ET_ReplicationStateEvent,
		ET_ReplicationProgressEvent,
		ET_Audit
	}
}
