/*
 * Defines the IIOP.NET mapping of three IDL structs and five user exceptions with no fields, all
 * in the InfraServer module. Certificate holds a name plus a public key and a signature as byte
 * arrays. MembershipTicket embeds a Certificate and adds a domain name, an IOR string, two time
 * strings, a revoked flag and a domain signature. ActivityTicket holds a host name, a
 * naming-context IOR string, a revoked flag and a host signature. Each type's repository ID and
 * explicit field order numbers fix its wire layout, so both ends must agree on them.
 */
using System;

namespace garvito.ru.InfraServer
{
	/// <summary>
	/// LayoutKind.Auto lets the runtime arrange fields in memory freely. Marshalling order comes
	/// only from the ExplicitSerializationOrderNr values, so those numbers, not declaration order,
	/// define the wire format.
	/// </summary>
	[Serializable()]
	[global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Auto)]
	[global::Ch.Elca.Iiop.Idl.IdlStructAttribute]
	[global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered]
	[global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/Certificate:1.0")]
	public struct Certificate : global::Ch.Elca.Iiop.Idl.IIdlEntity
	{
		[global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0), global::Ch.Elca.Iiop.Idl.StringValueAttribute, global::Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
		public string sName;
		/// <summary>
		/// Both byte arrays are sent as IDL sequences. The struct holds the array references it is
		/// given, so a caller who changes an array afterwards changes what is sent.
		/// </summary>
		[global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1), global::Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0L)]
		public byte[] sPublicKey;
		[global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(2), global::Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0L)]
		public byte[] sSignature;

		/// <summary>
		/// Because this is a struct, an implicit parameterless constructor also exists and leaves
		/// all three fields null. This constructor only copies its arguments into fields.
		/// </summary>
		public Certificate(string sName, byte[] sPublicKey, byte[] sSignature) 
		{
			this.sName = sName;
			this.sPublicKey = sPublicKey;
			this.sSignature = sSignature;
		}
	}

	/// <summary>
	/// The attribute order here differs from Certificate's, which has no effect: the attributes
	/// describe the type, and field order is set per member.
	/// </summary>
	[Serializable()]
	[global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Auto)]
	[global::Ch.Elca.Iiop.Idl.IdlStructAttribute]
	[global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/MembershipTicket:1.0")]
	[global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered]
	public struct MembershipTicket : global::Ch.Elca.Iiop.Idl.IIdlEntity
	{
		/// <summary>
		/// The nested Certificate is marshalled inline as member 0, in its own field order, before
		/// the domain name.
		/// </summary>
		[global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]
		public global::garvito.ru.InfraServer.Certificate theHostCertificate;
		[global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1), global::Ch.Elca.Iiop.Idl.StringValueAttribute, global::Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
		public string sDomainName;
		[global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(2), global::Ch.Elca.Iiop.Idl.StringValueAttribute, global::Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
		public string sFixedIOR;
		/// <summary>
		/// Creation and expiry times travel as plain strings, and nothing here parses or checks
		/// their format.
		/// </summary>
		[global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(3), global::Ch.Elca.Iiop.Idl.StringValueAttribute, global::Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
		public string sCreationTime;
		[global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(4), global::Ch.Elca.Iiop.Idl.StringValueAttribute, global::Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
		public string sExpireTime;
		/// <summary>
		/// The flag marshals as an IDL boolean at position 5, between the expiry time and the
		/// domain signature.
		/// </summary>
		[global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(5)]
		public bool bRevoked;
		[global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(6), global::Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0L)]
		public byte[] sDomainSignature;

		/// <summary>
		/// The parameters follow serialization order 0 through 6, so a positional call lines up
		/// with the wire layout. Arrays and the nested struct are assigned, not cloned.
		/// </summary>
		public MembershipTicket(	global::garvito.ru.InfraServer.Certificate theHostCertificate, string sDomainName, string sFixedIOR, string sCreationTime, string sExpireTime, bool bRevoked, byte[] sDomainSignature)
		{
			this.theHostCertificate = theHostCertificate;
			this.sDomainName = sDomainName;
			this.sFixedIOR = sFixedIOR;
			this.sCreationTime = sCreationTime;
			this.sExpireTime = sExpireTime;
			this.bRevoked = bRevoked;
			this.sDomainSignature = sDomainSignature;
		}
	}

	[Serializable()]
	[global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Auto)]
	[global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/ActivityTicket:1.0")]
	[global::Ch.Elca.Iiop.Idl.IdlStructAttribute]
	[global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered]
	public struct ActivityTicket : global::Ch.Elca.Iiop.Idl.IIdlEntity
	{
		[global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0), global::Ch.Elca.Iiop.Idl.StringValueAttribute, global::Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
		public string sHostName;
		[global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1), global::Ch.Elca.Iiop.Idl.StringValueAttribute, global::Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
		public string sNameContextIOR;
		/// <summary>
		/// Position 2 places the revoked flag after both strings and before the host signature.
		/// </summary>
		[global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(2)]
		public bool bRevoked;
		[global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(3), global::Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0L)]
		public byte[] sHostSignature;

		/// <summary>
		/// The arguments follow order numbers 0 through 3. The implicit default constructor would
		/// instead leave the strings and array null and bRevoked false.
		/// </summary>
		public ActivityTicket(string sHostName, string sNameContextIOR, bool bRevoked, byte[] sHostSignature)
		{
			this.sHostName = sHostName;
			this.sNameContextIOR = sNameContextIOR;
			this.bRevoked = bRevoked;
			this.sHostSignature = sHostSignature;
		}
	}


	/// <summary>
	/// An exception with no fields is identified to a remote caller only by its repository ID, so
	/// changing that string breaks matching on the other side.
	/// </summary>
	[Serializable, global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered, global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/IllegalSignature:1.0")]
	public class IllegalSignature: global::Ch.Elca.Iiop.AbstractUserException,  global::Ch.Elca.Iiop.Idl.IIdlEntity
	{
		/// <summary>
		/// There is nothing beyond base exception state to write.
		/// </summary>
		public override void GetObjectData(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context)
		{
			base.GetObjectData(info, context);
		}

		protected IllegalSignature(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}

		public IllegalSignature() 
		{
		}
	}

	/// <summary>
	/// Like IllegalSignature, this exception carries no data, and its repository ID alone sets it
	/// apart.
	/// </summary>
	[Serializable, global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered, global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/IllegalTicketType:1.0")]
	public class IllegalTicketType: global::Ch.Elca.Iiop.AbstractUserException,  global::Ch.Elca.Iiop.Idl.IIdlEntity
	{
		public override void GetObjectData(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context)
		{
			base.GetObjectData(info, context);
		}

		protected IllegalTicketType(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}

		public IllegalTicketType() 
		{
		}
	}

	/// <summary>
	/// Its members only delegate to AbstractUserException.
	/// </summary>
	[Serializable, global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered, global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/UnknownDomain:1.0")]
	public class UnknownDomain: global::Ch.Elca.Iiop.AbstractUserException,  global::Ch.Elca.Iiop.Idl.IIdlEntity
	{
		public override void GetObjectData(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context)
		{
			base.GetObjectData(info, context);
		}

		protected UnknownDomain(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}

		public UnknownDomain() 
		{
		}
	}

	/// <summary>
	/// This follows the same pattern, with no fields and serialization handled entirely by the base
	/// class.
	/// </summary>
	[Serializable, global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered, global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/UnknownHost:1.0")]
	public class UnknownHost: global::Ch.Elca.Iiop.AbstractUserException,  global::Ch.Elca.Iiop.Idl.IIdlEntity
	{
		public override void GetObjectData(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context)
		{
			base.GetObjectData(info, context);
		}

		protected UnknownHost(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}

		public UnknownHost() 
		{
		}
	}

	/// <summary>
	/// If a field is added here, both GetObjectData and the protected constructor need matching
	/// keys, as in the domain exceptions that carry strings.
	/// </summary>
	[Serializable, global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered, global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/NoActivityTicket:1.0")]
	public class NoActivityTicket: global::Ch.Elca.Iiop.AbstractUserException,  global::Ch.Elca.Iiop.Idl.IIdlEntity
	{
		public override void GetObjectData(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context)
		{
			base.GetObjectData(info, context);
		}

		protected NoActivityTicket(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}

		public NoActivityTicket() 
		{
		}
	}
}
