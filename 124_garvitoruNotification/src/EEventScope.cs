namespace garvito.ru.Notification {

  using System;
  using Ch.Elca.Iiop.Idl;
  /** 
   *  <b>IDL definition</b>
   *  <pre>
   *  enum EEventScope{ SCOPE_NODE, SCOPE_DOMAIN };
   *  </pre>
   */
  [Serializable]
  [RepositoryIDAttribute("IDL:garvito.ru/Notification/EEventScope:1.0")]
  [IdlEnumAttribute()]
  public enum EEventScope{
    /// <summary>
    /// The values follow the IDL declaration order, so inserting or reordering members changes what
    /// peers read.
    /// </summary>
    SCOPE_NODE = 0,
    SCOPE_DOMAIN = 1,
  } // enum EEventScope
}

namespace garvito.ru.Notification.EventConsumer_pack {
}
