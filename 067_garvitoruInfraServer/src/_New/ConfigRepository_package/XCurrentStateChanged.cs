/*
 * Declares one of the four exceptions that ConfigRepository.Commit lists. It is a CORBA user
 * exception with no fields, so callers can tell it apart only by its type and RepositoryID.
 */
using System;
using Ch.Elca.Iiop;
using Ch.Elca.Iiop.Idl;

namespace garvito.ru.InfraServer._New.ConfigRepository_package {
	[Serializable, RepositoryID("IDL:garvito.ru/InfraServer/New/ConfigRepository/XCurrentStateChanged:1.0"), ExplicitSerializationOrdered]
	public class XCurrentStateChanged: 
		AbstractUserException, IIdlEntity 
	{
		#region Constructors
		/// <summary>
		/// Writes only base state, since the class adds nothing to serialize.
		/// </summary>
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
			base.GetObjectData(info,context);
		}
		protected XCurrentStateChanged(System.Runtime.Serialization.SerializationInfo info, 
			System.Runtime.Serialization.StreamingContext context) : base(info,context)
		{
		}

		#region Public Constructors
		public XCurrentStateChanged() {}
		#endregion
		#endregion
	}
}
