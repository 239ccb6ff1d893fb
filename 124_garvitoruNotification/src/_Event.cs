namespace garvito.ru.Notification {

  using System;
  using System.Runtime.InteropServices;
  using Ch.Elca.Iiop.Idl;
  /**  
   *  <b>IDL definition</b>
   *  <pre>
   *  struct Event{
   *    public EEventScope Scope;
   *    public string Type;
   *    public string[] Subjects;
   *    public any Body;
   *    public boolean External;
   *  };
   *  </pre>
   */
  [Serializable]
  [StructLayout(LayoutKind.Auto)]
  [ExplicitSerializationOrdered]
  [IdlStructAttribute()]
  [RepositoryIDAttribute("IDL:garvito.ru/Notification/Event:1.0")]
  public struct _Event : Ch.Elca.Iiop.Idl.IIdlEntity {
    /**<summary>IDL definition for struct member "Scope".</summary>*/
    [ExplicitSerializationOrderNr(0)]
    public garvito.ru.Notification.EEventScope Scope;
    /**<summary>IDL definition for struct member "Type".</summary>*/
    [ExplicitSerializationOrderNr(1)]
    [StringValue]
    [WideChar(false)]
    public System.String Type;
    /**<summary>IDL definition for struct member "Subjects".</summary>*/
    [ExplicitSerializationOrderNr(2)]
    [StringValue]
    [WideChar(false)]
    [IdlSequenceAttribute(0)]
    public System.String[] Subjects;
    /**<summary>IDL definition for struct member "Body".</summary>*/
    [ExplicitSerializationOrderNr(3)]
    [ObjectIdlType(Ch.Elca.Iiop.Idl.IdlTypeObject.Any)]
    public System.Object Body;
    /**<summary>IDL definition for struct member "External".</summary>*/
    [ExplicitSerializationOrderNr(4)]
    public System.Boolean External;
  
      
      
        /// <summary>
        /// Order numbers 0 to 4 set the wire order. Subjects is an unbounded sequence of narrow
        /// strings. Body travels as a CORBA any, so its runtime type must be one the ORB can map to
        /// IDL. The arrays are stored by reference, not copied.
        /// </summary>
        public _Event(
          garvito.ru.Notification.EEventScope Scope, 
          System.String Type, 
          System.String[] Subjects, 
          System.Object Body, 
          System.Boolean External
        ){
          this.Scope = Scope;
          this.Type = Type;
          this.Subjects = Subjects;
          this.Body = Body;
          this.External = External;
        }
      
  } // struct _Event
}

namespace garvito.ru.Notification.EventConsumer_pack {
}
