namespace garvito.ru.ORM {


///<summary>IDL-interface, generated via IDL-CS mapping.</summary>
[global::Ch.Elca.Iiop.Idl.InterfaceTypeAttribute(Ch.Elca.Iiop.Idl.IdlTypeInterface.ConcreteInterface)]
[global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/ORM/RealtimeRecognizerExternal:1.0")]
public interface RealtimeRecognizerExternal : global::Ch.Elca.Iiop.Idl.IIdlEntity {
///<summary>generated via IDL-CS mapping.</summary>
[Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.ORM.EmptyResult))]
[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("GetListedFaceImage")]
[return: Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0)]
 byte[] GetListedFaceImage(garvito.ru.Notification.Guid listId, [Ch.Elca.Iiop.Idl.StringValueAttribute()] [Ch.Elca.Iiop.Idl.WideCharAttribute(false)] string faceId);
}
}
