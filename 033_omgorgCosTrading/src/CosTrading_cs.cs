/*
 * Declares the data types and user exceptions that a trading service exchanges over CORBA IIOP,
 * spread across the CosTrading namespace and its Lookup_package and Register_package
 * sub-namespaces. Attributes tie each type to an IDL repository ID. On the structs and exceptions,
 * explicit order numbers fix the sequence in which fields are marshalled. Every exception also
 * supports .NET serialization: it writes its fields under string keys after the base data, and a
 * protected constructor reads the same keys back. SpecifiedProps is the only union. Its
 * discriminator decides whether the prop_names array is present, and its accessors, setters and
 * serialization all check that discriminator before touching the array.
 */
using System;
using System.Runtime.InteropServices;
using Ch.Elca.Iiop.Idl;
using omg.org.CORBA;
using omg.org.CosTrading.Lookup_package;
using omg.org.CosTrading.Register_package;

namespace omg.org.CosTrading {
#pragma warning disable 1591
    
    
    #region Types
    /// <summary>
    /// IDL struct pairing an object reference with its property sequence. The order numbers on the
    /// fields, not their declaration order, decide how they are written on the wire, so changing a
    /// number changes the layout the remote peer has to read.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    [Serializable()]
    [ExplicitSerializationOrdered()]
    [IdlStruct()]
    [RepositoryID("IDL:omg.org/CosTrading/Offer:1.0")]
    public struct Offer : Ch.Elca.Iiop.Idl.IIdlEntity {

        /// <summary>
        /// Typed as MarshalByRefObject so that any remotable object can be passed as the offered
        /// reference; it is marshalled first, with order 0.
        /// </summary>
        [ExplicitSerializationOrderNr(0)]
        public System.MarshalByRefObject reference;
        /// <summary>
        /// Marshalled second, as an IDL sequence. The constructor stores whatever array it
        /// receives, null included, without copying it, so the caller decides between null and an
        /// empty array.
        /// </summary>
        [IdlSequence(0L)]
        [ExplicitSerializationOrderNr(1)]
        public _Property[] properties;

        /// <summary>
        /// Convenience constructor that fills both fields; a default(Offer) leaves both of them
        /// null instead.
        /// </summary>
        public Offer(System.MarshalByRefObject reference, _Property[] properties) {
            this.reference = reference;
            this.properties = properties;
        }
    }
    #endregion
    #region Exceptions

    /// <summary>
    /// Exception with no payload fields, so its serialization only forwards to the base class. The
    /// repository ID alone identifies it to the remote side.
    /// </summary>
    [Serializable()]
    [RepositoryID("IDL:omg.org/CosTrading/UnknownMaxLeft:1.0")]
    [ExplicitSerializationOrdered()]
    public class UnknownMaxLeft : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity {
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
            base.GetObjectData(info, context);
        }
        
        /// <summary>
        /// Deserialization constructor, reached through reflection by the formatter; being
        /// protected keeps it out of ordinary construction.
        /// </summary>
        protected UnknownMaxLeft(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
                base(info, context) {
        }
        
        /// <summary>
        /// Public parameterless constructor that lets code create the exception in order to throw
        /// it.
        /// </summary>
        public UnknownMaxLeft() {
        }
    }
    
    /// <summary>
    /// Payload-free exception with the same shape as UnknownMaxLeft: serialization and both
    /// constructors only forward to the base.
    /// </summary>
    [Serializable()]
    [RepositoryID("IDL:omg.org/CosTrading/NotImplemented:1.0")]
    [ExplicitSerializationOrdered()]
    public class NotImplemented : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity {
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
            base.GetObjectData(info, context);
        }
        
        protected NotImplemented(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
                base(info, context) {
        }
        
        public NotImplemented() {
        }
    }
    
