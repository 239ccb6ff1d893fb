using System;
using omg.org.CORBA;
using Ch.Elca.Iiop;
using Ch.Elca.Iiop.Idl;


namespace garvito.ru.InfraServer.StructuredConfig /* IDL IDL:garvito.ru/InfraServer/StructuredConfig:1.0 */{
#pragma warning disable 1591 // disable warnings for missing xml comments
// Mapping for IDL struct PropertyDesc:

/**
 * IDL definition: struct PropertyDesc
 * { 
 *   string property_name; 
 *   CORBA.TypeCode value_type; 
 *   CORBA.Any value_limits; 
 *   garvito.ru::InfraServer::StructuredConfig::StructuredProperties dependants; 
 *   string[] categories; 
 *   string friendly_name; 
 *   string description; 
 * };
 */
[Serializable()]
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
[IdlStruct]
[RepositoryID("IDL:garvito.ru/InfraServer/StructuredConfig/PropertyDesc:1.0")]
[ExplicitSerializationOrdered]
public struct PropertyDesc :
	IIdlEntity {


	/* constructors */
	/**
	 * Constructor for struct PropertyDesc
	 * 
	 * Parameters: 
	 * 		property_name 
	 * 		value_type 
	 * 		value_limits 
	 * 		dependants 
	 * 		categories 
	 * 		friendly_name 
	 * 		description 
	 */
	 public PropertyDesc(
		string property_name, 
		omg.org.CORBA.TypeCode value_type, 
		object value_limits, 
		System.String[] dependants, 
		System.String[] categories, 
		string friendly_name, 
		string description) {
		// A struct constructor must assign every field before returning, so a field added to the
		// struct needs a line here too.
		this.property_name = property_name; 
		// The wire order comes from ExplicitSerializationOrderNr, not from the order of assignment
		// or declaration, so value_type is marshalled second.
		this.value_type = value_type; 
		// This is marshalled as an IDL any, so the stored object must map to an IDL type.
		this.value_limits = value_limits; 
		// The IDL typedef StructuredProperties maps to a plain string array; IdlSequence(0) marks
		// it as unbounded.
		this.dependants = dependants; 
		this.categories = categories; 
		// friendly_name and description are wide strings (wstring), while the other text fields
		// are narrow.
		this.friendly_name = friendly_name; 
		this.description = description; 
	}

	/* public read/write fields */
	/**
	 * IDL:	string property_name;
	 */
	[WideCharAttribute(false)]
	[StringValueAttribute]
	[ExplicitSerializationOrderNr(0)]
	public string property_name;

	/**
	 * IDL:	any value_limits;
	 */
	[ObjectIdlTypeAttribute(IdlTypeObject.Any)]
	[ExplicitSerializationOrderNr(2)]
	public object value_limits;

	/**
	 * IDL:	string[] dependants;
	 */
	[WideCharAttribute(false)]
	[StringValueAttribute]
	[IdlSequence(0)]
	[ExplicitSerializationOrderNr(3)]
	public System.String[] dependants;

	/**
	 * IDL:	string[] categories;
	 */
	[WideCharAttribute(false)]
	[StringValueAttribute]
	[IdlSequence(0)]
	[ExplicitSerializationOrderNr(4)]
	public System.String[] categories;

	/**
	 * IDL:	string friendly_name;
	 */
	[WideCharAttribute(true)]
	[StringValueAttribute]
	[ExplicitSerializationOrderNr(5)]
	public string friendly_name;

	/**
	 * IDL:	string description;
	 */
	[WideCharAttribute(true)]
	[StringValueAttribute]
	[ExplicitSerializationOrderNr(6)]
	public string description;

	/**
	 * IDL:	CORBA::TypeCode value_type;
	 */
	[ExplicitSerializationOrderNr(1)]
	public omg.org.CORBA.TypeCode value_type;

}
#pragma warning restore 1591
}
