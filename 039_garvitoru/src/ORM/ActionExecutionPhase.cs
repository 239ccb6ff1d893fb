namespace garvito.ru.ORM {


///<summary>IDL-enum, generated via IDL-CS mapping.</summary>
[global::System.Serializable()]
[global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/ORM/ActionExecutionPhase:1.0")]
[Ch.Elca.Iiop.Idl.IdlEnumAttribute()]
public enum ActionExecutionPhase {
///<summary>generated via IDL-CS mapping.</summary>
AEP_Started,
///<summary>generated via IDL-CS mapping.</summary>
AEP_Completed,
///<summary>generated via IDL-CS mapping.</summary>
AEP_Interrupted,
///<summary>generated via IDL-CS mapping.</summary>
AEP_Failed};
}
