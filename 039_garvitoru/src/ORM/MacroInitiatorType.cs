namespace garvito.ru.ORM {


///<summary>IDL-enum, generated via IDL-CS mapping.</summary>
[global::System.Serializable()]
[global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/ORM/MacroInitiatorType:1.0")]
[Ch.Elca.Iiop.Idl.IdlEnumAttribute()]
public enum MacroInitiatorType {
///<summary>generated via IDL-CS mapping.</summary>
MIT_DetectorEvent,
///<summary>generated via IDL-CS mapping.</summary>
MIT_TimezoneEvent,
///<summary>generated via IDL-CS mapping.</summary>
MIT_Alert,
///<summary>generated via IDL-CS mapping.</summary>
MIT_IpDeviceStateEvent,
///<summary>generated via IDL-CS mapping.</summary>
MIT_WriteArchiveEvent,
///<summary>generated via IDL-CS mapping.</summary>
MIT_RelayEvent,
///<summary>generated via IDL-CS mapping.</summary>
MIT_PtzEvent,
///<summary>generated via IDL-CS mapping.</summary>
MIT_AuditEvent,
///<summary>generated via IDL-CS mapping.</summary>
MIT_VolumeHealthEvent,
///<summary>generated via IDL-CS mapping.</summary>
MIT_Manual,
///<summary>generated via IDL-CS mapping.</summary>
MIT_Timeout,
///<summary>generated via IDL-CS mapping.</summary>
MIT_Auto,
///<summary>generated via IDL-CS mapping.</summary>
MIT_KeepaliveInterrupt,
///<summary>generated via IDL-CS mapping.</summary>
MIT_TextEvent,
///<summary>generated via IDL-CS mapping.</summary>
MIT_HostStatus,
///<summary>generated via IDL-CS mapping.</summary>
MIT_ArmStateEvent,
///<summary>generated via IDL-CS mapping.</summary>
MIT_FaceDetectedEvent,
///<summary>generated via IDL-CS mapping.</summary>
MIT_PlateDetectedEvent,
///<summary>generated via IDL-CS mapping.</summary>
MIT_StatisticsEvent,
///<summary>generated via IDL-CS mapping.</summary>
MIT_DetectorInstability,
///<summary>generated via IDL-CS mapping.</summary>
MIT_Keepalive,
///<summary>generated via IDL-CS mapping.</summary>
MIT_Macro,
///<summary>generated via IDL-CS mapping.</summary>
MIT_AlertReaction,
///<summary>generated via IDL-CS mapping.</summary>
MIT_CounterReaction,
///<summary>generated via IDL-CS mapping.</summary>
MIT_LicenseServerStatus,
///<summary>generated via IDL-CS mapping.</summary>
MIT_AcfaEvent,
///<summary>generated via IDL-CS mapping.</summary>
MIT_AcfaState,
///<summary>generated via IDL-CS mapping.</summary>
MIT_Unknown};
}
