/*
 * Declares the field-less CORBA user exception that ConfigManager's ConfigRepository and Backup
 * operations list, matched to its IDL type through the RepositoryID.
 */
using System;
using Ch.Elca.Iiop;
using Ch.Elca.Iiop.Idl;

namespace garvito.ru.InfraServer.ConfigManager_package {
	[Serializable, RepositoryID("IDL:garvito.ru/InfraServer/ConfigManager/XLockedForRestoring:1.0"), ExplicitSerializationOrdered]
	public class XLockedForRestoring: 
		AbstractUserException, IIdlEntity 
	{
		#region Constructors
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
			base.GetObjectData(info,context);
		}
		/// <summary>
		/// Needed for .NET deserialization; the class has no fields of its own, so the base
		/// constructor restores everything.
		/// </summary>
		protected XLockedForRestoring(System.Runtime.Serialization.SerializationInfo info, 
			System.Runtime.Serialization.StreamingContext context) : base(info,context)
		{
		}

		#region Public Constructors
		public XLockedForRestoring() {}
		#endregion
		#endregion
	}
}
