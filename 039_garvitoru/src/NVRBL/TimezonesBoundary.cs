namespace garvito.ru.NVRBL {


///<summary>IDL-enum, generated via IDL-CS mapping.</summary>
[global::System.Serializable()]
[global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/NVRBL/TimezonesBoundary:1.0")]
[Ch.Elca.Iiop.Idl.IdlEnumAttribute()]
public enum TimezonesBoundary {
///<summary>generated via IDL-CS mapping.</summary>
Beginning,
///<summary>generated via IDL-CS mapping.</summary>
Ending};
}
