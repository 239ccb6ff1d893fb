namespace garvito.ru.RealtimeRecognition {


///<summary>IDL-interface, generated via IDL-CS mapping.</summary>
[global::Ch.Elca.Iiop.Idl.InterfaceTypeAttribute(Ch.Elca.Iiop.Idl.IdlTypeInterface.ConcreteInterface)]
[global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/RealtimeRecognition/RealtimeRecognizer:1.0")]
public interface RealtimeRecognizer : garvito.ru.ServiceInfo.ServiceReadiness, global::Ch.Elca.Iiop.Idl.IIdlEntity {
///<summary>generated via IDL-CS mapping.</summary>
[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("ChangeLists")]
 garvito.ru.RealtimeRecognition.ChangeListResult ChangeLists([Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0)]
 garvito.ru.RealtimeRecognition.List[] added, [Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0)]
 garvito.ru.RealtimeRecognition.List[] changed, [Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0)]
 garvito.ru.Notification.Guid[] removed);
///<summary>generated via IDL-CS mapping.</summary>
[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("ChangeItems")]
 garvito.ru.RealtimeRecognition.ChangeItemResult ChangeItems([Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0)]
 garvito.ru.RealtimeRecognition.Item[] added, [Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0)]
 garvito.ru.RealtimeRecognition.Item[] changed, [Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0)]
 garvito.ru.Notification.Guid[] removed);
///<summary>generated via IDL-CS mapping.</summary>
[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("GetLists")]
[return: Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0)]
 garvito.ru.RealtimeRecognition.List[] GetLists(garvito.ru.RealtimeRecognition.ListType type, [Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0)]
 garvito.ru.Notification.Guid[] ids);
///<summary>generated via IDL-CS mapping.</summary>
[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("GetList")]
 garvito.ru.RealtimeRecognition.ListProvider GetList(garvito.ru.Notification.Guid id);
///<summary>generated via IDL-CS mapping.</summary>
[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("GetItems")]
[return: Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0)]
 garvito.ru.RealtimeRecognition.Item[] GetItems([Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0)]
 garvito.ru.RealtimeRecognition.RequiredItem[] ItemIds, bool loadImages, bool loadVectors);
///<summary>generated via IDL-CS mapping.</summary>
[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("GetItemsEx")]
[return: Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0)]
 garvito.ru.RealtimeRecognition.Item[] GetItemsEx([Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0)]
 garvito.ru.RealtimeRecognition.RequiredItem[] ItemIds, bool loadImages, bool loadVectors, [Ch.Elca.Iiop.Idl.WideCharAttribute(true)]
[Ch.Elca.Iiop.Idl.StringValueAttribute()]
 string filter, int limit);
///<summary>generated via IDL-CS mapping.</summary>
[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("Clear")]
 void Clear([Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
[Ch.Elca.Iiop.Idl.StringValueAttribute()]
 string identifyYourself);
///<summary>generated via IDL-CS mapping.</summary>
[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("GetListedFaceImage")]
[return: Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0)]
 byte[] GetListedFaceImage(garvito.ru.Notification.Guid listId, garvito.ru.Notification.Guid faceId);
}
}
