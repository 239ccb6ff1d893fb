/*
 * Declares a field-less exception that ConfigRepository.Commit lists alongside
 * XCurrentStateChanged, XInconsistentChangeSet and XFailed. ECommitAsyncState has a parallel
 * ECAS_Retry value for states that CommitAsyncIsFinished returns.
 */
using System;
using Ch.Elca.Iiop;
using Ch.Elca.Iiop.Idl;

namespace garvito.ru.InfraServer._New.ConfigRepository_package {
	[Serializable, RepositoryID("IDL:garvito.ru/InfraServer/New/ConfigRepository/XRetry:1.0"), ExplicitSerializationOrdered]
	public class XRetry: 
		AbstractUserException, IIdlEntity 
	{
		#region Constructors
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
			base.GetObjectData(info,context);
		}
		protected XRetry(System.Runtime.Serialization.SerializationInfo info, 
			System.Runtime.Serialization.StreamingContext context) : base(info,context)
		{
		}

		#region Public Constructors
		public XRetry() { }
		#endregion
		#endregion
	}
}
