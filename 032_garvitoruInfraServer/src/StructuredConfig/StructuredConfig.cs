/*
 * Defines IDL structs of the StructuredConfig module and its Limits submodule for IIOP.NET
 * marshalling. They cover category and parameter descriptions, an integer interval, values
 * annotated with text, and a trading offer query. All of them are plain data holders whose
 * constructors assign fields as given. Each field's ExplicitSerializationOrderNr sets its place on
 * the wire, and WideChar selects a narrow string or a wstring per field.
 */
using System;
using System.Runtime.InteropServices;
using Ch.Elca.Iiop.Idl;
namespace garvito.ru.InfraServer.StructuredConfig{
	#region CategoryDesc struct
	[Serializable , StructLayout(LayoutKind.Auto),RepositoryIDAttribute("IDL:garvito.ru/InfraServer/StructuredConfig/CategoryDesc:1.0")]
	[IdlStruct,ExplicitSerializationOrdered()]
	public struct CategoryDesc: Ch.Elca.Iiop.Idl.IIdlEntity{
		/// <summary>
		/// The key name is narrow, while friendly_name and description at orders 1 and 2 are
		/// wstrings, so only the display texts may hold characters outside the narrow code set.
		/// </summary>
		[StringValueAttribute , WideChar(false) , ExplicitSerializationOrderNr(0)]
		public System.String category_name;
		[StringValueAttribute , WideChar(true) , ExplicitSerializationOrderNr(1)]
		public System.String friendly_name;
		[StringValueAttribute , WideChar(true) , ExplicitSerializationOrderNr(2)]
		public System.String description;
		public CategoryDesc(System.String category_name, System.String friendly_name, System.String description) {
			this.category_name = category_name;
			this.friendly_name = friendly_name;
			this.description = description;}
	}
	#endregion
	#region DrarerexParam struct
	[Serializable , StructLayout(LayoutKind.Auto),RepositoryIDAttribute("IDL:garvito.ru/InfraServer/StructuredConfig/DrarerexParam:1.0")]
	[IdlStruct,ExplicitSerializationOrdered()]
	public struct DrarerexParam: Ch.Elca.Iiop.Idl.IIdlEntity{
		/// <summary>
		/// Both members are narrow strings: Value stays text whatever Type names, and nothing in
		/// this struct converts it.
		/// </summary>
		[StringValueAttribute , WideChar(false) , ExplicitSerializationOrderNr(0)]
		public System.String Type;
		[StringValueAttribute , WideChar(false) , ExplicitSerializationOrderNr(1)]
		public System.String Value;
		public DrarerexParam(System.String Type, System.String Value) {
			this.Type = Type;
			this.Value = Value;}
	}
	#endregion
}
namespace garvito.ru.InfraServer.StructuredConfig.Limits{
	#region IntervalLong struct
	[Serializable , StructLayout(LayoutKind.Auto),RepositoryIDAttribute("IDL:garvito.ru/InfraServer/StructuredConfig/Limits/IntervalLong:1.0")]
	[IdlStruct,ExplicitSerializationOrdered()]
	public struct IntervalLong: Ch.Elca.Iiop.Idl.IIdlEntity{
		/// <summary>
		/// The Int32 fields match IDL long. The constructor stores the bounds as given with no
		/// order check, so IntervalLong(10, 5) keeps low 10 and high 5.
		/// </summary>
		[ExplicitSerializationOrderNr(0)]
		public System.Int32 low;
		[ExplicitSerializationOrderNr(1)]
		public System.Int32 high;
		public IntervalLong(System.Int32 low, System.Int32 high) {
			this.low = low;
			this.high = high;}
	}
	#endregion
	#region AnnotatedDouble struct
	[Serializable , StructLayout(LayoutKind.Auto),RepositoryIDAttribute("IDL:garvito.ru/InfraServer/StructuredConfig/Limits/AnnotatedDouble:1.0")]
	[IdlStruct,ExplicitSerializationOrdered()]
	public struct AnnotatedDouble: Ch.Elca.Iiop.Idl.IIdlEntity{
		/// <summary>
		/// Double matches IDL double; the paired description is a wstring.
		/// </summary>
		[ExplicitSerializationOrderNr(0)]
		public System.Double value;
		[StringValueAttribute , WideChar(true) , ExplicitSerializationOrderNr(1)]
		public System.String description;
		public AnnotatedDouble(System.Double value, System.String description) {
			this.value = value;
			this.description = description;}
	}
	#endregion
	#region AnnotatedString struct
	[Serializable , StructLayout(LayoutKind.Auto),RepositoryIDAttribute("IDL:garvito.ru/InfraServer/StructuredConfig/Limits/AnnotatedString:1.0")]
	[IdlStruct,ExplicitSerializationOrdered()]
	public struct AnnotatedString: Ch.Elca.Iiop.Idl.IIdlEntity{
		/// <summary>
		/// Unlike AnnotatedDouble, the value here is a narrow string, while its description stays
		/// wide.
		/// </summary>
		[StringValueAttribute , WideChar(false) , ExplicitSerializationOrderNr(0)]
		public System.String value;
		[StringValueAttribute , WideChar(true) , ExplicitSerializationOrderNr(1)]
		public System.String description;
		public AnnotatedString(System.String value, System.String description) {
			this.value = value;
			this.description = description;}
	}
	#endregion
	#region ServiceOfferSet struct
	[Serializable , StructLayout(LayoutKind.Auto),RepositoryIDAttribute("IDL:garvito.ru/InfraServer/StructuredConfig/Limits/ServiceOfferSet:1.0")]
	[ExplicitSerializationOrdered(),IdlStruct]
	public struct ServiceOfferSet: Ch.Elca.Iiop.Idl.IIdlEntity{
		/// <summary>
		/// Two narrow strings sent in order: the offer type first, then the predicate text, which
		/// this struct holds without parsing.
		/// </summary>
		[StringValueAttribute , WideChar(false) , ExplicitSerializationOrderNr(0)]
		public System.String offer_type;
		[StringValueAttribute , WideChar(false) , ExplicitSerializationOrderNr(1)]
		public System.String predicate;
		public ServiceOfferSet(System.String offer_type, System.String predicate) {
			this.offer_type = offer_type;
			this.predicate = predicate;}
	}
	#endregion
}
