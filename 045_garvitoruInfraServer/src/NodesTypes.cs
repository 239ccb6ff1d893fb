/*
 * Describes node data as IDL structs for IIOP transport, plus one user exception. PlatformInfo
 * carries operating-system strings and an open-ended list of NameValuePair entries, so extra
 * details can travel in AdditionalInfo without a new struct member. PlatformStat carries three
 * usage figures and a DiskInfo sequence. Ticket bundles a domain, node, endpoints, type, timestamp
 * and certificate in a fixed wire order. UnknownNode is an exception with no fields, identified
 * only by its type and repository ID.
 */
namespace garvito.ru.InfraServer
{
  using System;

  /// <summary>
  /// A pair of narrow strings. Nothing here stops an array from holding two entries with the same
  /// name, so a reader of such an array must choose which entry wins.
  /// </summary>
  [Serializable]
  [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Auto)]
  [global::Ch.Elca.Iiop.Idl.IdlStructAttribute()]
  [global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/NameValuePair:1.0")]
  [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
  public struct NameValuePair : global::Ch.Elca.Iiop.Idl.IIdlEntity
  {
    
    [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
    [global::Ch.Elca.Iiop.Idl.WideChar(false), global::Ch.Elca.Iiop.Idl.StringValue()]
    public string name;
    
    [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
    [global::Ch.Elca.Iiop.Idl.WideChar(false), global::Ch.Elca.Iiop.Idl.StringValue()]
    public string value;
    
    public NameValuePair(string name, string value)
    {
      this.name = name;
      this.value = value;
    }
  }
}
namespace garvito.ru.InfraServer
{
  using System;

  [Serializable]
  [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Auto)]
  [global::Ch.Elca.Iiop.Idl.IdlStructAttribute()]
  [global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/PlatformInfo:1.0")]
  [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
  public struct PlatformInfo : global::Ch.Elca.Iiop.Idl.IIdlEntity
  {
    
    [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
    [global::Ch.Elca.Iiop.Idl.WideChar(false), global::Ch.Elca.Iiop.Idl.StringValue()]
    public string OsSysName;
    
    [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
    [global::Ch.Elca.Iiop.Idl.WideChar(false), global::Ch.Elca.Iiop.Idl.StringValue()]
    public string OsRelease;
    
    [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(2)]
    [global::Ch.Elca.Iiop.Idl.WideChar(false), global::Ch.Elca.Iiop.Idl.StringValue()]
    public string OsVersion;
    
    [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(3)]
    [global::Ch.Elca.Iiop.Idl.WideChar(false), global::Ch.Elca.Iiop.Idl.StringValue()]
    public string OsMachine;
    
    /// <summary>
    /// ComputerName is the only wide string in this struct, so it can carry characters that the
    /// narrow OS fields can't.
    /// </summary>
    [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(4)]
    [global::Ch.Elca.Iiop.Idl.WideChar(true), global::Ch.Elca.Iiop.Idl.StringValue()]
    public string ComputerName;
    
    [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(5)]
    [global::Ch.Elca.Iiop.Idl.WideChar(false), global::Ch.Elca.Iiop.Idl.StringValue()]
    public string NgpVersion;
    
    /// <summary>
    /// The last member on the wire. Putting extra data here instead of adding a member leaves the
    /// struct's layout and repository ID unchanged.
    /// </summary>
    [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(6)]
    [global::Ch.Elca.Iiop.Idl.IdlSequence(0)]
    public NameValuePair[] AdditionalInfo;
    
    public PlatformInfo(string OsSysName, string OsRelease, string OsVersion, string OsMachine, string ComputerName, string NgpVersion, NameValuePair[] AdditionalInfo)
    {
      this.OsSysName = OsSysName;
      this.OsRelease = OsRelease;
      this.OsVersion = OsVersion;
      this.OsMachine = OsMachine;
      this.ComputerName = ComputerName;
      this.NgpVersion = NgpVersion;
      this.AdditionalInfo = AdditionalInfo;
    }
  }
}
namespace garvito.ru.InfraServer
{
  using System;

  [Serializable]
  [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Auto)]
  [global::Ch.Elca.Iiop.Idl.IdlStructAttribute()]
  [global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/DiskInfo:1.0")]
  [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
  public struct DiskInfo : global::Ch.Elca.Iiop.Idl.IIdlEntity
  {
    
    [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
    [global::Ch.Elca.Iiop.Idl.WideChar(true), global::Ch.Elca.Iiop.Idl.StringValue()]
    public string Name;
    
    /// <summary>
    /// Capacity and FreeSpace are 64-bit signed values. A figure such as 500,000,000,000 overflows
    /// an int but fits a long.
    /// </summary>
    [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
    public long Capacity;
    
    [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(2)]
    public long FreeSpace;
    
    public DiskInfo(string Name, long Capacity, long FreeSpace)
    {
      this.Name = Name;
      this.Capacity = Capacity;
      this.FreeSpace = FreeSpace;
    }
  }
}
namespace garvito.ru.InfraServer
{
  using System;

  [Serializable]
  [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Auto)]
  [global::Ch.Elca.Iiop.Idl.IdlStructAttribute()]
  [global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/PlatformStat:1.0")]
  [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
  public struct PlatformStat : global::Ch.Elca.Iiop.Idl.IIdlEntity
  {
    
    /// <summary>
    /// The three usage figures are plain doubles, and this struct enforces no range on them.
    /// </summary>
    [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
    public double CpuTotalUsage;
    
    [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
    public double MemTotalUsage;
    
    [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(2)]
    public double NetMaxUsage;
    
    /// <summary>
    /// A sequence whose length is independent of the three usage figures before it. Default
    /// construction leaves it null.
    /// </summary>
    [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(3)]
    [global::Ch.Elca.Iiop.Idl.IdlSequence(0)]
    public DiskInfo[] DiskInformation;
    
    public PlatformStat(double CpuTotalUsage, double MemTotalUsage, double NetMaxUsage, DiskInfo[] DiskInformation)
    {
      this.CpuTotalUsage = CpuTotalUsage;
      this.MemTotalUsage = MemTotalUsage;
      this.NetMaxUsage = NetMaxUsage;
      this.DiskInformation = DiskInformation;
    }
  }
}
namespace garvito.ru.InfraServer
{
  using System;

  [Serializable]
  [global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/UnknownNode:1.0")]
  [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
  public class UnknownNode : global::Ch.Elca.Iiop.AbstractUserException, global::Ch.Elca.Iiop.Idl.IIdlEntity
  {
    
    /// <summary>
    /// UnknownNode has no fields, so only the base exception state is written.
    /// </summary>
    public override void GetObjectData(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context)
    {
      base.GetObjectData(info, context);
    }
    
    protected UnknownNode(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
        base(info, context)
    {
    }
    
    public UnknownNode() : 
        base()
    {
    }
  }
}
namespace garvito.ru.InfraServer
{
  using System;

  /// <summary>
  /// A Ticket is compared and sent only as these six members in order; its Timestamp and
  /// Certificate are strings with no format enforced here.
  /// </summary>
  [Serializable]
  [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Auto)]
  [global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/Ticket:1.0")]
  [global::Ch.Elca.Iiop.Idl.IdlStructAttribute()]
  [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
  public struct Ticket : global::Ch.Elca.Iiop.Idl.IIdlEntity
  {
    
    [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
    [global::Ch.Elca.Iiop.Idl.WideChar(false), global::Ch.Elca.Iiop.Idl.StringValue()]
    public string Domain;
    
    [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
    [global::Ch.Elca.Iiop.Idl.WideChar(false), global::Ch.Elca.Iiop.Idl.StringValue()]
    public string Node;
    
    [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(2)]
    [global::Ch.Elca.Iiop.Idl.WideChar(false), global::Ch.Elca.Iiop.Idl.StringValue()]
    public string Endpoints;
    
    /// <summary>
    /// Type sits between two strings at position 3. Changing its order number would shift every
    /// later member on the wire.
    /// </summary>
    [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(3)]
    public ETicketType Type;
    
    [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(4)]
    [global::Ch.Elca.Iiop.Idl.WideChar(false), global::Ch.Elca.Iiop.Idl.StringValue()]
    public string Timestamp;
    
    [global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(5)]
    [global::Ch.Elca.Iiop.Idl.WideChar(false), global::Ch.Elca.Iiop.Idl.StringValue()]
    public string Certificate;
    
    /// <summary>
    /// The parameters follow the wire order, and most of them are strings, so two of them can be
    /// swapped without a compile error.
    /// </summary>
    public Ticket(string Domain, string Node, string Endpoints, ETicketType Type, string Timestamp, string Certificate)
    {
      this.Domain = Domain;
      this.Node = Node;
      this.Endpoints = Endpoints;
      this.Type = Type;
      this.Timestamp = Timestamp;
      this.Certificate = Certificate;
    }
  }
}
