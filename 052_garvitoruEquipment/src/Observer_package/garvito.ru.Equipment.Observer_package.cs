/*
 * Declares EMode as an IDL enum of the CORBA module garvito.ru/Equipment/Observer, mapped for
 * IIOP.NET.
 */
namespace garvito.ru.Equipment.Observer_package
{
  using System;


  [System.SerializableAttribute()]
  [Ch.Elca.Iiop.Idl.IdlEnumAttribute()]
  [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/Equipment/Observer/EMode:1.0")]
  public enum EMode
  {
    EOFF,
    EMANUAL,
    EAUTOMATIC,
    EUSER_PRIORITY,
    EUSER_PRIORITY_MANUAL,
  }
}
