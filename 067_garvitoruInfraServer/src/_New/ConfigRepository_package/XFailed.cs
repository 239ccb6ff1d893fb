/*
 * Declares the failure that many ConfigRepository operations list: a CORBA user exception whose
 * only field, Reason, is marshalled first because of its order number 0.
 */
using System;
using Ch.Elca.Iiop;
using Ch.Elca.Iiop.Idl;

namespace garvito.ru.InfraServer._New.ConfigRepository_package {
	[Serializable, RepositoryID("IDL:garvito.ru/InfraServer/New/ConfigRepository/XFailed:1.0"), ExplicitSerializationOrdered]
	public class XFailed: 
		AbstractUserException, IIdlEntity 
	{
		#region Public Fields
		[WideChar(false), ExplicitSerializationOrderNr(0), StringValue] public string Reason;
		#endregion

		#region Constructors
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
			base.GetObjectData(info,context);
			info.AddValue("Reason", this.Reason, typeof(string));
		}
		protected XFailed(System.Runtime.Serialization.SerializationInfo info, 
			System.Runtime.Serialization.StreamingContext context) : base(info,context) {
			Reason = (string)info.GetValue("Reason", typeof(string));
		}

		#region Public Constructors
		/// <summary>
		/// Leaves Reason null; set it before throwing if callers are to see a reason.
		/// </summary>
		public XFailed() { }
		#endregion
		#endregion
	}
}
