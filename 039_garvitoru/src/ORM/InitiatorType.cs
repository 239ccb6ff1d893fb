namespace garvito.ru.ORM {


///<summary>IDL-enum, generated via IDL-CS mapping.</summary>
[global::System.Serializable()]
[global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/ORM/InitiatorType:1.0")]
[Ch.Elca.Iiop.Idl.IdlEnumAttribute()]
public enum InitiatorType {
///<summary>generated via IDL-CS mapping.</summary>
RI_User,
///<summary>generated via IDL-CS mapping.</summary>
RI_Macro,
///<summary>generated via IDL-CS mapping.</summary>
RI_AlertReaction,
///<summary>generated via IDL-CS mapping.</summary>
RI_CounterReaction};
}
