namespace garvito.ru.ORM {


///<summary>IDL-enum, generated via IDL-CS mapping.</summary>
[global::System.Serializable()]
[global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/ORM/JsonEventType:1.0")]
[Ch.Elca.Iiop.Idl.IdlEnumAttribute()]
public enum JsonEventType {
///<summary>generated via IDL-CS mapping.</summary>
JE_Device,
///<summary>generated via IDL-CS mapping.</summary>
JE_Detector,
///<summary>generated via IDL-CS mapping.</summary>
JE_Macro,
///<summary>generated via IDL-CS mapping.</summary>
JE_StateControl,
///<summary>generated via IDL-CS mapping.</summary>
JE_Notification,
///<summary>generated via IDL-CS mapping.</summary>
JE_Ptz,
///<summary>generated via IDL-CS mapping.</summary>
JE_Alert,
///<summary>generated via IDL-CS mapping.</summary>
JE_AlertState,
///<summary>generated via IDL-CS mapping.</summary>
JE_Comment,
///<summary>generated via IDL-CS mapping.</summary>
JE_StorageVolumeHealth,
///<summary>generated via IDL-CS mapping.</summary>
JE_Integrity,
///<summary>generated via IDL-CS mapping.</summary>
JE_TextEvent,
///<summary>generated via IDL-CS mapping.</summary>
JE_Internal,
///<summary>generated via IDL-CS mapping.</summary>
JE_LoosingVmdaData,
///<summary>generated via IDL-CS mapping.</summary>
JE_System,
///<summary>generated via IDL-CS mapping.</summary>
JE_StorageRecordState,
///<summary>generated via IDL-CS mapping.</summary>
JE_Audit,
///<summary>generated via IDL-CS mapping.</summary>
JE_Mask,
///<summary>generated via IDL-CS mapping.</summary>
JE_Transfer,
///<summary>generated via IDL-CS mapping.</summary>
JE_ZoneState,
///<summary>generated via IDL-CS mapping.</summary>
JE_Statistics,
///<summary>generated via IDL-CS mapping.</summary>
JE_DeviceNodeOperation,
///<summary>generated via IDL-CS mapping.</summary>
JE_Image};
}
