namespace garvito.ru.ORM {


///<summary>IDL-enum, generated via IDL-CS mapping.</summary>
[global::System.Serializable()]
[global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/ORM/EJEInternalType:1.0")]
[Ch.Elca.Iiop.Idl.IdlEnumAttribute()]
public enum EJEInternalType {
///<summary>generated via IDL-CS mapping.</summary>
EJEI_ReplicationState,
///<summary>generated via IDL-CS mapping.</summary>
EJEI_ZoneState,
///<summary>generated via IDL-CS mapping.</summary>
EJEI_ReplicationProgress,
///<summary>generated via IDL-CS mapping.</summary>
EJEI_JoystickState,
///<summary>generated via IDL-CS mapping.</summary>
EJEI_Bookmark,
///<summary>generated via IDL-CS mapping.</summary>
EJEI_Counter,
///<summary>generated via IDL-CS mapping.</summary>
EJEI_GlobalTrackProfileChanged};
}
