/*
 * Defines three IDL structs that the IIOP.NET runtime marshals as CORBA values under the
 * repository IDs in their attributes: a 64-bit synchronization counter, a detector event and a
 * timezone event. Each field carries an explicit order number, and the marshaller writes fields in
 * that order, so peers decoding the same repository ID depend on these numbers. The Guid and
 * DateTime fields use the Notification namespace's types, not the System ones.
 */
using System;using System.Runtime.CompilerServices;using Ch.Elca.Iiop.Idl;using garvito.ru.Notification;using scg = System.Collections.Generic;namespace garvito.ru.NVRBL {
  [Serializable()]
  [IdlStruct()]
  [ExplicitSerializationOrdered()]
  [RepositoryID("IDL:garvito.ru/NVRBL/EventsSynchronization:1.0")]
  public partial struct EventsSynchronization : Ch.Elca.Iiop.Idl.IIdlEntity {
    /// <summary>
    /// Counter is a C# long, so it maps to a 64-bit IDL long long on the wire.
    /// </summary>
    [ExplicitSerializationOrderNr(0)]
    public long Counter;
    public EventsSynchronization(long Counter) {
      this.Counter = Counter;
    }
  }
  
  [Serializable()]
  [IdlStruct()]
  [ExplicitSerializationOrdered()]
  [RepositoryID("IDL:garvito.ru/NVRBL/GuiDetectorEvent:1.0")]
  public partial struct GuiDetectorEvent : Ch.Elca.Iiop.Idl.IIdlEntity {
    /// <summary>
    /// Id at position 0 is the first field on the wire; inserting a field before it or renumbering
    /// shifts every later field for the peer.
    /// </summary>
    [ExplicitSerializationOrderNr(0)]
    public garvito.ru.Notification.Guid Id;
  
    /// <summary>
    /// Data is the only wide-character string in this struct, so it is sent as an IDL wstring while
    /// Source and DetectorEngine go as narrow strings.
    /// </summary>
    [ExplicitSerializationOrderNr(1)]
    [WideChar(true)]
    [StringValue()]
    public String Data;
  
    [ExplicitSerializationOrderNr(2)]
    [WideChar(false)]
    [StringValue()]
    public String Source;
  
    [ExplicitSerializationOrderNr(3)]
    [WideChar(false)]
    [StringValue()]
    public String DetectorEngine;
  
    /// <summary>
    /// DetectorUnit is a C# int, so it travels as a 32-bit IDL long.
    /// </summary>
    [ExplicitSerializationOrderNr(4)]
    public int DetectorUnit;
  
    [ExplicitSerializationOrderNr(5)]
    public garvito.ru.Notification.DateTime Timestamp;
    public GuiDetectorEvent(garvito.ru.Notification.Guid Id, String Data, String Source, String DetectorEngine, int DetectorUnit, garvito.ru.Notification.DateTime Timestamp) {
      this.Id = Id;
      this.Data = Data;
      this.Source = Source;
      this.DetectorEngine = DetectorEngine;
      this.DetectorUnit = DetectorUnit;
      this.Timestamp = Timestamp;
    }
  }
  
  [Serializable()]
  [IdlStruct()]
  [ExplicitSerializationOrdered()]
  [RepositoryID("IDL:garvito.ru/NVRBL/GuiTimezoneEvent:1.0")]
  public partial struct GuiTimezoneEvent : Ch.Elca.Iiop.Idl.IIdlEntity {
    [ExplicitSerializationOrderNr(0)]
    public garvito.ru.Notification.Guid Id;
  
    /// <summary>
    /// Unlike GuiDetectorEvent, Data here is marked narrow, so the same-named field uses a
    /// different string encoding in the two structs.
    /// </summary>
    [ExplicitSerializationOrderNr(1)]
    [WideChar(false)]
    [StringValue()]
    public String Data;
  
    [ExplicitSerializationOrderNr(2)]
    [WideChar(false)]
    [StringValue()]
    public String Source;
  
    [ExplicitSerializationOrderNr(3)]
    public garvito.ru.Notification.Guid Timezone;
  
    [ExplicitSerializationOrderNr(4)]
    public garvito.ru.Notification.DateTime Timestamp;
    public GuiTimezoneEvent(garvito.ru.Notification.Guid Id, String Data, String Source, garvito.ru.Notification.Guid Timezone, garvito.ru.Notification.DateTime Timestamp) {
      this.Id = Id;
      this.Data = Data;
      this.Source = Source;
      this.Timezone = Timezone;
      this.Timestamp = Timestamp;
    }
  }
}
