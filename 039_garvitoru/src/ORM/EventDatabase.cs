namespace garvito.ru.ORM {


///<summary>IDL-interface, generated via IDL-CS mapping.</summary>
[global::Ch.Elca.Iiop.Idl.InterfaceTypeAttribute(Ch.Elca.Iiop.Idl.IdlTypeInterface.ConcreteInterface)]
[global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/ORM/EventDatabase:1.0")]
public interface EventDatabase : EventGetter, global::Ch.Elca.Iiop.Idl.IIdlEntity {
///<summary>generated via IDL-CS mapping.</summary>
[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("ReadEvents")]
[return: Ch.Elca.Iiop.Idl.StringValueAttribute()]
[return: Ch.Elca.Iiop.Idl.WideCharAttribute(true)]
[return: Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0)]
 string[] ReadEvents(garvito.ru.Notification.Guid session, garvito.ru.Notification.TimeRange range, [Ch.Elca.Iiop.Idl.StringValueAttribute()] [Ch.Elca.Iiop.Idl.WideCharAttribute(true)] string filters, int limit, int offset, bool descending);
///<summary>generated via IDL-CS mapping.</summary>
[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("ReadEventsGroupBy")]
[return: Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0)]
[return: Ch.Elca.Iiop.Idl.WideCharAttribute(true)]
[return: Ch.Elca.Iiop.Idl.StringValueAttribute()]
 string[] ReadEventsGroupBy(garvito.ru.Notification.Guid session, garvito.ru.Notification.TimeRange range, [Ch.Elca.Iiop.Idl.StringValueAttribute()] [Ch.Elca.Iiop.Idl.WideCharAttribute(true)] string filters, int limit, int offset, bool descending, [Ch.Elca.Iiop.Idl.StringValueAttribute()]
[Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
[Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0)]
 string[] groupBy);
///<summary>generated via IDL-CS mapping.</summary>
[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("ReadInternalEvents")]
[return: Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0)]
[return: Ch.Elca.Iiop.Idl.StringValueAttribute()]
[return: Ch.Elca.Iiop.Idl.WideCharAttribute(true)]
 string[] ReadInternalEvents(garvito.ru.Notification.Guid session, garvito.ru.Notification.TimeRange range, [Ch.Elca.Iiop.Idl.StringValueAttribute()] [Ch.Elca.Iiop.Idl.WideCharAttribute(true)] string filters, int limit, int offset, bool descending);
///<summary>generated via IDL-CS mapping.</summary>
[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("ReadCount")]
 int ReadCount(garvito.ru.Notification.Guid session, garvito.ru.Notification.TimeRange range, [Ch.Elca.Iiop.Idl.WideCharAttribute(true)] [Ch.Elca.Iiop.Idl.StringValueAttribute()] string filters);
///<summary>generated via IDL-CS mapping.</summary>
[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("ReadCountGroupBy")]
 int ReadCountGroupBy(garvito.ru.Notification.Guid session, garvito.ru.Notification.TimeRange range, [Ch.Elca.Iiop.Idl.StringValueAttribute()]
[Ch.Elca.Iiop.Idl.WideCharAttribute(true)]
 string filters, [Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0)]
 [Ch.Elca.Iiop.Idl.StringValueAttribute()]
[Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
 string[] groupBy);
///<summary>generated via IDL-CS mapping.</summary>
[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("ReadTextEvents")]
[return: Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0)]
[return: Ch.Elca.Iiop.Idl.StringValueAttribute()]
[return: Ch.Elca.Iiop.Idl.WideCharAttribute(true)]
 string[] ReadTextEvents(garvito.ru.Notification.Guid session, garvito.ru.Notification.TimeRange range, [Ch.Elca.Iiop.Idl.WideCharAttribute(true)] [Ch.Elca.Iiop.Idl.StringValueAttribute()] string filters, int limit, int offset, bool descending);
///<summary>generated via IDL-CS mapping.</summary>
[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("ReadTextCount")]
 int ReadTextCount(garvito.ru.Notification.Guid session, garvito.ru.Notification.TimeRange range, [Ch.Elca.Iiop.Idl.WideCharAttribute(true)] [Ch.Elca.Iiop.Idl.StringValueAttribute()] string filters);
