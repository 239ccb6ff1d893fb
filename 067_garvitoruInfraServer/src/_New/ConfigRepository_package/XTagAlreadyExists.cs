/*
 * Declares the field-less CORBA user exception listed only by ConfigRepository.Tag, not by
 * RemoveTag. It carries no data, so GetObjectData and the protected constructor only forward to
 * the base.
 */
using System;
using Ch.Elca.Iiop;
using Ch.Elca.Iiop.Idl;

namespace garvito.ru.InfraServer._New.ConfigRepository_package {
	[Serializable, RepositoryID("IDL:garvito.ru/InfraServer/New/ConfigRepository/XTagAlreadyExists:1.0"), ExplicitSerializationOrdered]
	public class XTagAlreadyExists: 
		AbstractUserException, IIdlEntity 
	{
		#region Constructors
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
			base.GetObjectData(info,context);
		}
		protected XTagAlreadyExists(System.Runtime.Serialization.SerializationInfo info, 
			System.Runtime.Serialization.StreamingContext context) : base(info,context)
		{
		}

		#region Public Constructors
		public XTagAlreadyExists() {}
		#endregion
		#endregion
	}
}
