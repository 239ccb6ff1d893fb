namespace garvito.ru.ORM {


///<summary>IDL-enum, generated via IDL-CS mapping.</summary>
[global::System.Serializable()]
[global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/ORM/ZoneAlertState:1.0")]
[Ch.Elca.Iiop.Idl.IdlEnumAttribute()]
public enum ZoneAlertState {
///<summary>generated via IDL-CS mapping.</summary>
ZAS_None,
///<summary>generated via IDL-CS mapping.</summary>
ZAS_WantReaction,
///<summary>generated via IDL-CS mapping.</summary>
ZAS_WantProcessing,
///<summary>generated via IDL-CS mapping.</summary>
ZAS_Closed};
}
