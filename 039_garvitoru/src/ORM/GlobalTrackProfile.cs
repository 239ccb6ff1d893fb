/*
 * Carries one profile record as an IIOP struct made of four narrow strings and a Rectangle,
 * marshalled in the fixed order given by the serialization order numbers 0 to 4 rather than by
 * declaration order. The constructor fills every field, while the struct's implicit default leaves
 * the strings null.
 */
namespace garvito.ru.ORM {


///<summary>Serializable structure.</summary>
[global::System.Serializable()]
[global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/ORM/GlobalTrackProfile:1.0")]
[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderedAttribute()]
[Ch.Elca.Iiop.Idl.IdlStructAttribute()]
[global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Auto)]
public struct GlobalTrackProfile : global::Ch.Elca.Iiop.Idl.IIdlEntity {
///<summary>generated via IDL-CS mapping.</summary>
[Ch.Elca.Iiop.Idl.StringValueAttribute()]
[Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
 [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNrAttribute(0)]
public
string 
GlobalTrackId;

///<summary>generated via IDL-CS mapping.</summary>
[Ch.Elca.Iiop.Idl.StringValueAttribute()]
[Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
 [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNrAttribute(1)]
public
string 
ProfileId;

///<summary>generated via IDL-CS mapping.</summary>
[Ch.Elca.Iiop.Idl.StringValueAttribute()]
[Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
 [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNrAttribute(2)]
public
string 
Timestamp;

///<summary>generated via IDL-CS mapping.</summary>
[Ch.Elca.Iiop.Idl.StringValueAttribute()]
[Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
 [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNrAttribute(3)]
public
string 
ProfileOrigin;

///<summary>generated via IDL-CS mapping.</summary>
 [Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNrAttribute(4)]
public
garvito.ru.ORM.Rectangle 
Rect;
/// <summary>Generated constructor to allow explicit setting of all fields.</summary>
public GlobalTrackProfile(
string
 GlobalTrackId, 
string
 ProfileId, 
string
 Timestamp, 
string
 ProfileOrigin, 
garvito.ru.ORM.Rectangle
 Rect) {
    // Each parameter has the same name as its field, so the this qualifier is what targets the
    // field; without it, each parameter would be assigned to itself and the field would stay at
    // its default.
    this.GlobalTrackId = GlobalTrackId;
    this.ProfileId = ProfileId;
    // Timestamp is stored as the caller gives it, with no parsing or format check here.
    this.Timestamp = Timestamp;
    this.ProfileOrigin = ProfileOrigin;
    this.Rect = Rect;
} 
};
}
