/*
 * Defines the user exceptions nested under the IDL Volume interface, followed by the
 * VolumeStatistics struct. NoSpace and OperationInProgress carry nothing. NotSupported,
 * RuntimeError and TryLater each carry a narrow-string Msg, which is their only member on the
 * wire. For .NET serialization, Msg is written in GetObjectData and read back in the protected
 * constructor under the key "Msg". VolumeStatistics gathers fifteen block, byte, pending and
 * progress values in a fixed wire order.
 */
#pragma warning disable 1591
namespace garvito.ru.MMSS.Volume_package {

using System;
using System.Runtime.Serialization;
using Ch.Elca.Iiop.Idl;
using Ch.Elca.Iiop;

	/// <summary>
	/// This class has no fields, so both serialization members only pass through to the base.
	/// </summary>
	[Serializable, ExplicitSerializationOrdered(), RepositoryID("IDL:garvito.ru/MMSS/Volume/NoSpace:1.0")]
	public class NoSpace : AbstractUserException, IIdlEntity {
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info,
			                  System.Runtime.Serialization.StreamingContext context) {
			base.GetObjectData(info, context);
		}
		protected NoSpace(System.Runtime.Serialization.SerializationInfo info,
			      System.Runtime.Serialization.StreamingContext context)
			: base(info, context) {
		}
		public NoSpace()
			: base() {
		}
	}

	[Serializable, ExplicitSerializationOrdered(), RepositoryID("IDL:garvito.ru/MMSS/Volume/NotSupported:1.0")]
	public class NotSupported : AbstractUserException, IIdlEntity {
		/// <summary>
		/// As the only ordered field, Msg is the entire payload of this exception on the wire.
		/// </summary>
		[ExplicitSerializationOrderNr(0), StringValue(), WideChar(false)]
		public System.String Msg;
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info,
			                  System.Runtime.Serialization.StreamingContext context) {
			base.GetObjectData(info, context);
			// The key "Msg" must match the key read in the deserialization constructor; otherwise
			// reading it back throws SerializationException.
			info.AddValue("Msg", Msg, typeof(System.String));
		}
		protected NotSupported(System.Runtime.Serialization.SerializationInfo info,
			      System.Runtime.Serialization.StreamingContext context)
			: base(info, context) {
			// GetValue throws SerializationException when the entry is absent; a stored null comes
			// back as null, and the cast accepts it.
			Msg = (System.String)info.GetValue("Msg", typeof(System.String));
		}
		public NotSupported()
			: base() {
		}
	}

	/// <summary>
	/// Handles Msg the same way as NotSupported, under its own RepositoryID.
	/// </summary>
	[Serializable, ExplicitSerializationOrdered(), RepositoryID("IDL:garvito.ru/MMSS/Volume/RuntimeError:1.0")]
	public class RuntimeError : AbstractUserException, IIdlEntity {
		[ExplicitSerializationOrderNr(0), StringValue(), WideChar(false)]
		public System.String Msg;
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info,
			                  System.Runtime.Serialization.StreamingContext context) {
			base.GetObjectData(info, context);
			info.AddValue("Msg", Msg, typeof(System.String));
		}
		protected RuntimeError(System.Runtime.Serialization.SerializationInfo info,
			      System.Runtime.Serialization.StreamingContext context)
			: base(info, context) {
			Msg = (System.String)info.GetValue("Msg", typeof(System.String));
		}
		public RuntimeError()
			: base() {
		}
	}

	[Serializable, ExplicitSerializationOrdered(), RepositoryID("IDL:garvito.ru/MMSS/Volume/OperationInProgress:1.0")]
	public class OperationInProgress : AbstractUserException, IIdlEntity {
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info,
			                  System.Runtime.Serialization.StreamingContext context) {
			base.GetObjectData(info, context);
		}
		protected OperationInProgress(System.Runtime.Serialization.SerializationInfo info,
			      System.Runtime.Serialization.StreamingContext context)
			: base(info, context) {
		}
		public OperationInProgress()
			: base() {
		}
	}

	/// <summary>
	/// Not the same type as Storage_package.TryLater: this one carries Msg and has a different
	/// RepositoryID.
	/// </summary>
	[Serializable, ExplicitSerializationOrdered(), RepositoryID("IDL:garvito.ru/MMSS/Volume/TryLater:1.0")]
	public class TryLater : AbstractUserException, IIdlEntity {
		[ExplicitSerializationOrderNr(0), StringValue(), WideChar(false)]
		public System.String Msg;
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info,
			                  System.Runtime.Serialization.StreamingContext context) {
			base.GetObjectData(info, context);
			info.AddValue("Msg", Msg, typeof(System.String));
		}
		protected TryLater(System.Runtime.Serialization.SerializationInfo info,
			      System.Runtime.Serialization.StreamingContext context)
			: base(info, context) {
			Msg = (System.String)info.GetValue("Msg", typeof(System.String));
		}
		public TryLater()
			: base() {
		}
	}

}
#pragma warning restore 1591
#pragma warning restore 1591
namespace garvito.ru.MMSS.Volume_package {

