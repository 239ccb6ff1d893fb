namespace garvito.ru.ORM {


///<summary>IDL-enum, generated via IDL-CS mapping.</summary>
[global::System.Serializable()]
[global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/ORM/Codec:1.0")]
[Ch.Elca.Iiop.Idl.IdlEnumAttribute()]
public enum Codec {
///<summary>generated via IDL-CS mapping.</summary>
C_PNG,
///<summary>generated via IDL-CS mapping.</summary>
C_JPEG};
}
