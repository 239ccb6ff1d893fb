/*
 * Declares three CORBA user exceptions for the domain module, mapped through IIOP.NET so that a
 * remote peer can recognise each one by its IDL repository ID. Failed carries a Reason string and
 * HostNameIsInvalid carries a Name string, while NotSet carries no data. Each class pairs
 * GetObjectData with a protected constructor, so .NET serialization writes and reads the same
 * keys.
 */
using System;

namespace garvito.ru.InfraServer.Domain_package
{

	[Serializable, global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered, global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/Domain/Failed:1.0")]
	public class Failed: global::Ch.Elca.Iiop.AbstractUserException,  global::Ch.Elca.Iiop.Idl.IIdlEntity
	{
		/// <summary>
		/// Order number 0 makes Reason the first and only member on the wire. WideChar(false)
		/// marshals it as a narrow IDL string rather than a wide one.
		/// </summary>
		[global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0), global::Ch.Elca.Iiop.Idl.StringValueAttribute, global::Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
		public string Reason;

		public override void GetObjectData(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context)
		{
			base.GetObjectData(info, context);
			// The key "Reason" must match the key read in the deserializing constructor, or the
			// value comes back missing after a round trip.
			info.AddValue("Reason", Reason, typeof(string));
		}

		protected Failed(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
			Reason = (string)info.GetValue("Reason", typeof(string));
		}
		/// <summary>
		/// The parameterless constructor leaves Reason null, so set Reason before raising if the
		/// other side expects a value.
		/// </summary>
		public Failed() 
		{
		}
	}
	[Serializable, global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered, global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/Domain/HostNameIsInvalid:1.0")]
	public class HostNameIsInvalid: global::Ch.Elca.Iiop.AbstractUserException,  global::Ch.Elca.Iiop.Idl.IIdlEntity
	{
		[global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0), global::Ch.Elca.Iiop.Idl.StringValueAttribute, global::Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
		public string Name;

		public override void GetObjectData(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context)
		{
			base.GetObjectData(info, context);
			// This uses the same key pairing as Failed: "Name" here must match the GetValue call
			// in the constructor below.
			info.AddValue("Name", Name, typeof(string));
		}

		protected HostNameIsInvalid(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
			Name = (string)info.GetValue("Name", typeof(string));
		}
		public HostNameIsInvalid() 
		{
		}
	}
	[Serializable, global::Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered, global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/InfraServer/Domain/NotSet:1.0")]
	public class NotSet: global::Ch.Elca.Iiop.AbstractUserException,  global::Ch.Elca.Iiop.Idl.IIdlEntity
	{
		/// <summary>
		/// Only base exception state is written, because NotSet declares no fields of its own.
		/// </summary>
		public override void GetObjectData(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context)
		{
			base.GetObjectData(info, context);
		}

		protected NotSet(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}

		public NotSet() 
		{
		}
	}
}
