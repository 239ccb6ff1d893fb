namespace garvito.ru.ORM {


///<summary>IDL-enum, generated via IDL-CS mapping.</summary>
[global::System.Serializable()]
[global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/ORM/AlertPriority:1.0")]
[Ch.Elca.Iiop.Idl.IdlEnumAttribute()]
public enum AlertPriority {
///<summary>generated via IDL-CS mapping.</summary>
ALERT_PRIORITY_UNSPECIFIED,
///<summary>generated via IDL-CS mapping.</summary>
AP_Minimum,
///<summary>generated via IDL-CS mapping.</summary>
AP_Low,
///<summary>generated via IDL-CS mapping.</summary>
AP_Medium,
///<summary>generated via IDL-CS mapping.</summary>
AP_High,
///<summary>generated via IDL-CS mapping.</summary>
AP_Maximum};
}