///<summary>generated via IDL-CS mapping.</summary>
[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("ReadAlerts")]
[return: Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0)]
[return: Ch.Elca.Iiop.Idl.StringValueAttribute()]
[return: Ch.Elca.Iiop.Idl.WideCharAttribute(true)]
 string[] ReadAlerts(garvito.ru.Notification.Guid session, garvito.ru.Notification.TimeRange range, [Ch.Elca.Iiop.Idl.WideCharAttribute(true)] [Ch.Elca.Iiop.Idl.StringValueAttribute()] string filters, int limit, int offset, bool descending);
///<summary>generated via IDL-CS mapping.</summary>
[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("ReadLprEvents")]
[return: Ch.Elca.Iiop.Idl.StringValueAttribute()]
[return: Ch.Elca.Iiop.Idl.WideCharAttribute(true)]
[return: Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0)]
 string[] ReadLprEvents(garvito.ru.Notification.Guid session, garvito.ru.Notification.TimeRange range, [Ch.Elca.Iiop.Idl.StringValueAttribute()] [Ch.Elca.Iiop.Idl.WideCharAttribute(true)] string filters, [Ch.Elca.Iiop.Idl.WideCharAttribute(true)]
[Ch.Elca.Iiop.Idl.StringValueAttribute()]
 string searchPredicate, int limit, int offset, bool descending);
///<summary>generated via IDL-CS mapping.</summary>
[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("CancelQuery")]
 bool CancelQuery(garvito.ru.Notification.Guid session);
///<summary>generated via IDL-CS mapping.</summary>
[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("ReadConfigEvents")]
[return: Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0)]
[return: Ch.Elca.Iiop.Idl.WideCharAttribute(true)]
[return: Ch.Elca.Iiop.Idl.StringValueAttribute()]
 string[] ReadConfigEvents(garvito.ru.Notification.Guid session, [Ch.Elca.Iiop.Idl.StringValueAttribute()] [Ch.Elca.Iiop.Idl.WideCharAttribute(true)] string filters, int limit, int offset);
///<summary>generated via IDL-CS mapping.</summary>
[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("ReadValuableIntervals")]
[return: Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0)]
 garvito.ru.Notification.TimeRange[] ReadValuableIntervals(garvito.ru.Notification.Guid session, [Ch.Elca.Iiop.Idl.StringValueAttribute()]
[Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
 string camera, [Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
 [Ch.Elca.Iiop.Idl.StringValueAttribute()] string archive, garvito.ru.Notification.TimeRange range);
///<summary>generated via IDL-CS mapping.</summary>
[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("ReadBookmarks")]
[return: Ch.Elca.Iiop.Idl.StringValueAttribute()]
[return: Ch.Elca.Iiop.Idl.WideCharAttribute(true)]
[return: Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0)]
 string[] ReadBookmarks(garvito.ru.Notification.Guid session, garvito.ru.Notification.TimeRange range, [Ch.Elca.Iiop.Idl.StringValueAttribute()]
[Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
[Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0)]
 string[] cameras, [Ch.Elca.Iiop.Idl.StringValueAttribute()]
[Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
[Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0)]
 string[] archives, int limit, int offset, bool orderByDesc, [Ch.Elca.Iiop.Idl.WideCharAttribute(true)]
[Ch.Elca.Iiop.Idl.StringValueAttribute()]
 string commentText);
///<summary>generated via IDL-CS mapping.</summary>
[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("CleanUp")]
 void CleanUp(garvito.ru.Notification.DateTime timestamp, bool includeInternalCfg, [Ch.Elca.Iiop.Idl.StringValueAttribute()]
[Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
 string identifyYourself);
///<summary>generated via IDL-CS mapping.</summary>
[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("GetDatabasePath")]
[return: Ch.Elca.Iiop.Idl.WideCharAttribute(true)]
[return: Ch.Elca.Iiop.Idl.StringValueAttribute()]
 string GetDatabasePath();
///<summary>generated via IDL-CS mapping.</summary>
[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("GetDatabaseSize")]
 long GetDatabaseSize(bool sumAllDB);
}
}