    /// <summary>
    /// Carries the rejected service type name as its single marshalled field.
    /// </summary>
    [Serializable()]
    [RepositoryID("IDL:omg.org/CosTrading/IllegalServiceType:1.0")]
    [ExplicitSerializationOrdered()]
    public class IllegalServiceType : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity {

        /// <summary>
        /// WideChar(false) marshals the field as a narrow IDL string rather than a wide one, and
        /// StringValue keeps it a plain string rather than a boxed value type.
        /// </summary>
        [WideChar(false)]
        [ExplicitSerializationOrderNr(0)]
        [StringValue()]
        public string type;

        /// <summary>
        /// Writes the base exception data first, then the field under the key "type". The
        /// deserialization constructor reads the same key, so renaming it on one side only breaks
        /// the round trip.
        /// </summary>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
            base.GetObjectData(info, context);
            info.AddValue("type", this.type, typeof(string));
        }
        
        /// <summary>
        /// Reads back the key written by GetObjectData; SerializationInfo.GetValue throws if that
        /// key is absent.
        /// </summary>
        protected IllegalServiceType(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
                base(info, context) {
            this.type = ((string)(info.GetValue("type", typeof(string))));
        }
        
        /// <summary>
        /// Leaves type null until the caller assigns it before throwing.
        /// </summary>
        public IllegalServiceType() {
        }
    }
    
    /// <summary>
    /// Same shape as IllegalServiceType: one narrow string serialized under "type". The listing
    /// order of the attributes on the field has no effect; only the order number counts.
    /// </summary>
    [Serializable()]
    [RepositoryID("IDL:omg.org/CosTrading/UnknownServiceType:1.0")]
    [ExplicitSerializationOrdered()]
    public class UnknownServiceType : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity {

        [StringValue()]
        [WideChar(false)]
        [ExplicitSerializationOrderNr(0)]
        public string type;

        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
            base.GetObjectData(info, context);
            info.AddValue("type", this.type, typeof(string));
        }
        
        protected UnknownServiceType(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
                base(info, context) {
            this.type = ((string)(info.GetValue("type", typeof(string))));
        }
        
        public UnknownServiceType() {
        }
    }
    
    /// <summary>
    /// Carries one property name, serialized under the key "name" and marshalled as a narrow
    /// string.
    /// </summary>
    [Serializable()]
    [RepositoryID("IDL:omg.org/CosTrading/IllegalPropertyName:1.0")]
    [ExplicitSerializationOrdered()]
    public class IllegalPropertyName : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity {

        [WideChar(false)]
        [ExplicitSerializationOrderNr(0)]
        [StringValue()]
        public string name;

        /// <summary>
        /// Adds the name after the base data; the constructor below must read exactly this key.
        /// </summary>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
            base.GetObjectData(info, context);
            info.AddValue("name", this.name, typeof(string));
        }
        
        protected IllegalPropertyName(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
                base(info, context) {
            this.name = ((string)(info.GetValue("name", typeof(string))));
        }
        
        public IllegalPropertyName() {
        }
    }
    
    /// <summary>
    /// Same single-name layout as IllegalPropertyName, told apart from it on the wire only by its
    /// repository ID.
    /// </summary>
    [Serializable()]
    [RepositoryID("IDL:omg.org/CosTrading/DuplicatePropertyName:1.0")]
    [ExplicitSerializationOrdered()]
    public class DuplicatePropertyName : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity {

        [ExplicitSerializationOrderNr(0)]
        [WideChar(false)]
        [StringValue()]
        public string name;

        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
            base.GetObjectData(info, context);
            info.AddValue("name", this.name, typeof(string));
        }
        
        protected DuplicatePropertyName(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
                base(info, context) {
            this.name = ((string)(info.GetValue("name", typeof(string))));
        }
        
        public DuplicatePropertyName() {
        }
    }
    
    /// <summary>
    /// Carries two fields: the service type name at order 0 and the offending property at order 1.
    /// </summary>
    [Serializable()]
    [RepositoryID("IDL:omg.org/CosTrading/PropertyTypeMismatch:1.0")]
    [ExplicitSerializationOrdered()]
    public class PropertyTypeMismatch : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity {

