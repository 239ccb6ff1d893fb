namespace garvito.ru.RealtimeRecognition {


///<summary>IDL-interface, generated via IDL-CS mapping.</summary>
[global::Ch.Elca.Iiop.Idl.InterfaceTypeAttribute(Ch.Elca.Iiop.Idl.IdlTypeInterface.ConcreteInterface)]
[global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/RealtimeRecognition/ListProvider:1.0")]
public interface ListProvider : global::Ch.Elca.Iiop.Idl.IIdlEntity {
///<summary>generated via IDL-CS mapping.</summary>
[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("GetList")]
 void GetList(out garvito.ru.RealtimeRecognition.List list, out bool more, int limit);
///<summary>generated via IDL-CS mapping.</summary>
[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("Destroy")]
 void Destroy();
}
}
