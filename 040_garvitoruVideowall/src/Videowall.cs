/*
 * Declares the CORBA types for a videowall coordination service: data structs, user exceptions,
 * one constant and the Coordinator remote interface, all tagged with IIOP.NET attributes so they
 * marshal over IIOP. A wall registers through Coordinator and gets back a cookie Guid and a
 * sequence number. The cookie and the current sequence number are then passed to ChangeWall and
 * PollControlData, while SetControlData and AppendControlData take a wall id instead. Wire order
 * of struct fields comes from each ExplicitSerializationOrderNr value, so renumbering or inserting
 * a field changes the wire layout that every peer must share.
 */
namespace garvito.ru.Videowall {

using System;
using System.Runtime.Serialization;
using System.Runtime.InteropServices;using InterfaceTypeAttribute = Ch.Elca.Iiop.Idl.InterfaceTypeAttribute;
using Ch.Elca.Iiop.Idl;
using Ch.Elca.Iiop;
using garvito.ru.Notification;


[Serializable, StructLayout(LayoutKind.Auto), IdlStruct(), RepositoryID("IDL:garvito.ru/Videowall/VideowallStatusDesc:1.0"), ExplicitSerializationOrdered()]
public struct VideowallStatusDesc: IIdlEntity {
	/// <summary>
	/// An unbounded octet sequence, because the bound given to IdlSequence is 0. The bytes are
	/// opaque at this level and nothing here reads them.
	/// </summary>
	[ExplicitSerializationOrderNr(0), IdlSequence(0L)] public byte[] data;

	/// <summary>
	/// Keeps the caller's array reference as it is, without copying, so later changes to that array
	/// show through the struct.
	/// </summary>
	public VideowallStatusDesc(byte[] data) {
		this.data = data;
	}
}

[Serializable, StructLayout(LayoutKind.Auto), IdlStruct(), RepositoryID("IDL:garvito.ru/Videowall/WallInfo:1.0"), ExplicitSerializationOrdered()]
public struct WallInfo: IIdlEntity {
	/// <summary>
	/// WideChar(true) marshals hostname, name and descriptiveName as IDL wstring. The coordinatorId
	/// fields in the notification structs use WideChar(false) and so travel as narrow IDL string.
	/// </summary>
	[ExplicitSerializationOrderNr(0), StringValue(), WideChar(true)] public string hostname;
	[ExplicitSerializationOrderNr(1)] public int pid;
	[ExplicitSerializationOrderNr(2)] public int ppid;
	[ExplicitSerializationOrderNr(3), StringValue(), WideChar(true)] public string name;
	[ExplicitSerializationOrderNr(4), StringValue(), WideChar(true)] public string descriptiveName;
	/// <summary>
	/// A nested struct, so the opaque status bytes are sent inline at position 5, between
	/// descriptiveName and wallId.
	/// </summary>
	[ExplicitSerializationOrderNr(5)] public VideowallStatusDesc status;
	[ExplicitSerializationOrderNr(6)] public garvito.ru.Notification.Guid wallId;
	/// <summary>
	/// The last field on the wire. It is of the same kind as the sequence numbers returned by
	/// RegisterWall and ChangeWall.
	/// </summary>
	[ExplicitSerializationOrderNr(7)] public int seqNumber;

	public WallInfo(string hostname, int pid, int ppid, string name, string descriptiveName, VideowallStatusDesc status, garvito.ru.Notification.Guid wallId, int seqNumber) {
		this.hostname = hostname;
		this.pid = pid;
		this.ppid = ppid;
		this.name = name;
		this.descriptiveName = descriptiveName;
		this.status = status;
		this.wallId = wallId;
		this.seqNumber = seqNumber;
	}
}

[Serializable, StructLayout(LayoutKind.Auto), IdlStruct(), RepositoryID("IDL:garvito.ru/Videowall/StatusNotification:1.0"), ExplicitSerializationOrdered()]
public struct StatusNotification: IIdlEntity {
	[ExplicitSerializationOrderNr(0), StringValue(), WideChar(false)] public string coordinatorId;
	[ExplicitSerializationOrderNr(1)] public garvito.ru.Notification.Guid wallId;
	[ExplicitSerializationOrderNr(2)] public bool connected;
	/// <summary>
	/// A Notification.DateTime rather than System.DateTime, so it marshals as that module's IDL
	/// struct.
	/// </summary>
	[ExplicitSerializationOrderNr(3)] public garvito.ru.Notification.DateTime _when;

