/*
 * Defines TimeRange, an IIOP.NET-marshalled pair of Notification.DateTime values sent in the order
 * Begin then _End under the ORM repository ID.
 */
namespace garvito.ru.ORM {
using System;
using Ch.Elca.Iiop.Idl;

#region Types
[System.Serializable]
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)][Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered][Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/ORM/TimeRange:1.0")][Ch.Elca.Iiop.Idl.IdlStruct]
public struct TimeRange : Ch.Elca.Iiop.Idl.IIdlEntity { 
      [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
      public garvito.ru.Notification.DateTime  Begin;
      [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
      public garvito.ru.Notification.DateTime  _End;
      /// <summary>
      /// Assigns both ends as given; nothing checks that Begin precedes _End, and
      /// default(TimeRange) leaves both at their default value.
      /// </summary>
      public TimeRange(garvito.ru.Notification.DateTime Begin, garvito.ru.Notification.DateTime _End) {
               this.Begin = Begin; 
               this._End = _End; }
} // end of type TimeRange
#endregion

} // end of module garvito.ru.ORM
