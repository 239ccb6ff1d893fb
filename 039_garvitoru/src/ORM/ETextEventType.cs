namespace garvito.ru.ORM {


///<summary>IDL-enum, generated via IDL-CS mapping.</summary>
[global::System.Serializable()]
[global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/ORM/ETextEventType:1.0")]
[Ch.Elca.Iiop.Idl.IdlEnumAttribute()]
public enum ETextEventType {
///<summary>generated via IDL-CS mapping.</summary>
TET_SingleTuple,
///<summary>generated via IDL-CS mapping.</summary>
TET_FullTuple};
}