        [WideChar(false)]
        [ExplicitSerializationOrderNr(0)]
        [StringValue()]
        public string type;
        [ExplicitSerializationOrderNr(1)]
        public _Property prop;

        /// <summary>
        /// Stores both fields under their own keys after the base data. prop is stored with the
        /// declared type _Property, so whatever the formatter needs to serialize that type must
        /// hold for this exception to round-trip.
        /// </summary>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
            base.GetObjectData(info, context);
            info.AddValue("type", this.type, typeof(string));
            info.AddValue("prop", this.prop, typeof(_Property));
        }
        
        /// <summary>
        /// Restores type and then prop from the keys written by GetObjectData; the order of the
        /// reads does not matter, but the key names do.
        /// </summary>
        protected PropertyTypeMismatch(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
                base(info, context) {
            this.type = ((string)(info.GetValue("type", typeof(string))));
            this.prop = ((_Property)(info.GetValue("prop", typeof(_Property))));
        }
        
        public PropertyTypeMismatch() {
        }
    }

    /// <summary>
    /// Two narrow strings, type at order 0 and name at order 1, both written in that order by
    /// GetObjectData and read back by the protected constructor.
    /// </summary>
    [Serializable()]
    [RepositoryID("IDL:omg.org/CosTrading/MissingMandatoryProperty:1.0")]
    [ExplicitSerializationOrdered()]
    public class MissingMandatoryProperty : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity {

        [WideChar(false)]
        [ExplicitSerializationOrderNr(0)]
        [StringValue()]
        public string type;
        [WideChar(false)]
        [ExplicitSerializationOrderNr(1)]
        [StringValue()]
        public string name;

        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
            base.GetObjectData(info, context);
            info.AddValue("type", this.type, typeof(string));
            info.AddValue("name", this.name, typeof(string));
        }
        
        protected MissingMandatoryProperty(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
                base(info, context) {
            this.type = ((string)(info.GetValue("type", typeof(string))));
            this.name = ((string)(info.GetValue("name", typeof(string))));
        }
        
        public MissingMandatoryProperty() {
        }
    }
    
    /// <summary>
    /// Same two-string layout as MissingMandatoryProperty. type is order 0 and name is order 1,
    /// even though their attributes are listed in a different sequence on each field.
    /// </summary>
    [Serializable()]
    [RepositoryID("IDL:omg.org/CosTrading/ReadonlyDynamicProperty:1.0")]
    [ExplicitSerializationOrdered()]
    public class ReadonlyDynamicProperty : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity {

        [StringValue()]
        [WideChar(false)]
        [ExplicitSerializationOrderNr(0)]
        public string type;
        [ExplicitSerializationOrderNr(1)]
        [WideChar(false)]
        [StringValue()]
        public string name;

        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
            base.GetObjectData(info, context);
            info.AddValue("type", this.type, typeof(string));
            info.AddValue("name", this.name, typeof(string));
        }
        
        protected ReadonlyDynamicProperty(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
                base(info, context) {
            this.type = ((string)(info.GetValue("type", typeof(string))));
            this.name = ((string)(info.GetValue("name", typeof(string))));
        }
        
        public ReadonlyDynamicProperty() {
        }
    }
    
    /// <summary>
    /// Carries the rejected constraint text under the key "constr".
    /// </summary>
    [Serializable()]
    [RepositoryID("IDL:omg.org/CosTrading/IllegalConstraint:1.0")]
    [ExplicitSerializationOrdered()]
    public class IllegalConstraint : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity {

        [WideChar(false)]
        [ExplicitSerializationOrderNr(0)]
        [StringValue()]
        public string constr;

        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
            base.GetObjectData(info, context);
            info.AddValue("constr", this.constr, typeof(string));
        }
        