	using System;
	using System.Runtime.InteropServices;
	using System.Runtime.Serialization;
	using Ch.Elca.Iiop.Idl;
	using Ch.Elca.Iiop;

	/// <summary>
	/// Marshalled in the order set by numbers 0 to 14, which match declaration order;
	/// LayoutKind.Auto affects only memory layout, not wire order.
	/// </summary>
	[Serializable]
	[StructLayout(LayoutKind.Auto)]			
	[RepositoryID("IDL:garvito.ru/MMSS/Volume/VolumeStatistics:1.0")]
	[ExplicitSerializationOrdered()]
	[IdlStruct()]
	public struct VolumeStatistics : IIdlEntity {
		[ExplicitSerializationOrderNr(0)]
		public System.Int32 nVersion;
		[ExplicitSerializationOrderNr(1)]
		public System.Int64 blockSize;
		[ExplicitSerializationOrderNr(2)]
		public System.Int64 blockUserSize;
		/// <summary>
		/// blocksCount, usedBlocksCount and maxBlocksCount are Int32, while blockSize and
		/// blockUserSize are Int64.
		/// </summary>
		[ExplicitSerializationOrderNr(3)]
		public System.Int32 blocksCount;
		[ExplicitSerializationOrderNr(4)]
		public System.Int32 usedBlocksCount;
		[ExplicitSerializationOrderNr(5)]
		public System.Int32 maxBlocksCount;
		[ExplicitSerializationOrderNr(6), StringValue(), WideChar(false)]
		public System.String ptFormatTime;
		[ExplicitSerializationOrderNr(7)]
		public System.Boolean bReadOnly;
		/// <summary>
		/// readPending, writePending and cacheSize are single-precision IDL floats.
		/// </summary>
		[ExplicitSerializationOrderNr(8)]
		public System.Single readPending;
		[ExplicitSerializationOrderNr(9)]
		public System.Single writePending;
		[ExplicitSerializationOrderNr(10)]
		public System.Single cacheSize;
		/// <summary>
		/// The only Int16 in the struct, so nProgress is limited to -32768 through 32767.
		/// </summary>
		[ExplicitSerializationOrderNr(11)]
		public System.Int16 nProgress;
		[ExplicitSerializationOrderNr(12)]
		public System.Int32 systemSize;
		[ExplicitSerializationOrderNr(13)]
		public System.Int64 usedBytes;
		[ExplicitSerializationOrderNr(14)]
		public System.Int64 totalBytes;
		/// <summary>
		/// Parameters follow wire order, and runs of same-typed parameters, such as the three block
		/// counts or the three Single values, can be swapped without any type error.
		/// </summary>
		public VolumeStatistics (System.Int32 nVersion, System.Int64 blockSize, System.Int64 blockUserSize, 
			System.Int32 blocksCount, System.Int32 usedBlocksCount, System.Int32 maxBlocksCount, System.String ptFormatTime, 
			System.Boolean bReadOnly, System.Single readPending, System.Single writePending, System.Single cacheSize, 
			System.Int16 nProgress, System.Int32 systemSize, System.Int64 usedBytes, System.Int64 totalBytes) {
			this.nVersion = nVersion;
			this.blockSize = blockSize;
			this.blockUserSize = blockUserSize;
			this.blocksCount = blocksCount;
			this.usedBlocksCount = usedBlocksCount;
			this.maxBlocksCount = maxBlocksCount;
			this.ptFormatTime = ptFormatTime;
			this.bReadOnly = bReadOnly;
			this.readPending = readPending;
			this.writePending = writePending;
			this.cacheSize = cacheSize;
			this.nProgress = nProgress;
			this.systemSize = systemSize;
			this.usedBytes = usedBytes;
			this.totalBytes = totalBytes;
		}
	}

}
#pragma warning restore 1591