	public StatusNotification(string coordinatorId, garvito.ru.Notification.Guid wallId, bool connected, garvito.ru.Notification.DateTime _when) {
		this.coordinatorId = coordinatorId;
		this.wallId = wallId;
		this.connected = connected;
		this._when = _when;
	}
}

/// <summary>
/// Has the same three fields, in the same order, as ChangeNotification. The two differ only in
/// their repository ID.
/// </summary>
[Serializable, StructLayout(LayoutKind.Auto), IdlStruct(), RepositoryID("IDL:garvito.ru/Videowall/ControlDataAcknowledgement:1.0"), ExplicitSerializationOrdered()]
public struct ControlDataAcknowledgement: IIdlEntity {
	[ExplicitSerializationOrderNr(0), StringValue(), WideChar(false)] public string coordinatorId;
	[ExplicitSerializationOrderNr(1)] public garvito.ru.Notification.Guid wallId;
	[ExplicitSerializationOrderNr(2)] public int seqNumber;

	public ControlDataAcknowledgement(string coordinatorId, garvito.ru.Notification.Guid wallId, int seqNumber) {
		this.coordinatorId = coordinatorId;
		this.wallId = wallId;
		this.seqNumber = seqNumber;
	}
}

[Serializable, StructLayout(LayoutKind.Auto), IdlStruct(), RepositoryID("IDL:garvito.ru/Videowall/ChangeNotification:1.0"), ExplicitSerializationOrdered()]
public struct ChangeNotification: IIdlEntity {
	[ExplicitSerializationOrderNr(0), StringValue(), WideChar(false)] public string coordinatorId;
	[ExplicitSerializationOrderNr(1)] public garvito.ru.Notification.Guid wallId;
	[ExplicitSerializationOrderNr(2)] public int seqNumber;

