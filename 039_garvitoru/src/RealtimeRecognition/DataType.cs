namespace garvito.ru.RealtimeRecognition {


///<summary>IDL-enum, generated via IDL-CS mapping.</summary>
[global::System.Serializable()]
[global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/RealtimeRecognition/DataType:1.0")]
[Ch.Elca.Iiop.Idl.IdlEnumAttribute()]
public enum DataType {
///<summary>generated via IDL-CS mapping.</summary>
DT_ImageFace,
///<summary>generated via IDL-CS mapping.</summary>
DT_ImageSeqFood,
///<summary>generated via IDL-CS mapping.</summary>
DT_Plate};
}
