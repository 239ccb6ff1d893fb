namespace garvito.ru.ORM {


///<summary>IDL-enum, generated via IDL-CS mapping.</summary>
[global::System.Serializable()]
[global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/ORM/AlertSeverity:1.0")]
[Ch.Elca.Iiop.Idl.IdlEnumAttribute()]
public enum AlertSeverity {
///<summary>generated via IDL-CS mapping.</summary>
ASVR_Unclassified,
///<summary>generated via IDL-CS mapping.</summary>
ASVR_False,
///<summary>generated via IDL-CS mapping.</summary>
ASVR_RESERVED_UNUSED,
///<summary>generated via IDL-CS mapping.</summary>
ASVR_Warning,
///<summary>generated via IDL-CS mapping.</summary>
ASVR_Alarm};
}