	public ChangeNotification(string coordinatorId, garvito.ru.Notification.Guid wallId, int seqNumber) {
		this.coordinatorId = coordinatorId;
		this.wallId = wallId;
		this.seqNumber = seqNumber;
	}
}

[Serializable, ExplicitSerializationOrdered(), RepositoryID("IDL:garvito.ru/Videowall/XAlreadyRegistered:1.0")]
public class XAlreadyRegistered: AbstractUserException, IIdlEntity {
	/// <summary>
	/// Only forwards to the base class, since the exception has no fields of its own to serialize.
	/// </summary>
	public override void GetObjectData(SerializationInfo info, StreamingContext context) {
		base.GetObjectData(info, context);
	}
	/// <summary>
	/// This protected constructor is the one .NET serialization calls to rebuild the exception from
	/// SerializationInfo.
	/// </summary>
	protected XAlreadyRegistered(SerializationInfo info, StreamingContext context) : base(info, context) {}
	public XAlreadyRegistered() {}
}

/// <summary>
/// Declared by ChangeWall, SetControlData, AppendControlData and PollControlData, but not by
/// UnregisterWall.
/// </summary>
[Serializable, ExplicitSerializationOrdered(), RepositoryID("IDL:garvito.ru/Videowall/XNotRegistered:1.0")]
public class XNotRegistered: AbstractUserException, IIdlEntity {
	public override void GetObjectData(SerializationInfo info, StreamingContext context) {
		base.GetObjectData(info, context);
	}
	protected XNotRegistered(SerializationInfo info, StreamingContext context) : base(info, context) {}
	public XNotRegistered() {}
}

/// <summary>
/// Declared by every operation that takes a seqNumber argument.
/// </summary>
[Serializable, ExplicitSerializationOrdered(), RepositoryID("IDL:garvito.ru/Videowall/XInvalidSeqNumber:1.0")]
public class XInvalidSeqNumber: AbstractUserException, IIdlEntity {
	public override void GetObjectData(SerializationInfo info, StreamingContext context) {
		base.GetObjectData(info, context);
	}
	protected XInvalidSeqNumber(SerializationInfo info, StreamingContext context) : base(info, context) {}
	public XInvalidSeqNumber() {}
}

/// <summary>
/// Wraps an IDL constant in a class with a private constructor, so it can't be instantiated. The
/// value is read through ConstVal, an IDL short equal to 2.
/// </summary>
[RepositoryID("IDL:garvito.ru/Videowall/DATA_POLL_INTERVAL_SECONDS:1.0")]
public sealed class DATA_POLL_INTERVAL_SECONDS: IIdlEntity {
	public const short ConstVal = 2;
	DATA_POLL_INTERVAL_SECONDS() {}
}

/// <summary>
/// ConcreteInterface maps Coordinator as an ordinary CORBA object interface, not as an abstract or
/// local one.
/// </summary>
[RepositoryID("IDL:garvito.ru/Videowall/Coordinator:1.0"), InterfaceType(IdlTypeInterface.ConcreteInterface)]
public interface Coordinator:
	IIdlEntity {
	/// <summary>
	/// Returns a cookie and a starting sequence number through out parameters. XAlreadyRegistered
	/// is its only declared failure.
	/// </summary>
	[FromIdlName("RegisterWall")]
	[ThrowsIdlExceptionAttribute(typeof(XAlreadyRegistered))]
	void RegisterWall([StringValue(), WideChar(true)] string hostname,
		int pid,
		int ppid,
		[StringValue(), WideChar(true)] string name,
		[StringValue(), WideChar(true)] string descriptiveName,
		VideowallStatusDesc status,
		out garvito.ru.Notification.Guid wallCookie,
		out int seqNumber);

	/// <summary>
	/// Like RegisterWall, but it also returns a wallId Guid separate from the cookie, so callers
	/// get both identifiers.
	/// </summary>
	[FromIdlName("RegisterWallEx")]
	[ThrowsIdlExceptionAttribute(typeof(XAlreadyRegistered))]
	void RegisterWallEx([StringValue(), WideChar(true)] string hostname,
		int pid,
		int ppid,
		[StringValue(), WideChar(true)] string name,
		[StringValue(), WideChar(true)] string descriptiveName,
		VideowallStatusDesc status,
		out garvito.ru.Notification.Guid wallCookie,
		out garvito.ru.Notification.Guid wallId,
		out int seqNumber);

	/// <summary>
	/// Takes the cookie, not the wall id, and declares no user exception.
	/// </summary>
	[FromIdlName("UnregisterWall")]
	void UnregisterWall(garvito.ru.Notification.Guid wallCookie);

	/// <summary>
	/// The caller passes the sequence number it holds and receives newSeqNumber to use on its next
	/// call.
	/// </summary>
	[FromIdlName("ChangeWall")]
	[ThrowsIdlExceptionAttribute(typeof(XInvalidSeqNumber))]
	[ThrowsIdlExceptionAttribute(typeof(XNotRegistered))]
	void ChangeWall(garvito.ru.Notification.Guid wallCookie,
		VideowallStatusDesc status,
		int seqNumber,
		out int newSeqNumber);

	/// <summary>
	/// Returns an unbounded sequence of WallInfo and takes no filter.
	/// </summary>
	[FromIdlName("EnumerateWalls")]
	[return: IdlSequence(0L)]
	WallInfo[] EnumerateWalls();

	/// <summary>
	/// Looks walls up by wallId, not by cookie, and returns the results as an unbounded sequence.
	/// </summary>
	[FromIdlName("BatchGetWalls")]
	[return: IdlSequence(0L)]
	WallInfo[] BatchGetWalls([IdlSequence(0L)] garvito.ru.Notification.Guid[] wallIds);

	/// <summary>
	/// Unlike ChangeWall, this returns its int as the return value, not through an out parameter.
	/// </summary>
	[FromIdlName("SetControlData")]
	[ThrowsIdlExceptionAttribute(typeof(XInvalidSeqNumber))]
	[ThrowsIdlExceptionAttribute(typeof(XNotRegistered))]
		int SetControlData(garvito.ru.Notification.Guid wallId,
		int seqNumber,
		[IdlSequence(0L)] byte[] initial);

	/// <summary>
	/// Has the same signature shape as SetControlData, with the payload named addition instead of
	/// initial.
	/// </summary>
	[FromIdlName("AppendControlData")]
	[ThrowsIdlExceptionAttribute(typeof(XInvalidSeqNumber))]
	[ThrowsIdlExceptionAttribute(typeof(XNotRegistered))]
		int AppendControlData(garvito.ru.Notification.Guid wallId,
		int seqNumber,
		[IdlSequence(0L)] byte[] addition);

	/// <summary>
	/// Keyed by cookie like ChangeWall. Through out parameters it returns newSeqNumber, the data
	/// bytes and a reset flag.
	/// </summary>
	[FromIdlName("PollControlData")]
	[ThrowsIdlExceptionAttribute(typeof(XNotRegistered))]
	[ThrowsIdlExceptionAttribute(typeof(XInvalidSeqNumber))]
	void PollControlData(garvito.ru.Notification.Guid wallCookie,
		int seqNumber,
		out int newSeqNumber,
		[IdlSequence(0L)] out byte[] data,
		out bool reset);

}

} // namespace garvito.ru.Videowall
