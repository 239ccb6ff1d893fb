/*
 * Declares two IDL struct types that IIOP.NET marshals: MMSource describes one source and its
 * usage, and MMContext groups a name, an id, a sequence of sources and a sequence of Setting
 * values. Arrays of MMContext are what Session.Start receives. Fields go on the wire in the order
 * given by ExplicitSerializationOrderNr, so those numbers must match the IDL struct declaration.
 */
using System;
using Ch.Elca.Iiop.Idl;
using Ch.Elca.Iiop.Marshalling;
using System.Runtime.InteropServices;
using Ch.Elca.Iiop;
using Ch.Elca.Iiop.MessageHandling;
using Ch.Elca.Iiop.Services;
using omg.org.CORBA;
using Ch.Elca.Iiop.Util;
using garvito.ru.MMSS.Export.Session_package;

//
// IDL:garvito.ru/MMSS/Export/MMSource:1.0
//

namespace garvito.ru.MMSS.Export {
  [Serializable]
  [StructLayout (LayoutKind.Auto)]
  [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/MMSS/Export/MMSource:1.0")]
  [Ch.Elca.Iiop.Idl.IdlStructAttribute()]
  [Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]

  public struct MMSource : Ch.Elca.Iiop.Idl.IIdlEntity {
    /// <summary>
    /// This is a narrow IDL string (WideChar false), unlike the wide strings in MMContext. Flipping
    /// the flag changes the CDR encoding the peer expects.
    /// </summary>
    [ExplicitSerializationOrderNr(0)]
    [StringValueAttribute()]
    [WideCharAttribute(false)]public System.String Origin;
    [ExplicitSerializationOrderNr(1)]
    [StringValueAttribute()]
    [WideCharAttribute(false)]public System.String Storage;
    /// <summary>
    /// The enum is sent as its ordinal, so USUAL travels as 0 and TRACK as 2.
    /// </summary>
    [ExplicitSerializationOrderNr(2)]public garvito.ru.MMSS.Export.ESourceUsage Usage;

    public MMSource(System.String Origin, System.String Storage, garvito.ru.MMSS.Export.ESourceUsage Usage) {
      this.Origin = Origin;
      this.Storage = Storage;
      this.Usage = Usage;
    }
  }
}

//
// IDL:garvito.ru/MMSS/Export/MMContext:1.0
//

namespace garvito.ru.MMSS.Export {
  [Serializable]
  [StructLayout (LayoutKind.Auto)]
  [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/MMSS/Export/MMContext:1.0")]
  [Ch.Elca.Iiop.Idl.IdlStructAttribute()]
  [Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]

  public struct MMContext : Ch.Elca.Iiop.Idl.IIdlEntity {
    [ExplicitSerializationOrderNr(0)]
    [StringValueAttribute()]
    [WideCharAttribute(true)]public System.String Name;
    [ExplicitSerializationOrderNr(1)]
    [StringValueAttribute()]
    [WideCharAttribute(true)]public System.String Id;
    /// <summary>
    /// Both sequences are unbounded (bound 0). An empty array goes out as a sequence of length
    /// zero.
    /// </summary>
    [ExplicitSerializationOrderNr(2)]
    [IdlSequenceAttribute(0L)]public garvito.ru.MMSS.Export.MMSource[] Sources;
    [ExplicitSerializationOrderNr(3)]
    [IdlSequenceAttribute(0L)]public garvito.ru.MMSS.Export.Setting[] Settings;

    public MMContext(System.String Name, System.String Id, garvito.ru.MMSS.Export.MMSource[] Sources, garvito.ru.MMSS.Export.Setting[] Settings) {
      this.Name = Name;
      this.Id = Id;
      this.Sources = Sources;
      this.Settings = Settings;
    }
  }
}
