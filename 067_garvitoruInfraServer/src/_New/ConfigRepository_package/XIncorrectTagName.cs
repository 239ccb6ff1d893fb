/*
 * Declares the field-less CORBA user exception listed by ConfigRepository's Tag and RemoveTag, the
 * two operations that take a tag name.
 */
using System;
using Ch.Elca.Iiop;
using Ch.Elca.Iiop.Idl;

namespace garvito.ru.InfraServer._New.ConfigRepository_package {
	[Serializable, RepositoryID("IDL:garvito.ru/InfraServer/New/ConfigRepository/XIncorrectTagName:1.0"), ExplicitSerializationOrdered]
	public class XIncorrectTagName: 
		AbstractUserException, IIdlEntity 
	{
		#region Constructors
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
			base.GetObjectData(info,context);
		}
		/// <summary>
		/// Deserialization constructor; the base restores all state because the class declares
		/// none.
		/// </summary>
		protected XIncorrectTagName(System.Runtime.Serialization.SerializationInfo info, 
			System.Runtime.Serialization.StreamingContext context) : base(info,context)
		{
		}

		#region Public Constructors
		public XIncorrectTagName() {}
		#endregion
		#endregion
	}
}
