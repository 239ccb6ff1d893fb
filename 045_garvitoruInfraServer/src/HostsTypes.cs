/*
 * Describes system-integrity results and host status as IDL structs that are marshalled over IIOP.
 * The integrity data nests three levels deep. SystemIntegrityStatus holds an overall state and a
 * sequence of per-component SystemIntegrityManifestStatus entries, and each of those holds a
 * sequence of SystemIntegrityFileError entries. HostStatus carries a host's names, its current and
 * previous state, several strings and only the summary integrity state, not the nested tree.
 * ObjName pairs a narrow name with a wide friendly name.
 */
namespace garvito.ru.InfraServer
{
  using System;

  /// <summary>
  /// Auto layout lets the runtime arrange the fields in memory as it chooses. The order on the wire
  /// comes only from the ExplicitSerializationOrderNr values, so those numbers must stay in step
  /// with the IDL member order for both ends to agree.
  /// </summary>
  [Serializable]
  [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Auto)]
  [global::Ch.Elca.Iiop.Idl.IdlStructAttribute()]
  [global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/SystemIntegrityFileError:1.0")]
  [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
  public struct SystemIntegrityFileError : global::Ch.Elca.Iiop.Idl.IIdlEntity
  {
    
    [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
    [global::Ch.Elca.Iiop.Idl.WideChar(false), global::Ch.Elca.Iiop.Idl.StringValue()]
    public string FileName;
    
    [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
    public ESystemIntegrityFileError _Error;
    
    /// <summary>
    /// Assigns the arguments as given, with no checks, so a null FileName is stored as null.
    /// </summary>
    public SystemIntegrityFileError(string FileName, ESystemIntegrityFileError _Error)
    {
      this.FileName = FileName;
      this._Error = _Error;
    }
  }
}
namespace garvito.ru.InfraServer
{
  using System;

  /// <summary>
  /// FilesChecked and FileErrors are set independently, and nothing derives one from the other. For
  /// example, a component could report FilesChecked 120 with two entries in FileErrors.
  /// </summary>
  [Serializable]
  [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Auto)]
  [global::Ch.Elca.Iiop.Idl.IdlStructAttribute()]
  [global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/SystemIntegrityManifestStatus:1.0")]
  [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
  public struct SystemIntegrityManifestStatus : global::Ch.Elca.Iiop.Idl.IIdlEntity
  {
    
    [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
    [global::Ch.Elca.Iiop.Idl.WideChar(false), global::Ch.Elca.Iiop.Idl.StringValue()]
    public string ComponentName;
    
    [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
    public ESystemIntegrityManifestState ManifestState;
    
    /// <summary>
    /// Marshalled as an IDL sequence. An empty array sends zero elements. A struct created with
    /// default instead of the constructor holds null here.
    /// </summary>
    [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(2)]
    [global::Ch.Elca.Iiop.Idl.IdlSequence(0)]
    public SystemIntegrityFileError[] FileErrors;
    
    /// <summary>
    /// A 32-bit int, so it can't represent counts above 2,147,483,647.
    /// </summary>
    [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(3)]
    public int FilesChecked;
    
    public SystemIntegrityManifestStatus(string ComponentName, ESystemIntegrityManifestState ManifestState, SystemIntegrityFileError[] FileErrors, int FilesChecked)
    {
      this.ComponentName = ComponentName;
      this.ManifestState = ManifestState;
      this.FileErrors = FileErrors;
      this.FilesChecked = FilesChecked;
    }
  }
}
namespace garvito.ru.InfraServer
{
  using System;

  /// <summary>
  /// The top of the nested integrity result: one State plus every component's manifest status.
  /// </summary>
  [Serializable]
  [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Auto)]
  [global::Ch.Elca.Iiop.Idl.IdlStructAttribute()]
  [global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/SystemIntegrityStatus:1.0")]
  [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
  public struct SystemIntegrityStatus : global::Ch.Elca.Iiop.Idl.IIdlEntity
  {
    
    [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
    public ESystemIntegrityState State;
    
    /// <summary>
    /// Each element carries its own FileErrors array, so a deep copy or a size estimate must walk
    /// both levels.
    /// </summary>
    [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
    [global::Ch.Elca.Iiop.Idl.IdlSequence(0)]
    public SystemIntegrityManifestStatus[] Manifests;
    
    public SystemIntegrityStatus(ESystemIntegrityState State, SystemIntegrityManifestStatus[] Manifests)
    {
      this.State = State;
      this.Manifests = Manifests;
    }
  }
}
namespace garvito.ru.InfraServer
{
  using System;

  /// <summary>
  /// Eleven members with order numbers 0 through 10. State and PrevState share the EHostState type,
  /// so one message can carry a state change as a pair. Timestamp is a plain string, so sender and
  /// receiver must agree on its format themselves.
  /// </summary>
  [Serializable]
  [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Auto)]
  [global::Ch.Elca.Iiop.Idl.IdlStructAttribute()]
  [global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/HostStatus:1.0")]
  [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
  public struct HostStatus : global::Ch.Elca.Iiop.Idl.IIdlEntity
  {
    
    [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
    [global::Ch.Elca.Iiop.Idl.WideChar(false), global::Ch.Elca.Iiop.Idl.StringValue()]
    public string Source;
    
    [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
    [global::Ch.Elca.Iiop.Idl.WideChar(false), global::Ch.Elca.Iiop.Idl.StringValue()]
    public string HostName;
    
    [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(2)]
    [global::Ch.Elca.Iiop.Idl.WideChar(false), global::Ch.Elca.Iiop.Idl.StringValue()]
    public string DomainName;
    
    [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(3)]
    public EHostState State;
    
    [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(4)]
    public EHostState PrevState;
    
    [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(5)]
    [global::Ch.Elca.Iiop.Idl.WideChar(false), global::Ch.Elca.Iiop.Idl.StringValue()]
    public string Timestamp;
    
    [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(6)]
    [global::Ch.Elca.Iiop.Idl.WideChar(false), global::Ch.Elca.Iiop.Idl.StringValue()]
    public string Endpoints;
    
    [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(7)]
    [global::Ch.Elca.Iiop.Idl.WideChar(false), global::Ch.Elca.Iiop.Idl.StringValue()]
    public string NativeBLEndpoints;
    
    [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(8)]
    [global::Ch.Elca.Iiop.Idl.WideChar(false), global::Ch.Elca.Iiop.Idl.StringValue()]
    public string Certificate;
    
    [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(9)]
    [global::Ch.Elca.Iiop.Idl.WideChar(false), global::Ch.Elca.Iiop.Idl.StringValue()]
    public string SharedDBRevision;
    
    /// <summary>
    /// Holds only the summary ESystemIntegrityState. The per-manifest detail lives in
    /// SystemIntegrityStatus, not here.
    /// </summary>
    [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(10)]
    public ESystemIntegrityState SystemIntegrity;
    
    /// <summary>
    /// The arguments follow the wire order. Many adjacent parameters are strings, so swapping two
    /// of them, such as HostName and DomainName, compiles without error and sends the values in the
    /// wrong fields.
    /// </summary>
    public HostStatus(string Source, string HostName, string DomainName, EHostState State, EHostState PrevState, string Timestamp, string Endpoints, string NativeBLEndpoints, string Certificate, string SharedDBRevision, ESystemIntegrityState SystemIntegrity)
    {
      this.Source = Source;
      this.HostName = HostName;
      this.DomainName = DomainName;
      this.State = State;
      this.PrevState = PrevState;
      this.Timestamp = Timestamp;
      this.Endpoints = Endpoints;
      this.NativeBLEndpoints = NativeBLEndpoints;
      this.Certificate = Certificate;
      this.SharedDBRevision = SharedDBRevision;
      this.SystemIntegrity = SystemIntegrity;
    }
  }
}
namespace garvito.ru.InfraServer
{
  using System;

  [Serializable]
  [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Auto)]
  [global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/ObjName:1.0")]
  [global::Ch.Elca.Iiop.Idl.IdlStructAttribute()]
  [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
  public struct ObjName : global::Ch.Elca.Iiop.Idl.IIdlEntity
  {
    
    [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
    [global::Ch.Elca.Iiop.Idl.WideChar(false), global::Ch.Elca.Iiop.Idl.StringValue()]
    public string Name;
    
    /// <summary>
    /// WideChar(true) marshals FriendlyName as an IDL wstring, while Name is a narrow string. Only
    /// FriendlyName can hold characters outside the narrow character set.
    /// </summary>
    [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
    [global::Ch.Elca.Iiop.Idl.WideChar(true), global::Ch.Elca.Iiop.Idl.StringValue()]
    public string FriendlyName;
    
    public ObjName(string Name, string FriendlyName)
    {
      this.Name = Name;
      this.FriendlyName = FriendlyName;
    }
  }
}
