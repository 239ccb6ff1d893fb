/*
 * Declares three IDL enums of the Telemetry module for IIOP.NET, each bound to the repository ID
 * shown. CORBA sends an enum as its zero-based ordinal, so the order of members here must match
 * the IDL on both sides. Adding or reordering members shifts the values peers read.
 */
namespace garvito.ru.Equipment.Telemetry_package
{
  using System;


  [System.SerializableAttribute()]
  [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/Equipment/Telemetry/ETourState:1.0")]
  [Ch.Elca.Iiop.Idl.IdlEnumAttribute()]
  public enum ETourState
  {
    EIdle,
    ETouring,
    EPaused,
    EExtended,
  }
  [System.SerializableAttribute()]
  [Ch.Elca.Iiop.Idl.IdlEnumAttribute()]
  [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/Equipment/Telemetry/EValueFlag:1.0")]
  public enum EValueFlag
  {
    EUNKNOWN,
    EABSOLUTE,
    ERELATIVE,
    ECONTINUOUS,
  }
  [System.SerializableAttribute()]
  [Ch.Elca.Iiop.Idl.IdlEnumAttribute()]
  [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/Equipment/Telemetry/ErrorCode:1.0")]
  public enum ErrorCode
  {
    ENotError,
    ESessionUnavailable,
    EGeneralError,
    EPresetError,
    EUnsupportedCommand,
  }
}