        protected IllegalConstraint(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
                base(info, context) {
            this.constr = ((string)(info.GetValue("constr", typeof(string))));
        }
        
        public IllegalConstraint() {
        }
    }
    
    /// <summary>
    /// Its payload is typed as the Lookup interface rather than MarshalByRefObject, so only a
    /// Lookup reference can be stored in it.
    /// </summary>
    [Serializable()]
    [RepositoryID("IDL:omg.org/CosTrading/InvalidLookupRef:1.0")]
    [ExplicitSerializationOrdered()]
    public class InvalidLookupRef : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity {

        [ExplicitSerializationOrderNr(0)]
        public omg.org.CosTrading.Lookup target;

        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
            base.GetObjectData(info, context);
            info.AddValue("target", this.target, typeof(omg.org.CosTrading.Lookup));
        }
        
        protected InvalidLookupRef(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
                base(info, context) {
            // Casts the restored value to Lookup; a stored value of another type would fail here
            // with an invalid cast.
            this.target = ((omg.org.CosTrading.Lookup)(info.GetValue("target", typeof(omg.org.CosTrading.Lookup))));
        }
        
        public InvalidLookupRef() {
        }
    }
    
    /// <summary>
    /// Carries one offer identifier under the key "id", marshalled as a narrow string.
    /// </summary>
    [Serializable()]
    [RepositoryID("IDL:omg.org/CosTrading/IllegalOfferId:1.0")]
    [ExplicitSerializationOrdered()]
    public class IllegalOfferId : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity {

        [WideChar(false)]
        [ExplicitSerializationOrderNr(0)]
        [StringValue()]
        public string id;

        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
            base.GetObjectData(info, context);
            info.AddValue("id", this.id, typeof(string));
        }
        
        protected IllegalOfferId(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
                base(info, context) {
            this.id = ((string)(info.GetValue("id", typeof(string))));
        }
        
        public IllegalOfferId() {
        }
    }
    
    /// <summary>
    /// Same single-id layout as IllegalOfferId; the two differ only in their repository ID.
    /// </summary>
    [Serializable()]
    [RepositoryID("IDL:omg.org/CosTrading/UnknownOfferId:1.0")]
    [ExplicitSerializationOrdered()]
    public class UnknownOfferId : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity {

        [WideChar(false)]
        [ExplicitSerializationOrderNr(0)]
        [StringValue()]
        public string id;

        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
            base.GetObjectData(info, context);
            info.AddValue("id", this.id, typeof(string));
        }
        
        protected UnknownOfferId(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
                base(info, context) {
            this.id = ((string)(info.GetValue("id", typeof(string))));
        }
        
        public UnknownOfferId() {
        }
    }
    
    /// <summary>
    /// Carries one policy name under the key "name".
    /// </summary>
    [Serializable()]
    [RepositoryID("IDL:omg.org/CosTrading/DuplicatePolicyName:1.0")]
    [ExplicitSerializationOrdered()]
    public class DuplicatePolicyName : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity {

        [WideChar(false)]
        [ExplicitSerializationOrderNr(0)]
        [StringValue()]
        public string name;

        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
            base.GetObjectData(info, context);
            info.AddValue("name", this.name, typeof(string));
        }
        
        protected DuplicatePolicyName(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
                base(info, context) {
            this.name = ((string)(info.GetValue("name", typeof(string))));
        }
        
        public DuplicatePolicyName() {
        }
    }
    #endregion
}
namespace omg.org.CosTrading.Lookup_package {
#pragma warning disable 1591
    
    /// <summary>
    /// IDL union over HowManyProps in which only the some case carries data, the prop_names array,
    /// and every other discriminator value carries nothing. It implements ISerializable itself and
    /// writes only the members that the current discriminator makes valid.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    [Serializable()]
    [IdlUnion()]
    [RepositoryID("IDL:omg.org/CosTrading/Lookup/SpecifiedProps:1.0")]
    public struct SpecifiedProps : Ch.Elca.Iiop.Idl.IIdlEntity, System.Runtime.Serialization.ISerializable {

