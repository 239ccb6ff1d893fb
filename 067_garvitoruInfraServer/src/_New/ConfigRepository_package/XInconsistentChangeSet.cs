/*
 * Declares one of the exceptions that ConfigRepository.Commit lists, carrying a single Reason
 * text. ECommitAsyncState, which CommitAsyncIsFinished returns, has a matching
 * ECAS_InconsistentChangeSet value.
 */
using System;
using Ch.Elca.Iiop;
using Ch.Elca.Iiop.Idl;

namespace garvito.ru.InfraServer._New.ConfigRepository_package {
	[Serializable, RepositoryID("IDL:garvito.ru/InfraServer/New/ConfigRepository/XInconsistentChangeSet:1.0"), ExplicitSerializationOrdered]
	public class XInconsistentChangeSet: 
		AbstractUserException, IIdlEntity 
	{
		#region Public Fields
		[StringValue, WideChar(false), ExplicitSerializationOrderNr(0)] public string Reason;
		#endregion

		#region Constructors
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
			base.GetObjectData(info,context);
			info.AddValue("Reason", this.Reason, typeof(string));
		}
		/// <summary>
		/// Reads Reason by the same key that GetObjectData writes; renaming either side breaks
		/// deserialization.
		/// </summary>
		protected XInconsistentChangeSet(System.Runtime.Serialization.SerializationInfo info, 
			System.Runtime.Serialization.StreamingContext context) : base(info,context) {
			Reason = (string)info.GetValue("Reason", typeof(string));
		}

		#region Public Constructors
		public XInconsistentChangeSet() { }
		#endregion
		#endregion
	}
}
