/*
 * Defines an IDL struct for IIOP.NET that pairs a feature name with a count. The explicit order
 * numbers make feature marshal before count, and the string is sent as a narrow rather than a wide
 * IDL string.
 */
namespace garvito.ru.InfraServer.LicenseService_package
{
	
	
	/// <summary>
	/// Struct Constraint
	/// </summary>
	[System.Serializable()]
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
	[Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/LicenseService/Constraint:1.0")]
	[Ch.Elca.Iiop.Idl.IdlStructAttribute()]
	[Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered()]
	public struct Constraint : Ch.Elca.Iiop.Idl.IIdlEntity
	{
		
		/// <summary>
		/// Public Field
		/// </summary>
		[Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
		[Ch.Elca.Iiop.Idl.StringValueAttribute()]
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
		public string feature;
		
		/// <summary>
		/// Public Field
		/// </summary>
		[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]
		public int count;
		
		/// <summary>
		/// Sets both fields, since a struct constructor must assign every field before it returns.
		/// </summary>
		public Constraint(string feature, int count)
		{
			this.feature = feature;
			this.count = count;
		}
	}
}
