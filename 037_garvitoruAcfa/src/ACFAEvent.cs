/*
 * Defines an IDL struct carrying an event's identifier, name and timestamp, which IIOP.NET
 * marshals under the given repository ID.
 */
using System;
using System.Runtime.InteropServices;
using Ch.Elca.Iiop.Idl;
using omg.org;

namespace garvito.ru.Acfa {
  [Serializable, StructLayout(LayoutKind.Auto), ExplicitSerializationOrdered, IdlStruct,
	RepositoryIDAttribute("IDL:garvito.ru/Acfa/ACFAEvent:1.0")]
  public struct ACFAEvent : Ch.Elca.Iiop.Idl.IIdlEntity {
    /// <summary>
    /// ExplicitSerializationOrderNr fixes the wire order 0, 1, 2. Renumbering breaks compatibility
    /// with peers built from the IDL.
    /// </summary>
    [ExplicitSerializationOrderNr(0)]
    public garvito.ru.Notification.Guid Id;
    [ExplicitSerializationOrderNr(1), StringValue, WideChar(false)]
    public string EventName;
    [ExplicitSerializationOrderNr(2)]
    public garvito.ru.Notification.DateTime Timestamp;
    public ACFAEvent(garvito.ru.Notification.Guid Id, string EventName, garvito.ru.Notification.DateTime Timestamp) {
      this.Id = Id;
      this.EventName = EventName;
      this.Timestamp = Timestamp;
    }
  }
}
