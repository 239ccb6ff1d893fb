/*
 * Declares the remote LicenseService interface as mapped by IIOP.NET, together with its user
 * exceptions InvalidArgument and LicenseFailed. Each method names its IDL operation and lists the
 * user exceptions it may raise for remote calls. The lease methods chain by value: GetLease
 * returns a LeaseInfo that a caller can pass to UpdateLease or Release, and all three carry an
 * auth string in both directions. Each exception class writes named values in GetObjectData, and
 * its protected constructor reads them back.
 */
using System;
using System.Runtime.Serialization;
using Ch.Elca.Iiop;
using Ch.Elca.Iiop.Idl;

/* inner types */
namespace garvito.ru.InfraServer.LicenseService_package { 

  /// <summary>
  /// InvalidArgument has no data members, so only its type and repository ID set it apart from the
  /// other user exceptions.
  /// </summary>
  [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/LicenseService/InvalidArgument:1.0")]
  [ExplicitSerializationOrdered()]
  [SerializableAttribute()]
  public class InvalidArgument : AbstractUserException, IIdlEntity {
    /// <summary>
    /// Adds nothing beyond the base state because the class has no fields of its own.
    /// </summary>
    public override void GetObjectData(SerializationInfo info, StreamingContext context) {
      base.GetObjectData(info, context);
    }
    /// <summary>
    /// Deserialization constructor that the .NET serialization runtime calls to restore the
    /// exception from a SerializationInfo.
    /// </summary>
    protected InvalidArgument (SerializationInfo info, StreamingContext context) : base(info, context) {
    }
    public InvalidArgument () {
    }
  };

}

namespace garvito.ru.InfraServer {
  /* constants */
  /* typedefs */
  /* interfaces */
  [InterfaceTypeAttribute(IdlTypeInterface.ConcreteInterface)]
  [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/LicenseService:1.0")]
  public interface LicenseService: Participant, IIdlEntity {

    /// <summary>
    /// The result is mapped as a narrow IDL string; either declared exception may be raised in
    /// place of a value.
    /// </summary>
    [ThrowsIdlExceptionAttribute(typeof(LicenseService_package.InvalidArgument))]
    [ThrowsIdlExceptionAttribute(typeof(LicenseService_package.LicenseFailed))]
    [FromIdlNameAttribute("GetLicenseID")]
    [return : StringValueAttribute()]
    [return: WideCharAttribute(false)]
      string GetLicenseID();

    [ThrowsIdlExceptionAttribute(typeof(LicenseService_package.InvalidArgument))]
    [ThrowsIdlExceptionAttribute(typeof(LicenseService_package.LicenseFailed))]
    [FromIdlNameAttribute("GetProductType")]
    [return: WideCharAttribute(false)]
    [return : StringValueAttribute()]
      string GetProductType();

    /// <summary>
    /// Probe returns nothing, so a refusal shows only as one of three exceptions; ProbeFailed
    /// carries a max count and a comment.
    /// </summary>
    [ThrowsIdlExceptionAttribute(typeof(LicenseService_package.InvalidArgument))]
    [ThrowsIdlExceptionAttribute(typeof(LicenseService_package.LicenseFailed))]
    [ThrowsIdlExceptionAttribute(typeof(LicenseService_package.ProbeFailed))]
    [FromIdlNameAttribute("Probe")]
    void Probe(
      [StringValueAttribute()]
      [WideCharAttribute(false)]
      string objectType,
      int count);

    /// <summary>
    /// Neither restriction query declares user exceptions, and IdlSequenceAttribute(0) marks each
    /// returned array as an unbounded sequence.
    /// </summary>
    [FromIdlNameAttribute("GetAvailableRestrictions")]
    [return : IdlSequenceAttribute(0)]
    LicenseService_package.Restriction[] GetAvailableRestrictions();

    [FromIdlNameAttribute("GetLicenseRestrictions")]
    [return : IdlSequenceAttribute(0)]
    LicenseService_package.Restriction[] GetLicenseRestrictions();

    /// <summary>
    /// auth is declared ref, so it is marshalled as an inout parameter: the caller's value goes
    /// out, and on return the variable holds the value the server sent back.
    /// </summary>
    [ThrowsIdlExceptionAttribute(typeof(LicenseService_package.InvalidArgument))]
    [ThrowsIdlExceptionAttribute(typeof(LicenseService_package.LicenseFailed))]
    [FromIdlNameAttribute("GetLease")]
    LicenseService_package.LeaseInfo GetLease(
      [StringValueAttribute()]
      [WideCharAttribute(false)]
      string nodeName,
      [StringValueAttribute()]
      [WideCharAttribute(false)]
      string leaseId,
      [StringValueAttribute()]
      [WideCharAttribute(false)]
      string objectType,
      int count,
      [StringValueAttribute()]
      [WideCharAttribute(false)]
      ref string auth);

    /// <summary>
    /// The lease argument is a struct passed by value, so the caller's copy is not changed; the
    /// renewed data comes only from the returned LeaseInfo.
    /// </summary>
    [ThrowsIdlExceptionAttribute(typeof(LicenseService_package.InvalidArgument))]
    [ThrowsIdlExceptionAttribute(typeof(LicenseService_package.LicenseFailed))]
    [FromIdlNameAttribute("UpdateLease")]
    LicenseService_package.LeaseInfo UpdateLease(
      LicenseService_package.LeaseInfo lease,
      [WideCharAttribute(false)]
      [StringValueAttribute()]
      ref string auth);

    [ThrowsIdlExceptionAttribute(typeof(LicenseService_package.InvalidArgument))]
    [ThrowsIdlExceptionAttribute(typeof(LicenseService_package.LicenseFailed))]
    [FromIdlNameAttribute("Release")]
    void Release(
      LicenseService_package.LeaseInfo lease,
      [WideCharAttribute(false)]
      [StringValueAttribute()]
      ref string auth);

    /// <summary>
    /// Unlike Release, ReleaseLeases takes bare lease id strings instead of LeaseInfo structs and
    /// has no auth parameter.
    /// </summary>
    [ThrowsIdlExceptionAttribute(typeof(LicenseService_package.InvalidArgument))]
    [ThrowsIdlExceptionAttribute(typeof(LicenseService_package.LicenseFailed))]
    [FromIdlNameAttribute("ReleaseLeases")]
    void ReleaseLeases(
      [StringValueAttribute()]
      [WideCharAttribute(false)]
      [IdlSequenceAttribute(0)]
      string[] leaseIds);

    /// <summary>
    /// Declares no user exceptions; the received ordinal is decoded into LS_Status.
    /// </summary>
    [FromIdlNameAttribute("GetStatus")]
    LicenseService_package.LS_Status GetStatus();

    [ThrowsIdlExceptionAttribute(typeof(LicenseService_package.LicenseFailed))]
    [FromIdlNameAttribute("GetHostInfo")]
    LicenseService_package.HostInfo GetHostInfo();

    /// <summary>
    /// The only operation in this interface that declares XClusterInconsistent.
    /// </summary>
    [ThrowsIdlExceptionAttribute(typeof(LicenseService_package.XClusterInconsistent))]
    [FromIdlNameAttribute("GetClusterInfo")]
    [return: IdlSequenceAttribute(0)]
    LicenseService_package.HostInfo[] GetClusterInfo();

    /// <summary>
    /// All three array parameters are unbounded sequences, and the elements of nodes are narrow
    /// strings.
    /// </summary>
    [ThrowsIdlExceptionAttribute(typeof(LicenseService_package.LicenseFailed))]
    [FromIdlNameAttribute("GetLicenseDocument")]
    BlobIterator GetLicenseDocument(
      [WideCharAttribute(false)]
      [StringValueAttribute()]
      [IdlSequenceAttribute(0)]
      string[] nodes,
      [IdlSequenceAttribute(0)]
      LicenseService_package.HostInfo[] hostInfos,
      [IdlSequenceAttribute(0)]
      LicenseService_package.AttributePair[] attributes,
      bool isXml);

    /// <summary>
    /// The only argument is a DistributeArgs struct, which wraps a single byte sequence.
    /// </summary>
    [ThrowsIdlExceptionAttribute(typeof(LicenseService_package.LicenseFailed))]
    [FromIdlNameAttribute("DistributeLicenseKey")]
    LicenseService_package.EDT_Retcode DistributeLicenseKey(
      LicenseService_package.DistributeArgs args);

    /// <summary>
    /// Returns an unbounded octet sequence as byte[]; InvalidArgument is the only exception it
    /// declares.
    /// </summary>
    [ThrowsIdlExceptionAttribute(typeof(LicenseService_package.InvalidArgument))]
    [FromIdlNameAttribute("GetKeyBitstream")]
    [return: IdlSequenceAttribute(0)]
    byte[] GetKeyBitstream();

    /// <summary>
    /// None of these three boolean queries declares a user exception.
    /// </summary>
    [FromIdlNameAttribute("IsSupervisorMode")]
    bool IsSupervisorMode();

    [FromIdlNameAttribute("IsLicenseExpiring")]
    bool IsLicenseExpiring();

    [FromIdlNameAttribute("IsGlobalMode")]
    bool IsGlobalMode();

    [ThrowsIdlExceptionAttribute(typeof(LicenseService_package.InvalidArgument))]
    [ThrowsIdlExceptionAttribute(typeof(LicenseService_package.LicenseFailed))]
    [FromIdlNameAttribute("GetValidPeriod")]
    LicenseService_package.ValidPeriod GetValidPeriod();

    [ThrowsIdlExceptionAttribute(typeof(LicenseService_package.InvalidArgument))]
    [ThrowsIdlExceptionAttribute(typeof(LicenseService_package.LicenseFailed))]
    [FromIdlNameAttribute("GetLicenseKeyInfo")]
    LicenseService_package.LicenseKeyInfo GetLicenseKeyInfo();
  }
}

namespace garvito.ru.InfraServer.LicenseService_package {

