/*
 * Declares the .NET mapping of a remote monitor's CORBA IDL interface so that IIOP.NET can marshal
 * calls and values to and from it. Monitor is the entry point: its properties return the
 * Disconnected and Live groups, it creates jitter and archive groups, and it reads or sets
 * per-port parameters addressed by an integer port index. LiveGroup and TransientGroup extend
 * Group with one extra operation each. Each RepositoryID string has to match the remote IDL
 * identifier, or the ORB cannot map the type.
 */
namespace garvito.ru.MMSS.MonitorR.PortParams {
	using System;
	using Ch.Elca.Iiop.Idl;
	/// <summary>
	/// CORBA enums travel as the member's ordinal position, so inserting or reordering members here
	/// changes what the remote side reads.
	/// </summary>
	[Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/MMSS/MonitorR/PortParams/EType:1.0")]
	[Ch.Elca.Iiop.Idl.IdlEnumAttribute()]
	[System.SerializableAttribute()]
	public enum EType {
		
		PORT_EMPTY,
		
		PORT_VIDEO_DIRECT_RENDERING,
		
		PORT_VIDEO_RENDER_TO_TEXTURE,
		
		PORT_AUDIO,
		
		PORT_APPDATA,
		
		PORT_COMPOSITE,
		
		PORT_TEXT,
	}
	/// <summary>
	/// Ordinals here are 0 for Auto, 1 for Low and 2 for High, so the declaration order is part of
	/// the wire contract.
	/// </summary>
	[Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/MMSS/MonitorR/PortParams/EStream:1.0")]
	[Ch.Elca.Iiop.Idl.IdlEnumAttribute()]
	[System.SerializableAttribute()]
	public enum EStream {
		
		Auto,
		
		Low,
		
		High,
	}
}
namespace garvito.ru.MMSS.MonitorR {
	using System;
	using Ch.Elca.Iiop.Idl;
	using Ch.Elca.Iiop.Marshalling;
	using Ch.Elca.Iiop.Marshalling.Types;
	using Ch.Elca.Iiop.Util;
	using omg.org.CORBA;
	using garvito.ru.MMSS.MonitorR;
	[Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/MMSS/MonitorR/LiveGroup:1.0")]
	[Ch.Elca.Iiop.Idl.InterfaceTypeAttribute(Ch.Elca.Iiop.Idl.IdlTypeInterface.ConcreteInterface)]
	public interface LiveGroup : Group, Ch.Elca.Iiop.Idl.IIdlEntity {
		
		/// <summary>
		/// FromIdlName gives the operation name sent on the wire, so renaming the C# method alone
		/// keeps remote calls working.
		/// </summary>
		[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("AddByNsref")]
		[Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(XOutOfRange))]
		[Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(XConnectFailed))]
		void AddByNsref([Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0L)] ConnectByNsref[] cs, bool preroll);
	}
	[Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/MMSS/MonitorR/TransientGroup:1.0")]
	[Ch.Elca.Iiop.Idl.InterfaceTypeAttribute(Ch.Elca.Iiop.Idl.IdlTypeInterface.ConcreteInterface)]
	public interface TransientGroup : Group, Ch.Elca.Iiop.Idl.IIdlEntity {
		
		[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("Destroy")]
		void Destroy();
	}
	[Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/MMSS/MonitorR/Monitor:1.0")]
	[Ch.Elca.Iiop.Idl.InterfaceTypeAttribute(Ch.Elca.Iiop.Idl.IdlTypeInterface.ConcreteInterface)]
	public interface Monitor : Ch.Elca.Iiop.Idl.IIdlEntity {
		
		/// <summary>
		/// Read-only IDL attributes map to getters, which are invoked remotely as the _get_
		/// operations named on the accessor.
		/// </summary>
		[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("Disconnected")]
		Group Disconnected { [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("_get_Disconnected")] get; }
		
		[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("Live")]
		LiveGroup Live { [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("_get_Live")] get; }
		
		[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("CreateJitterGroup")]
		[Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(XInvalidParams))]
		JitterGroup CreateJitterGroup(int msLowerBound, int msUpperBound);
		
		[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("CreateArchiveGroup")]
		ArchiveGroup CreateArchiveGroup(bool multithreaded);
		
		[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("PortsCount")]
		int PortsCount { [Ch.Elca.Iiop.Idl.FromIdlNameAttribute("_get_PortsCount")] get; }
		
		/// <summary>
		/// The @ prefix is needed because params is a C# keyword. Failures arrive as one of the
		/// three declared IDL exceptions.
		/// </summary>
		[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("SetPortParams")]
		[Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(XInvalidParams))]
		[Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(XOutOfRange))]
		[Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(XUnsupportedParamsType))]
		void SetPortParams(int portIndex, PortParams.Params @params, ENetworkTransport transport);
		
		[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("GetPortParams")]
		[Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(XOutOfRange))]
		PortParams.Params GetPortParams(int portIndex);
		
		[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("GetFramerate")]
		[Ch.Elca.Iiop.Idl.ThrowsIdlExceptionAttribute(typeof(XOutOfRange))]
		float GetFramerate(int portIndex);
		
		/// <summary>
		/// Unlike the other per-port calls, this operation declares no IDL exception.
		/// </summary>
		[Ch.Elca.Iiop.Idl.FromIdlNameAttribute("GetPortStatistics")]
		PortMediaStatistics GetPortStatistics(int portIndex);
	}
}