        /// <summary>
        /// Meaningful only while the discriminator is some; no accessor reads it in any other case.
        /// </summary>
        [StringValue()]
        [IdlSequence(0L)]
        [WideChar(false)]
        private string[] m_prop_names;
        /// <summary>
        /// Selects the active branch. Only Setprop_names, SetDefault and the deserialization
        /// constructor assign it.
        /// </summary>
        private omg.org.CosTrading.Lookup_package.HowManyProps m_discriminator;
        /// <summary>
        /// False in default(SpecifiedProps). In that state Getprop_names throws and GetObjectData
        /// writes nothing but this flag.
        /// </summary>
        private bool m_initalized;
        /// <summary>
        /// Type used by GetFieldForDiscriminator to look up the private field by its name string,
        /// so renaming m_prop_names requires changing that string too.
        /// </summary>
        public static System.Type s_type = typeof(SpecifiedProps);

        /// <summary>
        /// Lets callers check whether a setter has run before trusting Discriminator, which
        /// otherwise only holds the enum's default value.
        /// </summary>
        public bool IsInitalized {

            get {
                return m_initalized;
            }
        }

        public HowManyProps Discriminator {

            get {
                return m_discriminator;
            }
        }
        
        /// <summary>
        /// Lists the discriminator values that have a branch of their own. Only some does, so every
        /// other value is treated as a branch without data.
        /// </summary>
        private static object[] GetCoveredDiscrValues() {
            object[] retval = new object[1];
            retval[0] = HowManyProps.some;
            return retval;
        }

        [return: IdlSequence(0L)]
        [return: StringValue()]
        [return: WideChar(false)]
        public string[] Getprop_names() {
            // Both checks raise the same BAD_OPERATION: first when no setter has run yet, then
            // when the active branch is not some.
            if ((m_initalized != true)) {
                throw new omg.org.CORBA.BAD_OPERATION(34, omg.org.CORBA.CompletionStatus.Completed_MayBe);
            }
            if ((m_discriminator != HowManyProps.some)) {
                throw new omg.org.CORBA.BAD_OPERATION(34, omg.org.CORBA.CompletionStatus.Completed_MayBe);
            }
            // Returns the stored array itself, not a copy, so changes the caller makes to it show
            // through in the union.
            return m_prop_names;
        }

        /// <summary>
        /// Selects the some branch and stores the array in one step. A null array is accepted and
        /// stored as it is.
        /// </summary>
        public void Setprop_names([StringValue()] [WideChar(false)] [IdlSequence(0L)] string[] val) {
            m_initalized = true;
            m_prop_names = val;
            m_discriminator = HowManyProps.some;
        }
        
        /// <summary>
        /// Selects a branch that carries no data. Passing some is rejected with BAD_PARAM, because
        /// that branch needs an array and has to be set through Setprop_names.
        /// </summary>
        public void SetDefault(HowManyProps discrVal) {
            m_initalized = true;
            m_discriminator = discrVal;
            if ((m_discriminator == HowManyProps.some)) {
                throw new omg.org.CORBA.BAD_PARAM(34, omg.org.CORBA.CompletionStatus.Completed_MayBe);
            }
        }
        
        /// <summary>
        /// Maps a discriminator value to the field holding that branch's data: m_prop_names for
        /// some, and null for every branch without data.
        /// </summary>
        private static System.Reflection.FieldInfo GetFieldForDiscriminator(omg.org.CosTrading.Lookup_package.HowManyProps discrVal) {
            if ((discrVal == HowManyProps.some)) {
                return s_type.GetField("m_prop_names", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            }
            return null;
        }
        
        /// <summary>
        /// Returns null because the union has no default branch with a field of its own.
        /// </summary>
        private static System.Reflection.FieldInfo GetDefaultField() {
            return null;
        }
        
        /// <summary>
        /// Writes m_initalized always, the discriminator only when initialized, and the array only
        /// for some. For example, after Setprop_names(new[] {"a", "b"}) three entries are written,
        /// while a default(SpecifiedProps) writes only the flag.
        /// </summary>
        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
            info.AddValue("m_initalized", this.m_initalized, typeof(bool));
            if ((m_initalized == true)) {
                info.AddValue("m_discriminator", this.m_discriminator, typeof(omg.org.CosTrading.Lookup_package.HowManyProps));
                if ((m_discriminator == HowManyProps.some)) {
                    info.AddValue("m_prop_names", this.m_prop_names, typeof(string[]));
                }
            }
        }
        
