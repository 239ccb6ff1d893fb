/*
 * Defines four IIOP.NET user exceptions nested under the IDL Storage interface. None has data
 * members, so each GetObjectData only forwards to the base, each protected constructor only
 * restores base state, and the public parameterless constructor builds a new instance.
 */
#pragma warning disable 1591
#pragma warning disable 1591
namespace garvito.ru.MMSS.Storage_package {

using System;
using System.Runtime.Serialization;
using Ch.Elca.Iiop.Idl;
using Ch.Elca.Iiop;

	/// <summary>
	/// Peers identify this exception by its RepositoryID, so changing the string breaks matching
	/// with the remote side.
	/// </summary>
	[Serializable, ExplicitSerializationOrdered(), RepositoryID("IDL:garvito.ru/MMSS/Storage/ConnectionError:1.0")]
	public class ConnectionError : AbstractUserException, IIdlEntity {
		/// <summary>
		/// Part of the .NET ISerializable pattern; since this class has no fields of its own, only
		/// base state is written.
		/// </summary>
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info,
			                  System.Runtime.Serialization.StreamingContext context) {
			base.GetObjectData(info, context);
		}
		/// <summary>
		/// Deserialization constructor paired with GetObjectData; the exception can be rebuilt from
		/// a SerializationInfo only while this constructor exists.
		/// </summary>
		protected ConnectionError(System.Runtime.Serialization.SerializationInfo info,
			      System.Runtime.Serialization.StreamingContext context)
			: base(info, context) {
		}
		public ConnectionError()
			: base() {
		}
	}

	[Serializable, ExplicitSerializationOrdered(), RepositoryID("IDL:garvito.ru/MMSS/Storage/AccessDenied:1.0")]
	public class AccessDenied : AbstractUserException, IIdlEntity {
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info,
			                  System.Runtime.Serialization.StreamingContext context) {
			base.GetObjectData(info, context);
		}
		protected AccessDenied(System.Runtime.Serialization.SerializationInfo info,
			      System.Runtime.Serialization.StreamingContext context)
			: base(info, context) {
		}
		public AccessDenied()
			: base() {
		}
	}

	[Serializable, ExplicitSerializationOrdered(), RepositoryID("IDL:garvito.ru/MMSS/Storage/AuthorizationError:1.0")]
	public class AuthorizationError : AbstractUserException, IIdlEntity {
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info,
			                  System.Runtime.Serialization.StreamingContext context) {
			base.GetObjectData(info, context);
		}
		protected AuthorizationError(System.Runtime.Serialization.SerializationInfo info,
			      System.Runtime.Serialization.StreamingContext context)
			: base(info, context) {
		}
		public AuthorizationError()
			: base() {
		}
	}

	/// <summary>
	/// Not the same type as Volume_package.TryLater: it has a different RepositoryID and no Msg
	/// field, so a catch for one does not catch the other.
	/// </summary>
	[Serializable, ExplicitSerializationOrdered(), RepositoryID("IDL:garvito.ru/MMSS/Storage/TryLater:1.0")]
	public class TryLater : AbstractUserException, IIdlEntity {
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info,
			                  System.Runtime.Serialization.StreamingContext context) {
			base.GetObjectData(info, context);
		}
		protected TryLater(System.Runtime.Serialization.SerializationInfo info,
			      System.Runtime.Serialization.StreamingContext context)
			: base(info, context) {
		}
		public TryLater()
			: base() {
		}
	}

}
#pragma warning restore 1591




#pragma warning restore 1591
#pragma warning restore 1591
