/*
 * Maps the IDL enum LS_Status; each value travels as its ordinal, so the explicit numbers 0 to 10
 * must stay in IDL declaration order.
 */
using System;
using Ch.Elca.Iiop.Idl;

/* inner types */

namespace garvito.ru.InfraServer.LicenseService_package {
  /* constants */
  /* typedefs */
  /* interfaces */
  [RepositoryIDAttribute("IDL:garvito.ru/InfraServer/LicenseService/LS_Status:1.0")]
  [IdlEnumAttribute()]
  [Serializable()]
  public enum LS_Status {
    LS_OK = 0,
    LS_OK_ExpireSoon = 1,
    LS_NoKey = 2,
    LS_InvalidKey = 3,
    LS_MismatchingKey = 4,
    /// <summary>
    /// For example, a received ordinal of 5 decodes as LS_Expired.
    /// </summary>
    LS_Expired = 5,
    LS_DemoActive = 6,
    LS_DemoInactive = 7,
    LS_DemoExpired = 8,
    LS_Unavailable = 9,
    LS_RestrictionsUpdated = 10
  }; // end enum LS_Status

}
