/*
 * Maps an IDL enum of reason codes to .NET so CORBA calls can marshal them as integers.
 */
namespace garvito.ru.InfraServer.LicenseService_package {
using System;
using Ch.Elca.Iiop.Idl;
using omg.org.CORBA;
using org.omg.boxedRMI;
using org.omg.boxedIIOP;

[RepositoryIDAttribute(("IDL:garvito.ru/InfraServer/LicenseService/LF_Reason:1.0"))]
[Serializable(), IdlEnumAttribute()]
public enum LF_Reason : int {
    /// <summary>
    /// Zero is the catch-all value, and also what an uninitialized field holds.
    /// </summary>
    LF_Other = 0,
    LF_NotFound = 1,
    LF_Invalid = 2,
    LF_Mismatch = 3,
    LF_OutOfRange = 4,
    LF_LimitExceeded = 5,
    LF_LeaseExpired = 6,
    LF_Inactive = 7,
    LF_Unavailable = 8,
}
}
