/*
 * Defines the data model of the New IDL module as IIOP.NET-mapped .NET types: integer and string
 * constants held in sealed classes with private constructors, and plain structs whose fields are
 * marshalled in the order set by ExplicitSerializationOrderNr. The structs nest into one tree.
 * SConfigPacket gathers a version, a service name, a mask, main and meta configuration, and two
 * offer lists. SChangeSet groups whole packets into created, modified and removed arrays, while
 * SCommitResult and SRevisionInfo carry SIdSet identifiers. No type holds logic; every constructor
 * only assigns each argument to the field of the same name.
 */
namespace garvito.ru.InfraServer._New
{
  using System;
  using System.Runtime.InteropServices;
  using Ch.Elca.Iiop;
  using Ch.Elca.Iiop.Idl;
  
  /// <summary>
  /// Each IDL constant maps to a sealed class with a private constructor, so the value is read as
  /// the static ConstVal and no instance can be made; the repository ID ties it to the IDL
  /// definition.
  /// </summary>
  [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/New/LAUNCHER_ID_DIRECTIVE__BINARY_INCOMPATIBLE:1.0")]
  public sealed class LAUNCHER_ID_DIRECTIVE__BINARY_INCOMPATIBLE : IIdlEntity
  {
    /// <summary>
    /// StringValue with WideChar(false) marshals the constant as a narrow IDL string rather than a
    /// wstring.
    /// </summary>
    [StringValue, WideChar(false)]
    public const string ConstVal = "~BiIncompat";
    
    private LAUNCHER_ID_DIRECTIVE__BINARY_INCOMPATIBLE() { }
  }
  
  /// <summary>
  /// CONF_NONE through CONF_META_OFFERS take 0, 1, 2, 4 and 8, so each non-zero value sits in its
  /// own bit and they combine with bitwise OR; CONF_NONE is 0, so OR-ing it changes nothing and
  /// masking with it always yields zero.
  /// </summary>
  [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/New/CONF_NONE:1.0")]
  public sealed class CONF_NONE : IIdlEntity
  {
    public const int ConstVal = 0;
    
    private CONF_NONE() { }
  }
  
  [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/New/CONF_MAIN:1.0")]
  public sealed class CONF_MAIN : IIdlEntity
  {
    public const int ConstVal = 1;
    
    private CONF_MAIN() { }
  }
  
  [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/New/CONF_META:1.0")]
  public sealed class CONF_META : IIdlEntity
  {
    public const int ConstVal = 2;
    
    private CONF_META() { }
  }
  
  [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/New/CONF_OFFERS:1.0")]
  public sealed class CONF_OFFERS : IIdlEntity
  {
    public const int ConstVal = 4;
    
    private CONF_OFFERS() { }
  }
  
  [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/New/CONF_META_OFFERS:1.0")]
  public sealed class CONF_META_OFFERS : IIdlEntity
  {
    public const int ConstVal = 8;
    
    private CONF_META_OFFERS() { }
  }
  
  [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/New/CONF_ALL:1.0")]
  public sealed class CONF_ALL : IIdlEntity
  {
    /// <summary>
    /// 15 is 1 | 2 | 4 | 8, all four non-zero CONF_ bits at once; a new bit value added later would
    /// fall outside it.
    /// </summary>
    public const int ConstVal = 15;
    
    private CONF_ALL() { }
  }
  
  #region StructDef: SOffer
  /// <summary>
  /// Auto layout lets the runtime arrange fields in memory freely; the wire order comes from
  /// ExplicitSerializationOrderNr, not from memory or declaration order.
  /// </summary>
  [Serializable(), StructLayout(LayoutKind.Auto)]
  [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/New/SOffer:1.0"), IdlStructAttribute, ExplicitSerializationOrdered]
  public struct SOffer : IIdlEntity
  {
    /// <summary>
    /// Order numbers 0, 1 and 2 fix the encoding sequence; renumbering or inserting a field changes
    /// the byte layout, and peers built from the same IDL would misread it.
    /// </summary>
    [ExplicitSerializationOrderNr(0), StringValue, WideChar(false)]
    public string Name;
    [ExplicitSerializationOrderNr(1), StringValue, WideChar(false)]
    public string InterfaceName;
    /// <summary>
    /// IdlSequence(0) maps the array to an IDL sequence of CosTrading property records from the OMG
    /// trading service module.
    /// </summary>
    [ExplicitSerializationOrderNr(2), IdlSequence(0)]
    public omg.org.CosTrading._Property[] Properties;
    
    public SOffer(
      string Name,
      string InterfaceName,
      omg.org.CosTrading._Property[] Properties
    )
    {
      // Arrays are reference types, so the struct shares the caller's Properties array and later
      // changes to that array show through here.
      this.Name = Name;
      this.InterfaceName = InterfaceName;
      this.Properties = Properties;
    }
  }
  #endregion
  
  #region StructDef: SFriendlyName
  [Serializable(), StructLayout(LayoutKind.Auto)]
  [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/New/SFriendlyName:1.0"), IdlStructAttribute, ExplicitSerializationOrdered]
  public struct SFriendlyName : IIdlEntity
  {
    /// <summary>
    /// WideChar(true) sends both forms as IDL wstring, unlike the narrow strings used for
    /// identifiers elsewhere in this module.
    /// </summary>
    [ExplicitSerializationOrderNr(0), StringValue, WideChar(true)]
    public string ShortForm;
    [ExplicitSerializationOrderNr(1), StringValue, WideChar(true)]
    public string LongForm;
    
    public SFriendlyName(
      string ShortForm,
      string LongForm
    )
    {
      this.ShortForm = ShortForm;
      this.LongForm = LongForm;
    }
  }
  #endregion
  
  #region StructDef: SLogStream
  [Serializable(), StructLayout(LayoutKind.Auto)]
  [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/New/SLogStream:1.0"), IdlStructAttribute, ExplicitSerializationOrdered]
  public struct SLogStream : IIdlEntity
  {
    [ExplicitSerializationOrderNr(0)]
    public int Level;
    /// <summary>
    /// FileName is narrow text; Level is a plain int, and no range is checked here.
    /// </summary>
    [ExplicitSerializationOrderNr(1), StringValue, WideChar(false)]
    public string FileName;
    
    public SLogStream(
      int Level,
      string FileName
    )
    {
      this.Level = Level;
      this.FileName = FileName;
    }
  }
  #endregion
  
  #region StructDef: SLicensedFeature
  [Serializable(), StructLayout(LayoutKind.Auto)]
  [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/New/SLicensedFeature:1.0"), IdlStructAttribute, ExplicitSerializationOrdered]
  public struct SLicensedFeature : IIdlEntity
  {
    [ExplicitSerializationOrderNr(0), StringValue, WideChar(false)]
    public string Name;
    [ExplicitSerializationOrderNr(1)]
    public int Count;
    
    public SLicensedFeature(
      string Name,
      int Count
    )
    {
      this.Name = Name;
      this.Count = Count;
    }
  }
  #endregion
  
  #region StructDef: SPermission
  [Serializable(), StructLayout(LayoutKind.Auto)]
  [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/New/SPermission:1.0"), IdlStructAttribute, ExplicitSerializationOrdered]
  public struct SPermission : IIdlEntity
  {
    /// <summary>
    /// All four members are narrow strings taken as given; no format or emptiness is checked.
    /// </summary>
    [ExplicitSerializationOrderNr(0), StringValue, WideChar(false)]
    public string roleId;
    [ExplicitSerializationOrderNr(1), StringValue, WideChar(false)]
    public string operationId;
    [ExplicitSerializationOrderNr(2), StringValue, WideChar(false)]
    public string facility;
    [ExplicitSerializationOrderNr(3), StringValue, WideChar(false)]
    public string restrictions;
    
    public SPermission(
      string roleId,
      string operationId,
      string facility,
      string restrictions
    )
    {
      this.roleId = roleId;
      this.operationId = operationId;
      this.facility = facility;
      this.restrictions = restrictions;
    }
  }
  #endregion
  
  #region StructDef: SVersionedTemplate
  [Serializable(), StructLayout(LayoutKind.Auto)]
  [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/New/SVersionedTemplate:1.0"), IdlStructAttribute, ExplicitSerializationOrdered]
  public struct SVersionedTemplate : IIdlEntity
  {
    [ExplicitSerializationOrderNr(0), StringValue, WideChar(false)]
    public string Id;
    [ExplicitSerializationOrderNr(1), StringValue, WideChar(false)]
    public string Version;
    
    public SVersionedTemplate(
      string Id,
      string Version
    )
    {
      this.Id = Id;
      this.Version = Version;
    }
  }
  #endregion
  
  #region StructDef: STemplateAssignedInfo
  [Serializable(), StructLayout(LayoutKind.Auto)]
  [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/New/STemplateAssignedInfo:1.0"), IdlStructAttribute, ExplicitSerializationOrdered]
  public struct STemplateAssignedInfo : IIdlEntity
  {
    /// <summary>
    /// IdlSequence(0) applies to the array itself, while StringValue and WideChar(false) apply to
    /// each element, giving a sequence of narrow strings.
    /// </summary>
    [ExplicitSerializationOrderNr(0), IdlSequence(0), StringValue, WideChar(false)]
    public string[] Templates;
    [ExplicitSerializationOrderNr(1), StringValue, WideChar(false)]
    public string Guid;
    
    public STemplateAssignedInfo(
      string[] Templates,
      string Guid
    )
    {
      this.Templates = Templates;
      this.Guid = Guid;
    }
  }
  #endregion
  
  #region StructDef: STemplateAppliedInfo
  [Serializable(), StructLayout(LayoutKind.Auto)]
  [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/New/STemplateAppliedInfo:1.0"), IdlStructAttribute, ExplicitSerializationOrdered]
  public struct STemplateAppliedInfo : IIdlEntity
  {
    /// <summary>
    /// Unlike the plain string list in STemplateAssignedInfo, each applied entry pairs an Id with a
    /// Version.
    /// </summary>
    [ExplicitSerializationOrderNr(0), IdlSequence(0)]
    public SVersionedTemplate[] Templates;
    [ExplicitSerializationOrderNr(1), StringValue, WideChar(false)]
    public string Guid;
    
    public STemplateAppliedInfo(
      SVersionedTemplate[] Templates,
      string Guid
    )
    {
      this.Templates = Templates;
      this.Guid = Guid;
    }
  }
  #endregion
  
  #region StructDef: STemplateInfo
  [Serializable(), StructLayout(LayoutKind.Auto)]
  [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/New/STemplateInfo:1.0"), IdlStructAttribute, ExplicitSerializationOrdered]
  public struct STemplateInfo : IIdlEntity
  {
    /// <summary>
    /// Both members are structs embedded by value, so default(STemplateInfo) holds two default
    /// structs whose strings and arrays are null.
    /// </summary>
    [ExplicitSerializationOrderNr(0)]
    public STemplateAssignedInfo Assigned;
    [ExplicitSerializationOrderNr(1)]
    public STemplateAppliedInfo Applied;
    
    public STemplateInfo(
      STemplateAssignedInfo Assigned,
      STemplateAppliedInfo Applied
    )
    {
      this.Assigned = Assigned;
      this.Applied = Applied;
    }
  }
  #endregion
  
  #region StructDef: SMetaConfig
  [Serializable(), StructLayout(LayoutKind.Auto)]
  [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/New/SMetaConfig:1.0"), IdlStructAttribute, ExplicitSerializationOrdered]
  public struct SMetaConfig : IIdlEntity
  {
    [ExplicitSerializationOrderNr(0)]
    public EStartupType StartupType;
    [ExplicitSerializationOrderNr(1), StringValue, WideChar(false)]
    public string LauncherId;
    [ExplicitSerializationOrderNr(2)]
    public SFriendlyName FriendlyName;
    /// <summary>
    /// The two IdlSequence attributes mark both levels of the jagged array as sequences, so each
    /// dependency is itself a sequence of CosNaming name components.
    /// </summary>
    [ExplicitSerializationOrderNr(3), IdlSequence(1), IdlSequence(0)]
    public omg.org.CosNaming.NameComponent[][] Dependencies;
    [ExplicitSerializationOrderNr(4)]
    public int LogInheritance;
    [ExplicitSerializationOrderNr(5), IdlSequence(0)]
    public SLogStream[] LogStreams;
    [ExplicitSerializationOrderNr(6), IdlSequence(0)]
    public SLicensedFeature[] LicensedFeatures;
    [ExplicitSerializationOrderNr(7), IdlSequence(0)]
    public SPermission[] AccessControlList;
    /// <summary>
    /// As with the other string arrays, the sequence marking covers the array and the narrow-string
    /// marking covers each element.
    /// </summary>
    [ExplicitSerializationOrderNr(8), IdlSequence(0), StringValue, WideChar(false)]
    public string[] GroupMembershipList;
    [ExplicitSerializationOrderNr(9)]
    public int Version;
    /// <summary>
    /// Template is embedded by value, so copying SMetaConfig also copies its nested STemplateInfo,
    /// but the arrays inside stay shared.
    /// </summary>
    [ExplicitSerializationOrderNr(10)]
    public STemplateInfo Template;
    
    /// <summary>
    /// Parameters follow serialization numbers 0 to 10 in order, so positional calls line up with
    /// the wire layout; struct arguments are copied, and array arguments are shared by reference.
    /// </summary>
    public SMetaConfig(
      EStartupType StartupType,
      string LauncherId,
      SFriendlyName FriendlyName,
      omg.org.CosNaming.NameComponent[][] Dependencies,
      int LogInheritance,
      SLogStream[] LogStreams,
      SLicensedFeature[] LicensedFeatures,
      SPermission[] AccessControlList,
      string[] GroupMembershipList,
      int Version,
      STemplateInfo Template
    )
    {
      this.StartupType = StartupType;
      this.LauncherId = LauncherId;
      this.FriendlyName = FriendlyName;
      this.Dependencies = Dependencies;
      this.LogInheritance = LogInheritance;
      this.LogStreams = LogStreams;
      this.LicensedFeatures = LicensedFeatures;
      this.AccessControlList = AccessControlList;
      this.GroupMembershipList = GroupMembershipList;
      this.Version = Version;
      this.Template = Template;
    }
  }
  #endregion
  
  #region StructDef: SIdSet
  [Serializable(), StructLayout(LayoutKind.Auto)]
  [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/New/SIdSet:1.0"), IdlStructAttribute, ExplicitSerializationOrdered]
  public struct SIdSet : IIdlEntity
  {
    [ExplicitSerializationOrderNr(0), StringValue, WideChar(false)]
    public string Id;
    /// <summary>
    /// Id is text and Number an int; both are sent together as one unit.
    /// </summary>
    [ExplicitSerializationOrderNr(1)]
    public int Number;
    
    public SIdSet(
      string Id,
      int Number
    )
    {
      this.Id = Id;
      this.Number = Number;
    }
  }
  #endregion
  
  #region StructDef: SMainConfig
  [Serializable(), StructLayout(LayoutKind.Auto)]
  [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/New/SMainConfig:1.0"), IdlStructAttribute, ExplicitSerializationOrdered]
  public struct SMainConfig : IIdlEntity
  {
    [ExplicitSerializationOrderNr(0), StringValue, WideChar(false)]
    public string ContentType;
    [ExplicitSerializationOrderNr(1), StringValue, WideChar(false)]
    public string Charset;
    /// <summary>
    /// Byte[] with IdlSequence(0) maps to a sequence of octets, so Data travels as raw bytes;
    /// ContentType and Charset travel beside it, and nothing here decodes Data with them.
    /// </summary>
    [ExplicitSerializationOrderNr(2), IdlSequence(0)]
    public byte[] Data;
    
    public SMainConfig(
      string ContentType,
      string Charset,
      byte[] Data
    )
    {
      this.ContentType = ContentType;
      this.Charset = Charset;
      this.Data = Data;
    }
  }
  #endregion
  
  #region StructDef: SPacketVersion
  [Serializable(), StructLayout(LayoutKind.Auto)]
  [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/New/SPacketVersion:1.0"), IdlStructAttribute, ExplicitSerializationOrdered]
  public struct SPacketVersion : IIdlEntity
  {
    /// <summary>
    /// A single-string struct gives packet versions their own IDL type instead of a bare string.
    /// </summary>
    [ExplicitSerializationOrderNr(0), StringValue, WideChar(false)]
    public string Id;
    
    public SPacketVersion(
      string Id
    )
    {
      this.Id = Id;
    }
  }
  #endregion
  
  #region StructDef: SConfigPacket
  [Serializable(), StructLayout(LayoutKind.Auto)]
  [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/New/SConfigPacket:1.0"), IdlStructAttribute, ExplicitSerializationOrdered]
  public struct SConfigPacket : IIdlEntity
  {
    [ExplicitSerializationOrderNr(0)]
    public SPacketVersion Version;
    /// <summary>
    /// ServiceName is a single sequence of CosNaming name components, one path, unlike the jagged
    /// Dependencies in SMetaConfig.
    /// </summary>
    [ExplicitSerializationOrderNr(1), IdlSequence(0)]
    public omg.org.CosNaming.NameComponent[] ServiceName;
    /// <summary>
    /// Mask is a plain int with no type tie to the CONF_ constants, and nothing here checks its
    /// value.
    /// </summary>
    [ExplicitSerializationOrderNr(2)]
    public int Mask;
    /// <summary>
    /// As struct members, Main and Meta can never be null; an unset one is a default struct with
    /// null strings and arrays.
    /// </summary>
    [ExplicitSerializationOrderNr(3)]
    public SMainConfig Main;
    [ExplicitSerializationOrderNr(4)]
    public SMetaConfig Meta;
    /// <summary>
    /// Offers and MetaOffers use the same SOffer type and differ only by field order number.
    /// </summary>
    [ExplicitSerializationOrderNr(5), IdlSequence(0)]
    public SOffer[] Offers;
    [ExplicitSerializationOrderNr(6), IdlSequence(0)]
    public SOffer[] MetaOffers;
    
    public SConfigPacket(
      SPacketVersion Version,
      omg.org.CosNaming.NameComponent[] ServiceName,
      int Mask,
      SMainConfig Main,
      SMetaConfig Meta,
      SOffer[] Offers,
      SOffer[] MetaOffers
    )
    {
      this.Version = Version;
      this.ServiceName = ServiceName;
      this.Mask = Mask;
      this.Main = Main;
      this.Meta = Meta;
      this.Offers = Offers;
      this.MetaOffers = MetaOffers;
    }
  }
  #endregion
  
  #region StructDef: SConfigPacketInfo
  [Serializable(), StructLayout(LayoutKind.Auto)]
  [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/New/SConfigPacketInfo:1.0"), IdlStructAttribute, ExplicitSerializationOrdered]
  public struct SConfigPacketInfo : IIdlEntity
  {
    /// <summary>
    /// These two fields repeat the first two of SConfigPacket with the same types, identifying a
    /// packet without its configuration bodies.
    /// </summary>
    [ExplicitSerializationOrderNr(0)]
    public SPacketVersion Version;
    [ExplicitSerializationOrderNr(1), IdlSequence(0)]
    public omg.org.CosNaming.NameComponent[] ServiceName;
    
    public SConfigPacketInfo(
      SPacketVersion Version,
      omg.org.CosNaming.NameComponent[] ServiceName
    )
    {
      this.Version = Version;
      this.ServiceName = ServiceName;
    }
  }
  #endregion
  
  #region StructDef: SCommitResult
  [Serializable(), StructLayout(LayoutKind.Auto)]
  [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/New/SCommitResult:1.0"), IdlStructAttribute, ExplicitSerializationOrdered]
  public struct SCommitResult : IIdlEntity
  {
    /// <summary>
    /// Field order is flag, then SIdSet, then the packet list; the bool maps to an IDL boolean.
    /// </summary>
    [ExplicitSerializationOrderNr(0)]
    public bool IsSyncDeferred;
    [ExplicitSerializationOrderNr(1)]
    public SIdSet RepoRevision;
    [ExplicitSerializationOrderNr(2), IdlSequence(0)]
    public SConfigPacketInfo[] ChangedPackets;
    
    public SCommitResult(
      bool IsSyncDeferred,
      SIdSet RepoRevision,
      SConfigPacketInfo[] ChangedPackets
    )
    {
      this.IsSyncDeferred = IsSyncDeferred;
      this.RepoRevision = RepoRevision;
      this.ChangedPackets = ChangedPackets;
    }
  }
  #endregion
  
  #region StructDef: STagRevisionPair
  [Serializable(), StructLayout(LayoutKind.Auto)]
  [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/New/STagRevisionPair:1.0"), IdlStructAttribute, ExplicitSerializationOrdered]
  public struct STagRevisionPair : IIdlEntity
  {
    /// <summary>
    /// Tag and Id are both narrow strings; nothing here links Tag to the Tags list in
    /// SRevisionInfo.
    /// </summary>
    [ExplicitSerializationOrderNr(0), StringValue, WideChar(false)]
    public string Tag;
    [ExplicitSerializationOrderNr(1), StringValue, WideChar(false)]
    public string Id;
    
    public STagRevisionPair(
      string Tag,
      string Id
    )
    {
      this.Tag = Tag;
      this.Id = Id;
    }
  }
  #endregion
  
  #region StructDef: SRevisionInfo
  [Serializable(), StructLayout(LayoutKind.Auto)]
  [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/New/SRevisionInfo:1.0"), IdlStructAttribute, ExplicitSerializationOrdered]
  public struct SRevisionInfo : IIdlEntity
  {
    [ExplicitSerializationOrderNr(0)]
    public SIdSet IdSet;
    /// <summary>
    /// Comment is the only wide string in this struct; Timestamp stays narrow text and is not
    /// parsed into a date here.
    /// </summary>
    [ExplicitSerializationOrderNr(1), StringValue, WideChar(true)]
    public string Comment;
    [ExplicitSerializationOrderNr(2), StringValue, WideChar(false)]
    public string Timestamp;
    [ExplicitSerializationOrderNr(3), IdlSequence(0), StringValue, WideChar(false)]
    public string[] Tags;
    /// <summary>
    /// A struct cannot contain itself directly, but an array is a reference, so Parents can nest
    /// SRevisionInfo values to any depth; null or empty ends the chain.
    /// </summary>
    [ExplicitSerializationOrderNr(4), IdlSequence(0)]
    public SRevisionInfo[] Parents;
    
    public SRevisionInfo(
      SIdSet IdSet,
      string Comment,
      string Timestamp,
      string[] Tags,
      SRevisionInfo[] Parents
    )
    {
      this.IdSet = IdSet;
      this.Comment = Comment;
      this.Timestamp = Timestamp;
      this.Tags = Tags;
      this.Parents = Parents;
    }
  }
  #endregion
  
  #region StructDef: SChangeSet
  [Serializable(), StructLayout(LayoutKind.Auto)]
  [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/New/SChangeSet:1.0"), IdlStructAttribute, ExplicitSerializationOrdered]
  public struct SChangeSet : IIdlEntity
  {
    /// <summary>
    /// Each list holds whole SConfigPacket values, not just their identifying info;
    /// default(SChangeSet) leaves all three arrays null.
    /// </summary>
    [ExplicitSerializationOrderNr(0), IdlSequence(0)]
    public SConfigPacket[] Created;
    [ExplicitSerializationOrderNr(1), IdlSequence(0)]
    public SConfigPacket[] Modified;
    [ExplicitSerializationOrderNr(2), IdlSequence(0)]
    public SConfigPacket[] Removed;
    
    public SChangeSet(
      SConfigPacket[] Created,
      SConfigPacket[] Modified,
      SConfigPacket[] Removed
    )
    {
      this.Created = Created;
      this.Modified = Modified;
      this.Removed = Removed;
    }
  }
  #endregion
}
