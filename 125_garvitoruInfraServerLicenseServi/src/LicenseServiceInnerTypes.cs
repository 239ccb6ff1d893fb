/*
 * Declares the structs and the extra user exceptions that LicenseService operations pass over
 * IIOP.NET: lease handles, host descriptions, key/value attributes, a byte payload wrapper, a
 * since/till pair and a combined LicenseKeyInfo summary. Each struct fixes its member order with
 * ExplicitSerializationOrderNr, and these numbers decide the CDR layout, so peers must agree on
 * them. The two exception classes follow the same pattern as LicenseFailed: each field is written
 * under a named key in GetObjectData and read back in a protected constructor.
 */
using System;
using System.Runtime.Serialization;
using Ch.Elca.Iiop;
using Ch.Elca.Iiop.Idl;


/* inner types */
namespace garvito.ru.InfraServer.LicenseService_package { 

  /// <summary>
  /// Pairs one node name with an unbounded sequence of id strings; an empty array is sent as a
  /// sequence of length zero.
  /// </summary>
  [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/LicenseService/LS_DeclineLeasesEvent:1.0")]
  [IdlStruct()]
  [ExplicitSerializationOrdered()]
  [Serializable()]
  public struct LS_DeclineLeasesEvent: IIdlEntity {

    [ExplicitSerializationOrderNr(0)]
    [StringValueAttribute()]
    [WideCharAttribute(false)]
    public string node;

    [ExplicitSerializationOrderNr(1)]
    [StringValueAttribute()]
    [WideCharAttribute(false)]
    [IdlSequenceAttribute(0)]
    public string[] ids;

    public LS_DeclineLeasesEvent(
      string node,
      string[] ids) {
      this.node = node;
      this.ids = ids;
    }

  }; // end struct LS_DeclineLeasesEvent

  /// <summary>
  /// GetLease returns this struct, and UpdateLease and Release take it back; ttl is a signed 32-bit
  /// value whose unit the struct does not state.
  /// </summary>
  [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/LicenseService/LeaseInfo:1.0")]
  [IdlStruct()]
  [ExplicitSerializationOrdered()]
  [Serializable()]
  public struct LeaseInfo: IIdlEntity {

    [ExplicitSerializationOrderNr(0)]
    [StringValueAttribute()]
    [WideCharAttribute(false)]
    public string leaseId;

    [ExplicitSerializationOrderNr(1)]
    public int ttl;

    public LeaseInfo(
      string leaseId,
      int ttl) {
      this.leaseId = leaseId;
      this.ttl = ttl;
    }

  }; // end struct LeaseInfo

  /// <summary>
  /// Probe is the only operation that declares ProbeFailed; max goes first on the wire and comment
  /// second.
  /// </summary>
  [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/LicenseService/ProbeFailed:1.0")]
  [ExplicitSerializationOrdered()]
  [SerializableAttribute()]
  public class ProbeFailed : AbstractUserException, IIdlEntity {

    [ExplicitSerializationOrderNr(0)]
    public int max;

    [ExplicitSerializationOrderNr(1)]
    [StringValueAttribute()]
    [WideCharAttribute(false)]
    public string comment;

    /// <summary>
    /// Writes max and comment under keys that the constructor below must read unchanged.
    /// </summary>
    public override void GetObjectData(SerializationInfo info, StreamingContext context) {
      base.GetObjectData(info, context);
		
        info.AddValue("max", max, typeof(int));
        info.AddValue("comment", comment, typeof(string));
    }
	
    protected ProbeFailed (SerializationInfo info, StreamingContext context) : base(info, context) {
    
      // The (int) cast unboxes the value that GetValue returns for typeof(int).
      this.max = (int)info.GetValue("max", typeof(int));
      this.comment = (string)info.GetValue("comment", typeof(string));

    }
	
    public ProbeFailed () {
      
    }
    
  }; // end exception ProbeFailed

  /// <summary>
  /// GetHostInfo returns one HostInfo, GetClusterInfo returns an array of them, and
  /// GetLicenseDocument accepts an array.
  /// </summary>
  [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/LicenseService/HostInfo:1.0")]
  [IdlStruct()]
  [ExplicitSerializationOrdered()]
  [Serializable()]
  public struct HostInfo: IIdlEntity {

    [ExplicitSerializationOrderNr(0)]
    [StringValueAttribute()]
    [WideCharAttribute(false)]
    public string osname;

    [ExplicitSerializationOrderNr(1)]
    [StringValueAttribute()]
    [WideCharAttribute(false)]
    public string hwinfo;

    public HostInfo(
      string osname,
      string hwinfo) {
      this.osname = osname;
      this.hwinfo = hwinfo;
    }

  }; // end struct HostInfo

  /// <summary>
  /// A pair of narrow strings; GetLicenseDocument takes a sequence of them, and nothing in this
  /// struct prevents duplicate keys.
  /// </summary>
  [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/LicenseService/AttributePair:1.0")]
  [IdlStruct()]
  [ExplicitSerializationOrdered()]
  [Serializable()]
  public struct AttributePair: IIdlEntity {

    [ExplicitSerializationOrderNr(0)]
    [StringValueAttribute()]
    [WideCharAttribute(false)]
    public string key;

    [ExplicitSerializationOrderNr(1)]
    [StringValueAttribute()]
    [WideCharAttribute(false)]
    public string value;

    public AttributePair(
      string key,
      string value) {
      this.key = key;
      this.value = value;
    }

  }; // end struct AttributePair

  /// <summary>
  /// DistributeLicenseKey receives its bytes wrapped in this struct, which is marshalled as a
  /// single octet sequence member.
  /// </summary>
  [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/LicenseService/DistributeArgs:1.0")]
  [IdlStruct()]
  [ExplicitSerializationOrdered()]
  [Serializable()]
  public struct DistributeArgs: IIdlEntity {

    [ExplicitSerializationOrderNr(0)]
    [IdlSequenceAttribute(0)]
    public byte[] data;

    public DistributeArgs(
      byte[] data) {
      this.data = data;
    }

  }; // end struct DistributeArgs

  /// <summary>
  /// XClusterInconsistent holds only a reason string, whereas the reason in LicenseFailed is an
  /// LF_Reason value.
  /// </summary>
  [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/LicenseService/XClusterInconsistent:1.0")]
  [ExplicitSerializationOrdered()]
  [SerializableAttribute()]
  public class XClusterInconsistent : AbstractUserException, IIdlEntity {

    [ExplicitSerializationOrderNr(0)]
    [StringValueAttribute()]
    [WideCharAttribute(false)]
    public string reason;

    public override void GetObjectData(SerializationInfo info, StreamingContext context) {
      base.GetObjectData(info, context);
		
        // Stored under "reason", the same key the constructor below reads back.
        info.AddValue("reason", reason, typeof(string));
    }
	
    protected XClusterInconsistent (SerializationInfo info, StreamingContext context) : base(info, context) {
    
      this.reason = (string)info.GetValue("reason", typeof(string));

    }
	
    public XClusterInconsistent () {
      
    }
    
  }; // end exception XClusterInconsistent

  /// <summary>
  /// Holds two 64-bit values, since followed by till; nothing here checks that since is not later
  /// than till.
  /// </summary>
  [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/LicenseService/ValidPeriod:1.0")]
  [IdlStruct()]
  [ExplicitSerializationOrdered()]
  [Serializable()]
  public struct ValidPeriod: IIdlEntity {

    [ExplicitSerializationOrderNr(0)]
    public long since;

    [ExplicitSerializationOrderNr(1)]
    public long till;

    public ValidPeriod(
      long since,
      long till) {
      this.since = since;
      this.till = till;
    }

  }; // end struct ValidPeriod

  /// <summary>
  /// Bundles values whose types match the separate results of GetProductType, IsLicenseExpiring,
  /// GetStatus and GetValidPeriod, so GetLicenseKeyInfo can return them in one call.
  /// </summary>
  [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/LicenseService/LicenseKeyInfo:1.0")]
  [IdlStruct()]
  [ExplicitSerializationOrdered()]
  [Serializable()]
  public struct LicenseKeyInfo: IIdlEntity {

    [ExplicitSerializationOrderNr(0)]
    [StringValueAttribute()]
    [WideCharAttribute(false)]
    public string SerialNumber;

    [ExplicitSerializationOrderNr(1)]
    [StringValueAttribute()]
    [WideCharAttribute(false)]
    public string ProductType;

    [ExplicitSerializationOrderNr(2)]
    public bool IsLicenseExpiring;

    [ExplicitSerializationOrderNr(3)]
    public LS_Status LSStatus;

    /// <summary>
    /// The nested ValidPeriod is marshalled inline as the fifth member, with its since and till
    /// directly after LSStatus.
    /// </summary>
    [ExplicitSerializationOrderNr(4)]
    public ValidPeriod ValidPeriod;

    /// <summary>
    /// The parameters have the same names as the fields, so the this. prefix is what makes the
    /// assignments below reach the fields rather than the parameters.
    /// </summary>
    public LicenseKeyInfo(
      string SerialNumber,
      string ProductType,
      bool IsLicenseExpiring,
      LS_Status LSStatus,
      ValidPeriod ValidPeriod) {
      this.SerialNumber = SerialNumber;
      this.ProductType = ProductType;
      this.IsLicenseExpiring = IsLicenseExpiring;
      this.LSStatus = LSStatus;
      this.ValidPeriod = ValidPeriod;
    }

  }; // end struct LicenseKeyInfo

}
