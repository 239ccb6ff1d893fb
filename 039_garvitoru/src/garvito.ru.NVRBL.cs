/*
 * Declares two NVRBL value records that cross the CORBA/IIOP boundary through the Ch.Elca.Iiop
 * attributes. TimezonesEvent ties an event to a zone, a boundary and two timestamps, and
 * EventsCleanupState reports a host's cleanup state. Neither type holds logic: each constructor
 * only copies its arguments into public fields. The wire layout comes from the order numbers and
 * repository IDs, so both ends must agree on them.
 */
namespace garvito.ru {
    namespace NVRBL {
        /// <summary>
        /// Marshalled as an IDL struct under the repository ID below; the peer matches on that ID,
        /// so changing it or the namespace breaks interoperability.
        /// </summary>
        [System.Serializable]
        [Ch.Elca.Iiop.Idl.IdlStructAttribute()]
        [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/NVRBL/TimezonesEvent:1.0")]
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
        public struct TimezonesEvent : Ch.Elca.Iiop.Idl.IIdlEntity {
            /// <summary>
            /// Order numbers 0 to 5 set the field order on the wire. That order does not depend on
            /// declaration order or on the automatic memory layout, so renumbering changes the
            /// encoding.
            /// </summary>
            [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
            public garvito.ru.Notification.Guid Id;
            [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
            public garvito.ru.Notification.Guid Zone;
            [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(2)]
            public global::garvito.ru.NVRBL.TimezonesBoundary Boundary;
            [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(3)]
            public garvito.ru.Notification.DateTime Timestamp;
            [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(4)]
            public garvito.ru.Notification.DateTime GeneratedAt;
            
            /// <summary>
            /// Node is sent as a narrow IDL string, because WideCharAttribute(false) selects that
            /// over a wide string.
            /// </summary>
            [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(5)]
            [Ch.Elca.Iiop.Idl.StringValueAttribute()]
            [Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
            public string Node;
            
            public TimezonesEvent(garvito.ru.Notification.Guid Id, garvito.ru.Notification.Guid Zone, global::garvito.ru.NVRBL.TimezonesBoundary Boundary, garvito.ru.Notification.DateTime Timestamp, garvito.ru.Notification.DateTime GeneratedAt, string Node) {
                this.Id = Id;
                this.Zone = Zone;
                this.Boundary = Boundary;
                this.Timestamp = Timestamp;
                this.GeneratedAt = GeneratedAt;
                this.Node = Node;
            }
        }
        
        /// <summary>
        /// Marshalled the same way as TimezonesEvent. Host goes first as a narrow string, then
        /// Timestamp, then AutomaticMode as a boolean.
        /// </summary>
        [System.Serializable]
        [Ch.Elca.Iiop.Idl.IdlStructAttribute()]
        [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/NVRBL/EventsCleanupState:1.0")]
        [Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
        public struct EventsCleanupState : Ch.Elca.Iiop.Idl.IIdlEntity {
            [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
            [Ch.Elca.Iiop.Idl.StringValueAttribute()]
            [Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
            public string Host;
            [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
            public garvito.ru.Notification.DateTime Timestamp;
            [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(2)]
            public bool AutomaticMode;
            
            public EventsCleanupState(string Host, garvito.ru.Notification.DateTime Timestamp, bool AutomaticMode) {
                this.Host = Host;
                this.Timestamp = Timestamp;
                this.AutomaticMode = AutomaticMode;
            }
        }
    }
}
