/*
 * Declares the field-less CORBA user exception listed only by ConfigRepository's GetConfig and
 * GetConfigPart, which look up a single serviceName. GetSeveralConfigs and GetSeveralConfigParts
 * don't list it.
 */
using System;
using Ch.Elca.Iiop;
using Ch.Elca.Iiop.Idl;

namespace garvito.ru.InfraServer._New.ConfigRepository_package {
	[Serializable, RepositoryID("IDL:garvito.ru/InfraServer/New/ConfigRepository/XNotFound:1.0"), ExplicitSerializationOrdered]
	public class XNotFound: 
		AbstractUserException, IIdlEntity 
	{
		#region Constructors
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
			base.GetObjectData(info,context);
		}
		protected XNotFound(System.Runtime.Serialization.SerializationInfo info, 
			System.Runtime.Serialization.StreamingContext context) : base(info,context)
		{
		}

		#region Public Constructors
		public XNotFound() {}
		#endregion
		#endregion
	}
}
