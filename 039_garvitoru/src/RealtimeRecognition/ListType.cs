namespace garvito.ru.RealtimeRecognition {


///<summary>IDL-enum, generated via IDL-CS mapping.</summary>
[global::System.Serializable()]
[global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/RealtimeRecognition/ListType:1.0")]
[Ch.Elca.Iiop.Idl.IdlEnumAttribute()]
public enum ListType {
///<summary>generated via IDL-CS mapping.</summary>
ELT_Any,
///<summary>generated via IDL-CS mapping.</summary>
ELT_Face,
///<summary>generated via IDL-CS mapping.</summary>
ELT_LPR,
///<summary>generated via IDL-CS mapping.</summary>
ELT_Food};
}