        /// <summary>
        /// Mirrors GetObjectData and reads each key only under the same condition under which it
        /// was written. An uninitialized union therefore restores with its other fields left at
        /// their defaults.
        /// </summary>
        private SpecifiedProps(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
            this.m_initalized = ((bool)(info.GetValue("m_initalized", typeof(bool))));
            if ((m_initalized == true)) {
                this.m_discriminator = ((HowManyProps)(info.GetValue("m_discriminator", typeof(HowManyProps))));
                if ((m_discriminator == HowManyProps.some)) {
                    this.m_prop_names = ((string[])(info.GetValue("m_prop_names", typeof(string[]))));
                }
            }
        }
    }
    #region Exceptions

    /// <summary>
    /// Carries the rejected preference text under the key "pref".
    /// </summary>
    [Serializable()]
    [RepositoryID("IDL:omg.org/CosTrading/Lookup/IllegalPreference:1.0")]
    [ExplicitSerializationOrdered()]
    public class IllegalPreference : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity {

        [WideChar(false)]
        [ExplicitSerializationOrderNr(0)]
        [StringValue()]
        public string pref;

        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
            base.GetObjectData(info, context);
            info.AddValue("pref", this.pref, typeof(string));
        }
        
        protected IllegalPreference(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
                base(info, context) {
            this.pref = ((string)(info.GetValue("pref", typeof(string))));
        }
        
        public IllegalPreference() {
        }
    }
    
    /// <summary>
    /// Carries one policy name under the key "name", marshalled as a narrow string.
    /// </summary>
    [Serializable()]
    [RepositoryID("IDL:omg.org/CosTrading/Lookup/IllegalPolicyName:1.0")]
    [ExplicitSerializationOrdered()]
    public class IllegalPolicyName : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity {

        [WideChar(false)]
        [ExplicitSerializationOrderNr(0)]
        [StringValue()]
        public string name;

        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
            base.GetObjectData(info, context);
            info.AddValue("name", this.name, typeof(string));
        }
        
        protected IllegalPolicyName(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
                base(info, context) {
            this.name = ((string)(info.GetValue("name", typeof(string))));
        }
        
        public IllegalPolicyName() {
        }
    }
    
    /// <summary>
    /// Its payload is a whole Policy value, serialized under "the_policy" with the declared type
    /// Policy.
    /// </summary>
    [Serializable()]
    [RepositoryID("IDL:omg.org/CosTrading/Lookup/PolicyTypeMismatch:1.0")]
    [ExplicitSerializationOrdered()]
    public class PolicyTypeMismatch : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity {

        [ExplicitSerializationOrderNr(0)]
        public omg.org.CosTrading.Policy the_policy;

        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
            base.GetObjectData(info, context);
            info.AddValue("the_policy", this.the_policy, typeof(omg.org.CosTrading.Policy));
        }
        
        protected PolicyTypeMismatch(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
                base(info, context) {
            this.the_policy = ((omg.org.CosTrading.Policy)(info.GetValue("the_policy", typeof(omg.org.CosTrading.Policy))));
        }
        
        public PolicyTypeMismatch() {
        }
    }
    
