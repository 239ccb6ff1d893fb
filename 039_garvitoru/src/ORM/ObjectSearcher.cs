namespace garvito.ru.ORM {


///<summary>IDL-interface, generated via IDL-CS mapping.</summary>
[global::Ch.Elca.Iiop.Idl.InterfaceTypeAttribute(Ch.Elca.Iiop.Idl.IdlTypeInterface.ConcreteInterface)]
[global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/ORM/ObjectSearcher:1.0")]
public interface ObjectSearcher : garvito.ru.ServiceInfo.ServiceReadiness, EventGetter, global::Ch.Elca.Iiop.Idl.IIdlEntity {
///<summary>generated via IDL-CS mapping.</summary>
[Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.ORM.DBError))]
[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("FindSimilarObjects")]
[return: Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0)]
 garvito.ru.ORM.SimilarObject[] FindSimilarObjects(garvito.ru.Notification.Guid session, bool isFace, [Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0)]
 byte[] jpegImage, garvito.ru.Notification.TimeRange range, float minimalScore, [Ch.Elca.Iiop.Idl.StringValueAttribute()]
[Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
[Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0)]
 string[] originIDs, [Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0)]
 garvito.ru.Notification.Guid[] objectIds, garvito.ru.ORM.ObjectVector vector, int limit, ref int offset);
///<summary>generated via IDL-CS mapping.</summary>
[Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.ORM.DBError))]
[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("FindContacts")]
[return: Ch.Elca.Iiop.Idl.StringValueAttribute()]
[return: Ch.Elca.Iiop.Idl.WideCharAttribute(true)]
[return: Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0)]
 string[] FindContacts(garvito.ru.Notification.Guid session, [Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0)]
 byte[] jpegImage, garvito.ru.Notification.TimeRange range, float minimalScore, [Ch.Elca.Iiop.Idl.StringValueAttribute()]
[Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
[Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0)]
 string[] originIDs, [Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0)]
 garvito.ru.Notification.Guid[] objectIds, garvito.ru.ORM.ObjectVector vector, int limit, ref garvito.ru.Notification.DateTime pageToken, int contactInterval);
///<summary>generated via IDL-CS mapping.</summary>
[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("FindStrangersByObjects")]
[return: Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0)]
 garvito.ru.ORM.SimilarObject[] FindStrangersByObjects(garvito.ru.Notification.Guid session, bool isFace, float minimalScore, [Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0)]
 byte[] jpegImage, [Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0)]
 garvito.ru.Notification.Guid[] objectIds, [Ch.Elca.Iiop.Idl.StringValueAttribute()]
[Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
[Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0)]
 string[] originIDs);
///<summary>generated via IDL-CS mapping.</summary>
[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("FindStrangers")]
[return: Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0)]
 garvito.ru.ORM.SimilarObject[] FindStrangers(garvito.ru.Notification.Guid session, bool isFace, float minimalScore, garvito.ru.Notification.TimeRange range, [Ch.Elca.Iiop.Idl.StringValueAttribute()]
[Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
[Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0)]
 string[] originIds, int limit, ref int offset);
///<summary>generated via IDL-CS mapping.</summary>
[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("QueryObjectVector")]
 garvito.ru.ORM.ObjectVector QueryObjectVector(bool isFace, garvito.ru.Notification.DateTime objectTime);
}
}