  /// <summary>
  /// LicenseFailed carries a reason value followed by a free-text comment, in that wire order.
  /// </summary>
  [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/LicenseService/LicenseFailed:1.0")]
  [ExplicitSerializationOrdered()]
  [SerializableAttribute()]
  public class LicenseFailed : AbstractUserException, IIdlEntity {

    [ExplicitSerializationOrderNr(0)]
    public LF_Reason reason;

    [ExplicitSerializationOrderNr(1)]
    [StringValueAttribute()]
    [WideCharAttribute(false)]
    public string comment;

    /// <summary>
    /// The keys "reason" and "comment" written here must match the keys the deserialization
    /// constructor reads, or SerializationInfo.GetValue throws when the exception is restored.
    /// </summary>
    public override void GetObjectData(SerializationInfo info, StreamingContext context) {
      // The base state is stored first, so the inherited exception data is kept alongside the two
      // added fields.
      base.GetObjectData(info, context);
		
        info.AddValue("reason", reason, typeof(LF_Reason));
        info.AddValue("comment", comment, typeof(string));
    }
	
    protected LicenseFailed (SerializationInfo info, StreamingContext context) : base(info, context) {
    
      // Each GetValue call names the expected type, so the casts receive values of the types that
      // GetObjectData stored.
      this.reason = (LF_Reason)info.GetValue("reason", typeof(LF_Reason));
      this.comment = (string)info.GetValue("comment", typeof(string));

    }
	
    /// <summary>
    /// Leaves reason at its default value and comment null.
    /// </summary>
    public LicenseFailed () {
      
    }
    
  }; // end exception LicenseFailed

}
