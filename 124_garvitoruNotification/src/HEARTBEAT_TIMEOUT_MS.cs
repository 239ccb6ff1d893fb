/*
 * Exposes the IDL constant HEARTBEAT_TIMEOUT_MS as a compile-time value, held in a class that
 * cannot be instantiated.
 */
namespace garvito.ru.Notification {

  using System;
  using Ch.Elca.Iiop.Idl;
  /** 
   *  <b>IDL definition</b>
   *  <pre>
   *  const long HEARTBEAT_TIMEOUT_MS = 10000;
   *  </pre>
   */
  [RepositoryIDAttribute("IDL:garvito.ru/Notification/HEARTBEAT_TIMEOUT_MS:1.0")]
  public sealed class HEARTBEAT_TIMEOUT_MS : Ch.Elca.Iiop.Idl.IIdlEntity {
    /// <summary>
    /// 10000 milliseconds, that is 10 seconds.
    /// </summary>
    public const System.Int32 ConstVal = 10000;
    
    /// <summary>
    /// A private constructor, so code can read ConstVal but never create an instance.
    /// </summary>
    private HEARTBEAT_TIMEOUT_MS()
      : base() {}
    
  } // const HEARTBEAT_TIMEOUT_MS
}

namespace garvito.ru.Notification.EventConsumer_pack {
}
