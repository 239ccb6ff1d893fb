/*
 * Declares the .NET side of IDL types from the NotificationService and Audit modules so that
 * IIOP.NET can marshal them over CORBA IIOP. There are two enums, data structs for mail, SMS, GSM
 * module, checkpoint, person, switch-directive and service-state messages, two audit records, and
 * one remote interface. Each struct constructor only copies its arguments into fields, so the
 * attributes alone decide the wire form. Repository IDs bind each type to its IDL name, and
 * explicit order numbers fix the order in which fields are marshalled. Both peers must agree on
 * every ID, field order and type mapping for a message to decode.
 */
using System;

using Ch.Elca.Iiop;
using Ch.Elca.Iiop.Services;

using garvito.ru;
using garvito.ru.Notification;
using garvito.ru.Audit;
using garvito.ru.NotificationService;

namespace garvito.ru.NotificationService
{
	/// <summary>
	/// CDR encodes an IDL enum as its zero-based position, so AC_Accepted goes out as 0 and
	/// AC_Unknown as 3. Inserting or reordering members changes the values a peer decodes, even
	/// though the names stay the same.
	/// </summary>
	[Serializable]
	[Ch.Elca.Iiop.Idl.IdlEnumAttribute()]
	[Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/NotificationService/AcceptCode:1.0")]
	public enum AcceptCode { AC_Accepted, AC_Declined, AC_Requested, AC_Unknown };

	/// <summary>
	/// Uses the same positional encoding: RS_RegisteredHome is 0, RS_Denied is 4 and RS_Unknown is
	/// 5. GSMModuleState.Registration carries this enum.
	/// </summary>
	[Serializable]
	[Ch.Elca.Iiop.Idl.IdlEnumAttribute()]
	[Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/NotificationService/RegistrationState:1.0")]
	public enum RegistrationState { RS_RegisteredHome, RS_RegisteredRoaming,
									RS_Searching, RS_NotRegistered, RS_Denied,
									RS_Unknown };

	/// <summary>
	/// LayoutKind.Auto lets the runtime choose the memory layout, so only the
	/// ExplicitSerializationOrderNr values give the wire order: MessageTime, Message, Subject, then
	/// Recipients.
	/// </summary>
	[Serializable]
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
	[Ch.Elca.Iiop.Idl.IdlStructAttribute()]
	[Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/NotificationService/EMail:1.0")]
	[Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
	public struct EMail : Ch.Elca.Iiop.Idl.IIdlEntity
	{
		/// <summary>
		/// Typed as garvito.ru.Notification.DateTime rather than System.DateTime, so its marshalled
		/// form follows that type's own IDL mapping.
		/// </summary>
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
		public garvito.ru.Notification.DateTime MessageTime;
		
		/// <summary>
		/// WideChar(true) together with StringValue maps this to an IDL wstring rather than a boxed
		/// string value type, so the text travels in the wide-character code set.
		/// </summary>
		[Ch.Elca.Iiop.Idl.StringValueAttribute()]
		[Ch.Elca.Iiop.Idl.WideCharAttribute(true)]
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
		public System.String Message;
		
		/// <summary>
		/// Also a wstring; the order of the attributes on the field has no effect, only the order
		/// number does.
		/// </summary>
		[Ch.Elca.Iiop.Idl.WideCharAttribute(true)]
		[Ch.Elca.Iiop.Idl.StringValueAttribute()]
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(2)]
		public System.String Subject;
		
		/// <summary>
		/// IdlSequence(0L) marks an unbounded sequence of narrow IDL strings. Unlike Message and
		/// Subject, each recipient entry uses the narrow code set.
		/// </summary>
		[Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
		[Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0L)]
		[Ch.Elca.Iiop.Idl.StringValueAttribute()]
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(3)]
		public System.String[] Recipients;
		
		/// <summary>
		/// Stores the array reference itself. Changes the caller later makes to that array show up
		/// in the struct until it is marshalled.
		/// </summary>
		public EMail(garvito.ru.Notification.DateTime MessageTime,
					 System.String Message,
					 System.String Subject,
					 System.String[] Recipients)
		{
			this.MessageTime = MessageTime;
			this.Message = Message;
			this.Subject = Subject;
			this.Recipients = Recipients;
		}
	}

	/// <summary>
	/// The wire order is Recipient, SendTime, Message. As in EMail, the recipient is a narrow
	/// string and the message text is a wide string.
	/// </summary>
	[Serializable]
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
	[Ch.Elca.Iiop.Idl.IdlStructAttribute()]
	[Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/NotificationService/SMS:1.0")]
	[Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
	public struct SMS : Ch.Elca.Iiop.Idl.IIdlEntity
	{
		[Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
		[Ch.Elca.Iiop.Idl.StringValueAttribute()]
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
		public System.String Recipient;
		
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
		public garvito.ru.Notification.DateTime SendTime;
		
		[Ch.Elca.Iiop.Idl.StringValueAttribute()]
		[Ch.Elca.Iiop.Idl.WideCharAttribute(true)]
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(2)]
		public System.String Message;
		
		public SMS(System.String Recipient,
				   garvito.ru.Notification.DateTime SendTime,
				   System.String Message)
		{
			this.Recipient = Recipient;
			this.SendTime = SendTime;
			this.Message = Message;
		}
	}

	/// <summary>
	/// Returned by GSMModule.Info. Every field is a narrow string, and Model is an unbounded
	/// sequence rather than a single string.
	/// </summary>
	[Serializable]
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
	[Ch.Elca.Iiop.Idl.IdlStructAttribute()]
	[Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/NotificationService/GSMModuleInfo:1.0")]
	[Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
	public struct GSMModuleInfo : Ch.Elca.Iiop.Idl.IIdlEntity
	{
		[Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
		[Ch.Elca.Iiop.Idl.StringValueAttribute()]
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
		public System.String Manufacturer;
		
		/// <summary>
		/// Because this is a sequence, a reader gets an array that may hold several strings or
		/// none.
		/// </summary>
		[Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
		[Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0L)]
		[Ch.Elca.Iiop.Idl.StringValueAttribute()]
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
		public System.String[] Model;
		
		[Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
		[Ch.Elca.Iiop.Idl.StringValueAttribute()]
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(2)]
		public System.String IMEI;
		
		[Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
		[Ch.Elca.Iiop.Idl.StringValueAttribute()]
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(3)]
		public System.String SoftwareVersion;
		
		[Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
		[Ch.Elca.Iiop.Idl.StringValueAttribute()]
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(4)]
		public System.String MSISDN;
		
		public GSMModuleInfo(System.String Manufacturer,
							 System.String[] Model,
							 System.String IMEI,
							 System.String SoftwareVersion,
							 System.String MSISDN)
		{
			this.Manufacturer = Manufacturer;
			this.Model = Model;
			this.IMEI = IMEI;
			this.SoftwareVersion = SoftwareVersion;
			this.MSISDN = MSISDN;
		}
	}

	/// <summary>
	/// Returned by GSMModule.State. It is marshalled as two 32-bit integers, the RegistrationState
	/// enum and a narrow Operator string, in that order.
	/// </summary>
	[Serializable]
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
	[Ch.Elca.Iiop.Idl.IdlStructAttribute()]
	[Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/NotificationService/GSMModuleState:1.0")]
	[Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
	public struct GSMModuleState : Ch.Elca.Iiop.Idl.IIdlEntity
	{
		/// <summary>
		/// System.Int32 maps to IDL long, a 4-byte signed value on the wire; the same holds for
		/// BatteryCharge.
		/// </summary>
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
		public System.Int32 SignalStrength;
		
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
		public System.Int32 BatteryCharge;
		
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(2)]
		public garvito.ru.NotificationService.RegistrationState Registration;
		
		[Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
		[Ch.Elca.Iiop.Idl.StringValueAttribute()]
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(3)]
		public System.String Operator;
		
		public GSMModuleState(System.Int32 SignalStrength,
		                 	  System.Int32 BatteryCharge,
		                 	  garvito.ru.NotificationService.RegistrationState Registration,
		                 	  System.String Operator)
		{
			this.SignalStrength = SignalStrength;
			this.BatteryCharge = BatteryCharge;
			this.Registration = Registration;
			this.Operator = Operator;
		}
	}
	
	/// <summary>
	/// ConcreteInterface makes this an IDL object reference. A client holds a proxy, and each
	/// property read is a remote call rather than a local field access.
	/// </summary>
	[Ch.Elca.Iiop.Idl.InterfaceTypeAttribute(Ch.Elca.Iiop.Idl.IdlTypeInterface.ConcreteInterface)]
	[Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/NotificationService/GSMModule:1.0")]
	public interface GSMModule : Ch.Elca.Iiop.Idl.IIdlEntity
	{
		/// <summary>
		/// FromIdlName ties this property to the IDL attribute Info.
		/// </summary>
		[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("Info")]
		garvito.ru.NotificationService.GSMModuleInfo Info
		{
			// Reading an IDL attribute is sent as the operation _get_Info. Only a getter is
			// declared, so clients can read Info but cannot assign it through this interface.
			[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("_get_Info")]
			get;
		}
		
		/// <summary>
		/// Because GSMModuleState is a struct, each read returns a separate copy, fetched by its
		/// own remote call.
		/// </summary>
		[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("State")]
		garvito.ru.NotificationService.GSMModuleState State
		{
			// Sent as the operation _get_State; as with Info, there is no setter.
			[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("_get_State")]
			get;
		}
	}

	/// <summary>
	/// The wire order is CheckpointId, SendTime, ProxyCardId, TheAcceptCode, with the enum
	/// marshalled last as its positional value.
	/// </summary>
	[Serializable]
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
	[Ch.Elca.Iiop.Idl.IdlStructAttribute()]
	[Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/NotificationService/ACS:1.0")]
	[Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
	public struct ACS : Ch.Elca.Iiop.Idl.IIdlEntity
	{
		[Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
		[Ch.Elca.Iiop.Idl.StringValueAttribute()]
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
		public System.String CheckpointId;
		
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
		public garvito.ru.Notification.DateTime SendTime;
		
		[Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
		[Ch.Elca.Iiop.Idl.StringValueAttribute()]
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(2)]
		public System.String ProxyCardId;
		
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(3)]
		public garvito.ru.NotificationService.AcceptCode TheAcceptCode;
		
		public ACS(System.String CheckpointId,
				   garvito.ru.Notification.DateTime SendTime,
				   System.String ProxyCardId,
		      	   garvito.ru.NotificationService.AcceptCode TheAcceptCode)
		{
			this.CheckpointId = CheckpointId;
			this.SendTime = SendTime;
			this.ProxyCardId = ProxyCardId;
			this.TheAcceptCode = TheAcceptCode;
		}
	}

	/// <summary>
	/// Carries only a checkpoint and an AcceptCode. ACS carries the same two values plus SendTime
	/// and ProxyCardId.
	/// </summary>
	[Serializable]
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
	[Ch.Elca.Iiop.Idl.IdlStructAttribute()]
	[Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/NotificationService/AccessSwitch:1.0")]
	[Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
	public struct AccessSwitch : Ch.Elca.Iiop.Idl.IIdlEntity
	{
		[Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
		[Ch.Elca.Iiop.Idl.StringValueAttribute()]
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
		public System.String CheckpointId;
		
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
		public garvito.ru.NotificationService.AcceptCode TheAcceptCode;
		
		public AccessSwitch(System.String CheckpointId,
							garvito.ru.NotificationService.AcceptCode TheAcceptCode)
		{
			this.CheckpointId = CheckpointId;
			this.TheAcceptCode = TheAcceptCode;
		}
	}
	
	/// <summary>
	/// The wire order is CheckpointId, IsTraversing, SendTime. The bool marshals as a single CDR
	/// octet.
	/// </summary>
	[Serializable]
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
	[Ch.Elca.Iiop.Idl.IdlStructAttribute()]
	[Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/NotificationService/Ray:1.0")]
	[Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
	public struct Ray : Ch.Elca.Iiop.Idl.IIdlEntity
	{
		[Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
		[Ch.Elca.Iiop.Idl.StringValueAttribute()]
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
		public System.String CheckpointId;
		
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
		public System.Boolean IsTraversing;
		
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(2)]
		public garvito.ru.Notification.DateTime SendTime;
		
		public Ray(System.String CheckpointId,
		      	   System.Boolean IsTraversing,
			       garvito.ru.Notification.DateTime SendTime)
		{
			this.CheckpointId = CheckpointId;
			this.IsTraversing = IsTraversing;
			this.SendTime = SendTime;
		}
	}

	/// <summary>
	/// The wire order is ID (an IDL long), ProxyCardId and PersonName (narrow strings), then Photo.
	/// </summary>
	[Serializable]
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
	[Ch.Elca.Iiop.Idl.IdlStructAttribute()]
	[Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/NotificationService/PersonInfo:1.0")]
	[Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
	public struct PersonInfo : Ch.Elca.Iiop.Idl.IIdlEntity
	{
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
		public System.Int32 ID;
		
		[Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
		[Ch.Elca.Iiop.Idl.StringValueAttribute()]
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
		public System.String ProxyCardId;
		
		[Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
		[Ch.Elca.Iiop.Idl.StringValueAttribute()]
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(2)]
		public System.String PersonName;
	
		/// <summary>
		/// A byte array with an unbounded sequence attribute marshals as an IDL sequence of octets,
		/// so the bytes pass through with no code-set conversion. A zero-length array is a valid
		/// empty sequence.
		/// </summary>
		[Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0L)]
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(3)]
		public System.Byte[] Photo;
		
		public PersonInfo(System.Int32 ID,
		                  System.String ProxyCardId,
		                  System.String PersonName,
		                  System.Byte[] Photo)
		{
			this.ID = ID;
			this.ProxyCardId = ProxyCardId;
			this.PersonName = PersonName;
			this.Photo = Photo;
		}
	}
	
	/// <summary>
	/// Carries a key list, an allow flag, an Int32 MaxDirectiveAge and an ExpirationTime.
	/// SwitchKeys uses the same narrow-string sequence mapping as in SwitchDirectiveRevoke, so a
	/// given key string reads the same in both messages.
	/// </summary>
	[Serializable]
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
	[Ch.Elca.Iiop.Idl.IdlStructAttribute()]
	[Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/NotificationService/SwitchDirective:1.0")]
	[Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
	public struct SwitchDirective : Ch.Elca.Iiop.Idl.IIdlEntity
	{
		[Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
		[Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0L)]
		[Ch.Elca.Iiop.Idl.StringValueAttribute()]
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
		public System.String[] SwitchKeys;
		
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
		public System.Boolean IsAllowed;
		
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(2)]
		public System.Int32 MaxDirectiveAge;
		
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(3)]
		public garvito.ru.Notification.DateTime ExpirationTime;
		
		/// <summary>
		/// The constructor stores all four values exactly as given. No check relates
		/// MaxDirectiveAge to ExpirationTime.
		/// </summary>
		public SwitchDirective(System.String[] SwitchKeys,
							   System.Boolean IsAllowed,
							   System.Int32 MaxDirectiveAge,
							   garvito.ru.Notification.DateTime ExpirationTime)
		{
			this.SwitchKeys = SwitchKeys;
			this.IsAllowed = IsAllowed;
			this.MaxDirectiveAge = MaxDirectiveAge;
			this.ExpirationTime = ExpirationTime;
		}
	}
	
	/// <summary>
	/// Shares only SwitchKeys with SwitchDirective, at the same order number 0, but it has its own
	/// repository ID and is a distinct IDL type.
	/// </summary>
	[Serializable]
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
	[Ch.Elca.Iiop.Idl.IdlStructAttribute()]
	[Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/NotificationService/SwitchDirectiveRevoke:1.0")]
	[Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
	public struct SwitchDirectiveRevoke : Ch.Elca.Iiop.Idl.IIdlEntity
	{
		[Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
		[Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0L)]
		[Ch.Elca.Iiop.Idl.StringValueAttribute()]
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
		public System.String[] SwitchKeys;
		
		/// <summary>
		/// Keeps the caller's array reference, so a null argument leaves SwitchKeys null.
		/// </summary>
		public SwitchDirectiveRevoke(System.String[] SwitchKeys)
		{
			this.SwitchKeys = SwitchKeys;
		}
	}

	/// <summary>
	/// The wire order is ServiceId, IsStarted, SignalNumber, SendTime. SignalNumber is a 4-byte
	/// signed IDL long.
	/// </summary>
	[Serializable]
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
	[Ch.Elca.Iiop.Idl.IdlStructAttribute()]
	[Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/NotificationService/StateSignal:1.0")]
	[Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
	public struct StateSignal : Ch.Elca.Iiop.Idl.IIdlEntity
	{
		[Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
		[Ch.Elca.Iiop.Idl.StringValueAttribute()]
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
		public System.String ServiceId;
		
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
		public System.Boolean IsStarted;
		
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(2)]
		public System.Int32 SignalNumber;
		
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(3)]
		public garvito.ru.Notification.DateTime SendTime;
		
		public StateSignal(System.String ServiceId,
	                       System.Boolean IsStarted,
	                       System.Int32 SignalNumber,
	                       garvito.ru.Notification.DateTime SendTime)
		{
			this.ServiceId = ServiceId;
			this.IsStarted = IsStarted;
			this.SignalNumber = SignalNumber;
			this.SendTime = SendTime;
		}
	}
}

namespace garvito.ru.Audit
{
	/// <summary>
	/// Declared in the garvito.ru.Audit namespace, and its repository ID names the Audit module
	/// even though it shares this source with the NotificationService types. The wire order is
	/// AuditRecordID, User, PerformedAt, Agent, LogOn.
	/// </summary>
	[Serializable]
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
	[Ch.Elca.Iiop.Idl.IdlStructAttribute()]
	[Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/Audit/UserLogon:1.0")]
	[Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
	public struct UserLogon : Ch.Elca.Iiop.Idl.IIdlEntity
	{
		/// <summary>
		/// Uses the Guid type from garvito.ru.Notification, not System.Guid, so it is marshalled as
		/// that IDL type.
		/// </summary>
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
		public garvito.ru.Notification.Guid AuditRecordID;
		
		/// <summary>
		/// A narrow IDL string, as are Agent and the string fields of MmDataExport.
		/// </summary>
		[Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
		[Ch.Elca.Iiop.Idl.StringValueAttribute()]
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
		public System.String User;
		
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(2)]
		public garvito.ru.Notification.DateTime PerformedAt;
		
		[Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
		[Ch.Elca.Iiop.Idl.StringValueAttribute()]
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(3)]
		public System.String Agent;
		
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(4)]
		public System.Boolean LogOn;
		
		/// <summary>
		/// User and Agent are both strings, so swapping them at a call site compiles and is
		/// marshalled without any error.
		/// </summary>
		public UserLogon(garvito.ru.Notification.Guid AuditRecordID,
				 		 System.String User,
						 garvito.ru.Notification.DateTime PerformedAt,
						 System.String Agent,
						 System.Boolean LogOn)
		{
			this.AuditRecordID = AuditRecordID;
			this.User = User;
			this.PerformedAt = PerformedAt;
			this.Agent = Agent;
			this.LogOn = LogOn;
		}
	}

	/// <summary>
	/// Its first three fields match UserLogon in both type and order numbers 0 to 2. After them
	/// come IntervalBegin, IntervalEnd, Origin, Archive and Success.
	/// </summary>
	[Serializable]
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
	[Ch.Elca.Iiop.Idl.IdlStructAttribute()]
	[Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/Audit/MmDataExport:1.0")]
	[Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
	public struct MmDataExport : Ch.Elca.Iiop.Idl.IIdlEntity
	{
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
		public garvito.ru.Notification.Guid AuditRecordID;
		
		[Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
		[Ch.Elca.Iiop.Idl.StringValueAttribute()]
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
		public System.String User;
		
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(2)]
		public garvito.ru.Notification.DateTime PerformedAt;
		
		/// <summary>
		/// IntervalBegin and IntervalEnd are stored exactly as given, with no ordering check
		/// between them.
		/// </summary>
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(3)]
		public garvito.ru.Notification.DateTime IntervalBegin;
		
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(4)]
		public garvito.ru.Notification.DateTime IntervalEnd;
		
		[Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
		[Ch.Elca.Iiop.Idl.StringValueAttribute()]
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(5)]
		public System.String Origin;
		
		[Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
		[Ch.Elca.Iiop.Idl.StringValueAttribute()]
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(6)]
		public System.String Archive;
		
		/// <summary>
		/// The bool marshals as one octet and is the last field on the wire.
		/// </summary>
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(7)]
		public System.Boolean Success;
		
		/// <summary>
		/// Takes eight parameters in serialization order. The three DateTime arguments and the
		/// three string arguments each share a type, so mixing up their positions still compiles.
		/// </summary>
		public MmDataExport(garvito.ru.Notification.Guid AuditRecordID,
	      					System.String User,
	      					garvito.ru.Notification.DateTime PerformedAt,
	      					garvito.ru.Notification.DateTime IntervalBegin,
	      					garvito.ru.Notification.DateTime IntervalEnd,
			 				System.String Origin,
			 				System.String Archive,
			 				System.Boolean Success)
		{
			this.AuditRecordID = AuditRecordID;
			this.User = User;
			this.PerformedAt = PerformedAt;
			this.IntervalBegin = IntervalBegin;
			this.IntervalEnd = IntervalEnd;
			this.Origin = Origin;
			this.Archive = Archive;
			this.Success = Success;
		}
	}
}
