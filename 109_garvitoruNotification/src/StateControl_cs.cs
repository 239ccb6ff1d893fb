/*
 * Declares the .NET side of an IDL module for IIOP.NET remoting: a state-change event struct,
 * directive and priority enums, a timeout constant and the StateControl remote interface. Each
 * RepositoryID attribute ties a type to its IDL identity so the ORB can marshal it. Enum ordinals
 * and field order numbers set the wire encoding, so changing them breaks agreement with peers
 * built from the same IDL.
 */
namespace garvito.ru.Notification
{
   /// <summary>
   /// IDL enums travel as their ordinal, so SC_ON and SC_OFF must stay numbered 0 and 1 in this
   /// order.
   /// </summary>
   [System.SerializableAttribute][Ch.Elca.Iiop.Idl.IdlEnumAttribute][Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/Notification/EStateControlChange:1.0")] public enum EStateControlChange : int
   {
      SC_ON = 0,
      SC_OFF = 1
   };
   /// <summary>
   /// Fields are marshalled by their ExplicitSerializationOrderNr, not by declaration order, while
   /// LayoutKind.Auto leaves the in-memory layout to the runtime.
   /// </summary>
   [System.SerializableAttribute][System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Auto)][Ch.Elca.Iiop.Idl.IdlStructAttribute][Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered][Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/Notification/StateEvent:1.0")] public struct StateEvent : Ch.Elca.Iiop.Idl.IIdlEntity
   {
      /// <summary>
      /// Marshalled as a narrow IDL string, not a wstring or boxed value type.
      /// </summary>
      [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)][Ch.Elca.Iiop.Idl.StringValueAttribute][Ch.Elca.Iiop.Idl.WideCharAttribute(false)]public string SourceId;
      [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]public EStateControlChange Change;
      [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(2)]public System.DateTime TimeStamp;
      
      public StateEvent(string @SourceId, EStateControlChange @Change, System.DateTime @TimeStamp)
      {
         this.SourceId = @SourceId;
         this.Change = @Change;
         this.TimeStamp = @TimeStamp;
      }
      
   }
}
namespace garvito.ru.Notification.StateControl_package
{
   /// <summary>
   /// The private constructor stops instantiation, so the class only carries ConstVal, which is 10.
   /// </summary>
   [Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/Notification/StateControl/HEARTBEAT_TIMEOUT_SECONDS:1.0")] public sealed class HEARTBEAT_TIMEOUT_SECONDS : Ch.Elca.Iiop.Idl.IIdlEntity
   {
      public const int ConstVal = 10;
      HEARTBEAT_TIMEOUT_SECONDS() {}
   }
}
namespace garvito.ru.Notification.StateControl_package
{
   /// <summary>
   /// NEUTRAL is ordinal 0, so it is the value a zeroed EDirective holds.
   /// </summary>
   [System.SerializableAttribute][Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/Notification/StateControl/EDirective:1.0")][Ch.Elca.Iiop.Idl.IdlEnumAttribute] public enum EDirective : int
   {
      NEUTRAL = 0,
      OFF = 1,
      ON = 2
   };
}
namespace garvito.ru.Notification.StateControl_package
{
   [System.SerializableAttribute][Ch.Elca.Iiop.Idl.IdlEnumAttribute][Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/Notification/StateControl/EPriority:1.0")] public enum EPriority : int
   {
      DEFAULT_STATE = 0,
      DAEMON = 1,
      USER = 2
   };
}
namespace garvito.ru.Notification
{
   [Ch.Elca.Iiop.Idl.InterfaceTypeAttribute(Ch.Elca.Iiop.Idl.IdlTypeInterface.ConcreteInterface)][Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/Notification/StateControl:1.0")] public interface StateControl : Ch.Elca.Iiop.Idl.IIdlEntity
   {
      /// <summary>
      /// Read-only IDL attributes reach the remote side through the _get_ accessor operations named
      /// here.
      /// </summary>
      [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("DefaultState")] bool
      DefaultState{
      [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("_get_DefaultState")]
         get;
      }
      
      [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("CurrentState")] bool
      CurrentState{
      [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("_get_CurrentState")]
         get;
      }
      
      /// <summary>
      /// The caller passes its identifier as a narrow string together with a priority and
      /// directive, and the remote call returns a boolean.
      /// </summary>
      [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("SetState")] System.Boolean SetState([Ch.Elca.Iiop.Idl.WideCharAttribute(false)][Ch.Elca.Iiop.Idl.StringValueAttribute] string @controllerId, garvito.ru.Notification.StateControl_package.EPriority @priority, garvito.ru.Notification.StateControl_package.EDirective @directive);
   }
}
