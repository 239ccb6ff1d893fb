/*
 * Defines two CORBA IDL structs that IIOP.NET marshals over IIOP, each identified by its
 * repository ID. MeagerRayEvent pairs a list of component strings with a JsonEvent.
 * WrappedGRPCEvents carries a database name and a list of event strings. Fields go on the wire in
 * the order given by their serialization order numbers, not their declaration order.
 */
using System;
using Ch.Elca.Iiop.Idl;

namespace garvito.ru.ORM {

[Ch.Elca.Iiop.Idl.IdlStructAttribute()]
[System.SerializableAttribute()]
[System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Auto)]
[Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/ORM/MeagerRayEvent:1.0")]
[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderedAttribute()]
public struct MeagerRayEvent : Ch.Elca.Iiop.Idl.IIdlEntity {
    /// <summary>
    /// Order 0, so it is marshalled before Original. It maps to an unbounded IDL sequence of narrow
    /// strings.
    /// </summary>
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNrAttribute(0)]
    [Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
    [Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0)]
    [Ch.Elca.Iiop.Idl.StringValueAttribute()]
    public string[] Components;
    
    /// <summary>
    /// Written second, after the Components sequence.
    /// </summary>
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNrAttribute(1)]
    public JsonEvent Original;
    
    public MeagerRayEvent(string[] Components, JsonEvent Original) {
        this.Components = Components;
        this.Original = Original;
    }
}


[Ch.Elca.Iiop.Idl.IdlStructAttribute()]
[System.SerializableAttribute()]
[System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Auto)]
[Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/ORM/WrappedGRPCEvents:1.0")]
[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderedAttribute()]
public struct WrappedGRPCEvents : Ch.Elca.Iiop.Idl.IIdlEntity {
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNrAttribute(0)]
    [Ch.Elca.Iiop.Idl.StringValueAttribute()]
    [Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
    public string EventDatabaseName;
    
    /// <summary>
    /// Unlike EventDatabaseName, each element is a wide IDL wstring.
    /// </summary>
    [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNrAttribute(1)]
    [Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0)]
    [Ch.Elca.Iiop.Idl.StringValueAttribute()]
    [Ch.Elca.Iiop.Idl.WideCharAttribute(true)]
    public string[] events;
    
    public WrappedGRPCEvents(string EventDatabaseName, string[] events) {
        this.EventDatabaseName = EventDatabaseName;
        this.events = events;
    }
}

}
