/*
 * Defines WrongInterval, the IDL user exception that BackupSource.MakeBackup is declared to raise.
 * It has no fields of its own, so its wire form and its .NET serialized form both hold only base
 * exception state.
 */
#pragma warning disable 1591
#pragma warning disable 1591
namespace garvito.ru.MMSS.BackupSource_package {

using System;
using System.Runtime.Serialization;
using Ch.Elca.Iiop.Idl;
using Ch.Elca.Iiop;

	/// <summary>
	/// Peers match this exception by its RepositoryID string, so changing that string breaks the
	/// match.
	/// </summary>
	[Serializable, ExplicitSerializationOrdered(), RepositoryID("IDL:garvito.ru/MMSS/BackupSource/WrongInterval:1.0")]
	public class WrongInterval : AbstractUserException, IIdlEntity {
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info,
			                  System.Runtime.Serialization.StreamingContext context) {
			base.GetObjectData(info, context);
		}
		protected WrongInterval(System.Runtime.Serialization.SerializationInfo info,
			      System.Runtime.Serialization.StreamingContext context)
			: base(info, context) {
		}
		public WrongInterval()
			: base() {
		}
	}

}
#pragma warning restore 1591




#pragma warning restore 1591
