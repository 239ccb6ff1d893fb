namespace garvito.ru.Notification {

  using System;
  using System.Runtime.InteropServices;
  using Ch.Elca.Iiop.Idl;
  /**  
   *  <b>IDL definition</b>
   *  <pre>
   *  struct Filter{
   *    public FilterItem[] Include;
   *    public FilterItem[] Exclude;
   *  };
   *  </pre>
   */
  [Serializable]
  [StructLayout(LayoutKind.Auto)]
  [ExplicitSerializationOrdered]
  [IdlStructAttribute()]
  [RepositoryIDAttribute("IDL:garvito.ru/Notification/Filter:1.0")]
  public struct Filter : Ch.Elca.Iiop.Idl.IIdlEntity {
    /**<summary>IDL definition for struct member "Include".</summary>*/
    [ExplicitSerializationOrderNr(0)]
    [IdlSequenceAttribute(0)]
    public garvito.ru.Notification.FilterItem[] Include;
    /**<summary>IDL definition for struct member "Exclude".</summary>*/
    [ExplicitSerializationOrderNr(1)]
    [IdlSequenceAttribute(0)]
    public garvito.ru.Notification.FilterItem[] Exclude;
  
      
      
        /// <summary>
        /// Both lists are unbounded sequences of FilterItem, with Include first on the wire. The
        /// constructor keeps the given array references, and a default Filter holds null in both.
        /// </summary>
        public Filter(garvito.ru.Notification.FilterItem[] Include, 
                      garvito.ru.Notification.FilterItem[] Exclude){
          this.Include = Include;
          this.Exclude = Exclude;
        }
      
  } // struct Filter
}

namespace garvito.ru.Notification.EventConsumer_pack {
}
