/*
 * Declares the remote CORBA contracts, mapped through IIOP.NET attributes, for two managers that
 * take batches of SPacket changes through Apply and serve reads of their data. GroupsManager and
 * TimezonesManager both inherit Reader, whose MakeSlice returns a Slice object reference. Packet
 * reads, relative queries and lookups then go through that Slice, and each of its read operations
 * declares XStale. GroupsManager also binds and unbinds Guid-identified groups to
 * string-identified objects and lists either side by the other. ESetOperation is an IDL enum
 * declared alongside these interfaces.
 */
namespace garvito.ru.InfraServer.Global {
   using garvito.ru.Notification;
   /// <summary>
   /// CORBA peers match this interface by its repository ID string, so the string must stay
   /// identical on client and server. Renaming the C# type alone does not change it.
   /// </summary>
   [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/Global/GroupsManager:1.0"), 
    Ch.Elca.Iiop.Idl.InterfaceTypeAttribute(Ch.Elca.Iiop.Idl.IdlTypeInterface.NORMAL_INTERFACE)]
   public interface GroupsManager : garvito.ru.InfraServer.Global.Reader, Ch.Elca.Iiop.Idl.IIdlEntity {
      
      /// <summary>
      /// Apply sends the change as an unbounded sequence (bound 0) and the comment as a narrow IDL
      /// string rather than a wstring. The attributes list the user exceptions this operation
      /// declares.
      /// </summary>
      [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("Apply")]
      [Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.Global.XNothingToCommit))]
      [Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.Global.XTheIdIsNotUnique))]
      [Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.Global.XRecursion))]
      [Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.Global.XDoesNotExist))]
      [Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.Global.XRepoError))]
      void Apply([Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0L)] garvito.ru.InfraServer.Global.SPacket[] change, [Ch.Elca.Iiop.Idl.StringValueAttribute(), Ch.Elca.Iiop.Idl.WideCharAttribute(false)] string comment);
      
      /// <summary>
      /// Bind and Unbind share one signature, a group Guid and an object string, and both declare
      /// XInsufficientId and XRepoError.
      /// </summary>
      [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("Bind")]
      [Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.Global.XInsufficientId))]
      [Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.Global.XRepoError))]
      void Bind(garvito.ru.Notification.Guid group, [Ch.Elca.Iiop.Idl.StringValueAttribute(), Ch.Elca.Iiop.Idl.WideCharAttribute(false)] string obj);
      
      [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("Unbind")]
      [Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.Global.XInsufficientId))]
      [Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.Global.XRepoError))]
      void Unbind(garvito.ru.Notification.Guid group, [Ch.Elca.Iiop.Idl.StringValueAttribute(), Ch.Elca.Iiop.Idl.WideCharAttribute(false)] string obj);
      
      /// <summary>
      /// Unlike Bind and Unbind, UnbindSources and UnbindGroups take a single key, and each also
      /// declares XTraderError.
      /// </summary>
      [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("UnbindSources")]
      [Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.Global.XInsufficientId))]
      [Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.Global.XRepoError))]
      [Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.Global.XTraderError))]
      void UnbindSources(garvito.ru.Notification.Guid group);
      
      [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("UnbindGroups")]
      [Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.Global.XInsufficientId))]
      [Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.Global.XRepoError))]
      [Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.Global.XTraderError))]
      void UnbindGroups([Ch.Elca.Iiop.Idl.StringValueAttribute(), Ch.Elca.Iiop.Idl.WideCharAttribute(false)] string obj);
      
      /// <summary>
      /// Groups and Objects are the two lookup directions: an object string yields a Guid sequence,
      /// and a Guid yields a string sequence. Neither declares XRepoError, only XTraderError and
      /// XInsufficientId.
      /// </summary>
      [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("Groups")]
      [Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.Global.XTraderError))]
      [Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.Global.XInsufficientId))]
      [return: Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0L)]
      garvito.ru.Notification.Guid[] Groups([Ch.Elca.Iiop.Idl.StringValueAttribute(), Ch.Elca.Iiop.Idl.WideCharAttribute(false)] string obj);
      
      [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("Objects")]
      [Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.Global.XInsufficientId))]
      [Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.Global.XTraderError))]
      [return: Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0L), Ch.Elca.Iiop.Idl.StringValueAttribute(), Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
      string[] Objects(garvito.ru.Notification.Guid group);
   }
   
   /// <summary>
   /// IDL enums travel over IIOP as their ordinal, so OP_NONE must stay 0 and the member order must
   /// match the peer's IDL. Inserting or reordering a member shifts every later value; for example,
   /// OP_SDIFF would stop being 4.
   /// </summary>
   [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/Global/ESetOperation:1.0"), 
    Ch.Elca.Iiop.Idl.IdlEnumAttribute(), 
    System.Serializable()]
   public enum ESetOperation {OP_NONE = 0, OP_NEGATION, OP_UNION, OP_INTERSECT, OP_SDIFF}
   
   [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/Global/Reader:1.0"), 
    Ch.Elca.Iiop.Idl.InterfaceTypeAttribute(Ch.Elca.Iiop.Idl.IdlTypeInterface.NORMAL_INTERFACE)]
   public interface Reader : Ch.Elca.Iiop.Idl.IIdlEntity {
      
      /// <summary>
      /// ignoreStale is sent as given. The returned Slice is a remote object reference whose
      /// operations are invoked as separate calls.
      /// </summary>
      [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("MakeSlice")]
      [Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.Global.XRepoError))]
      garvito.ru.InfraServer.Global.Slice MakeSlice(bool ignoreStale);
   }
   
   [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/Global/Slice:1.0"), 
    Ch.Elca.Iiop.Idl.InterfaceTypeAttribute(Ch.Elca.Iiop.Idl.IdlTypeInterface.NORMAL_INTERFACE)]
   public interface Slice : Ch.Elca.Iiop.Idl.IIdlEntity {
      
      /// <summary>
      /// The C# name has a leading underscore, while FromIdlName keeps the wire operation name Get,
      /// so callers write _Get but peers see Get. offset and amount are plain 32-bit ints passed
      /// through unchanged.
      /// </summary>
      [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("Get")]
      [Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.Global.Slice_package.XStale))]
      [return: Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0L)]
      garvito.ru.InfraServer.Global.SPacket[] _Get(garvito.ru.InfraServer.Global.EGeneration gen, int offset, int amount);
      
      [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("Relatives")]
      [Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.Global.XDoesNotExist))]
      [Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.Global.Slice_package.XStale))]
      [return: Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0L)]
      garvito.ru.InfraServer.Global.SPacket[] Relatives(garvito.ru.Notification.Guid id, garvito.ru.InfraServer.Global.ERelation rel, int offset, int amount);
      
      /// <summary>
      /// Lookup returns a bool and hands back an SPacket through an out parameter, which maps to an
      /// IDL out argument.
      /// </summary>
      [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("Lookup")]
      [Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.Global.Slice_package.XStale))]
      bool Lookup(garvito.ru.Notification.Guid id, out garvito.ru.InfraServer.Global.SPacket value);
      
      /// <summary>
      /// Incarnate takes an unbounded sequence of ids plus the ignoreAbsent flag, and it declares
      /// XDoesNotExist alongside XStale.
      /// </summary>
      [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("Incarnate")]
      [Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.Global.Slice_package.XStale))]
      [Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.Global.XDoesNotExist))]
      [return: Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0L)]
      garvito.ru.InfraServer.Global.SPacket[] Incarnate([Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0L)] garvito.ru.Notification.Guid[] ids, bool ignoreAbsent);
      
      /// <summary>
      /// Destroy is the only Slice operation that declares no user exceptions, and it returns
      /// nothing.
      /// </summary>
      [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("Destroy")]
      void Destroy();
   }
   
   /// <summary>
   /// TimezonesManager reuses Reader's MakeSlice but has no binding or listing operations; Apply is
   /// its only own operation.
   /// </summary>
   [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/Global/TimezonesManager:1.0"), 
    Ch.Elca.Iiop.Idl.InterfaceTypeAttribute(Ch.Elca.Iiop.Idl.IdlTypeInterface.NORMAL_INTERFACE)]
   public interface TimezonesManager : garvito.ru.InfraServer.Global.Reader, Ch.Elca.Iiop.Idl.IIdlEntity {
      
      /// <summary>
      /// This Apply has the same signature as GroupsManager.Apply. Besides the shared exceptions,
      /// it declares three more from TimezonesManager_package.
      /// </summary>
      [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("Apply")]
      [Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.Global.XNothingToCommit))]
      [Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.Global.XRecursion))]
      [Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.Global.XRepoError))]
      [Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.Global.TimezonesManager_package.XTooManyOperands))]
      [Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.Global.TimezonesManager_package.XContainsNestedZones))]
      [Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.Global.TimezonesManager_package.XOutOfRange))]
      [Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.Global.XTheIdIsNotUnique))]
      [Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(garvito.ru.InfraServer.Global.XDoesNotExist))]
      void Apply([Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0L)] garvito.ru.InfraServer.Global.SPacket[] change, [Ch.Elca.Iiop.Idl.StringValueAttribute(), Ch.Elca.Iiop.Idl.WideCharAttribute(false)] string comment);
   }
}