    /// <summary>
    /// Same layout as PolicyTypeMismatch. Only the repository ID distinguishes the two exceptions
    /// on the wire.
    /// </summary>
    [Serializable()]
    [RepositoryID("IDL:omg.org/CosTrading/Lookup/InvalidPolicyValue:1.0")]
    [ExplicitSerializationOrdered()]
    public class InvalidPolicyValue : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity {

        [ExplicitSerializationOrderNr(0)]
        public omg.org.CosTrading.Policy the_policy;

        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
            base.GetObjectData(info, context);
            info.AddValue("the_policy", this.the_policy, typeof(omg.org.CosTrading.Policy));
        }
        
        protected InvalidPolicyValue(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
                base(info, context) {
            this.the_policy = ((omg.org.CosTrading.Policy)(info.GetValue("the_policy", typeof(omg.org.CosTrading.Policy))));
        }
        
        public InvalidPolicyValue() {
        }
    }
    #endregion
}
namespace omg.org.CosTrading.Register_package {
#pragma warning disable 1591
    
    
    #region Types
    /// <summary>
    /// Offer description on the register side. It is like Offer but adds the service type name
    /// between the reference and the properties, at orders 0, 1 and 2.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    [Serializable()]
    [ExplicitSerializationOrdered()]
    [IdlStruct()]
    [RepositoryID("IDL:omg.org/CosTrading/Register/OfferInfo:1.0")]
    public struct OfferInfo : Ch.Elca.Iiop.Idl.IIdlEntity {

        [ExplicitSerializationOrderNr(0)]
        public System.MarshalByRefObject reference;
        [ExplicitSerializationOrderNr(1)]
        [WideChar(false)]
        [StringValue()]
        public string type;
        [ExplicitSerializationOrderNr(2)]
        [IdlSequence(0L)]
        public _Property[] properties;

        /// <summary>
        /// Stores the three arguments as given, without copying the properties array and without
        /// checking for null.
        /// </summary>
        public OfferInfo(System.MarshalByRefObject reference, string type, _Property[] properties) {
            this.reference = reference;
            this.type = type;
            this.properties = properties;
        }
    }
    #endregion
    #region Exceptions

    /// <summary>
    /// Carries the rejected object reference, typed as MarshalByRefObject.
    /// </summary>
    [Serializable()]
    [RepositoryID("IDL:omg.org/CosTrading/Register/InvalidObjectRef:1.0")]
    [ExplicitSerializationOrdered()]
    public class InvalidObjectRef : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity {

        /// <summary>
        /// The @ prefix lets the C# keyword ref serve as the field name; the serialization key is
        /// the plain string "ref".
        /// </summary>
        [ExplicitSerializationOrderNr(0)]
        public System.MarshalByRefObject @ref;

        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
            base.GetObjectData(info, context);
            info.AddValue("ref", this.@ref, typeof(System.MarshalByRefObject));
        }
        
        protected InvalidObjectRef(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
                base(info, context) {
            this.@ref = ((System.MarshalByRefObject)(info.GetValue("ref", typeof(System.MarshalByRefObject))));
        }
        
        public InvalidObjectRef() {
        }
    }
    
    /// <summary>
    /// Carries one property name under the key "name", marshalled as a narrow string.
    /// </summary>
    [Serializable()]
    [RepositoryID("IDL:omg.org/CosTrading/Register/UnknownPropertyName:1.0")]
    [ExplicitSerializationOrdered()]
    public class UnknownPropertyName : Ch.Elca.Iiop.AbstractUserException, Ch.Elca.Iiop.Idl.IIdlEntity {

        [WideChar(false)]
        [ExplicitSerializationOrderNr(0)]
        [StringValue()]
        public string name;

        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
            base.GetObjectData(info, context);
            info.AddValue("name", this.name, typeof(string));
        }
        
        protected UnknownPropertyName(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
                base(info, context) {
            this.name = ((string)(info.GetValue("name", typeof(string))));
        }
        
        public UnknownPropertyName() {
        }
    }
    #endregion
}
#pragma warning restore 1591
