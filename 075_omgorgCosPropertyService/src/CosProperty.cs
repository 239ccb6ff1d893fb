/*
 * Declares the .NET side of the CORBA Property Service IDL module so the IIOP marshalling library
 * can send and receive its types. Three structs carry a property name with a value, a mode, or
 * both. Nine user exceptions plus a struct pairing an ExceptionReason with a failing name cover
 * errors. Remote interfaces define property sets, their mode-aware extension, two result iterators
 * and two factories. Attributes carry all wire details: RepositoryID names each type,
 * ExplicitSerializationOrderNr fixes field order, and FromIdlName and ThrowsIdlException bind each
 * method to an IDL operation and the user exceptions it may raise.
 */
using System;
using System.Runtime.InteropServices;
using omg.org.CORBA;

using Ch.Elca.Iiop.Idl;
using Ch.Elca.Iiop.Marshalling;
using Ch.Elca.Iiop.Util;
using Ch.Elca.Iiop.Cdr;
using Ch.Elca.Iiop;
using Ch.Elca.Iiop.Services;
using System.Runtime.Serialization;
// InteropServices has an InterfaceTypeAttribute too; the interfaces below mean the IDL one.
using InterfaceTypeAttribute = Ch.Elca.Iiop.Idl.InterfaceTypeAttribute;


namespace omg.org.CosPropertyService {
    /// <summary>
    /// A name and value pair, marshalled as an IDL struct; the fields go on the wire in their
    /// ExplicitSerializationOrderNr order, not their declaration order.
    /// </summary>
    [Serializable, StructLayout(LayoutKind.Auto), RepositoryID("IDL:omg.org/CosPropertyService/Property:1.0"), ExplicitSerializationOrdered, IdlStruct]
    public struct _Property : IIdlEntity {
        /// <summary>
        /// Marked as a narrow, not wide, IDL string, and always written first.
        /// </summary>
        [ExplicitSerializationOrderNr(0)]  [StringValue] [WideChar(false)] public String property_name;
        /// <summary>
        /// An Any carries its own TypeCode along with the value, so one field can hold a value of
        /// any IDL type.
        /// </summary>
        [ExplicitSerializationOrderNr(1)] public omg.org.CORBA.Any property_value;
        /// <summary>
        /// Fills both fields; a default-constructed struct instead leaves both as null references.
        /// </summary>
        public _Property(String property_name, omg.org.CORBA.Any property_value) {
            this.property_name = property_name;
            this.property_value = property_value;
        }
    }

    /// <summary>
    /// Same as _Property with a third field for the mode, so the PropertySetDef operations can set
    /// name, value and mode in one element.
    /// </summary>
    [Serializable, StructLayout(LayoutKind.Auto), RepositoryID("IDL:omg.org/CosPropertyService/PropertyDef:1.0"), ExplicitSerializationOrdered, IdlStruct]
    public struct PropertyDef : IIdlEntity {
        [ExplicitSerializationOrderNr(0)]  [StringValue] [WideChar(false)] public String property_name;
        [ExplicitSerializationOrderNr(1)] public omg.org.CORBA.Any property_value;
        /// <summary>
        /// Written after the value; PropertyModeType is an IDL enum, so it travels as its ordinal.
        /// </summary>
        [ExplicitSerializationOrderNr(2)] public PropertyModeType property_mode;
        public PropertyDef(String property_name, omg.org.CORBA.Any property_value, PropertyModeType property_mode) {
            this.property_name = property_name;
            this.property_value = property_value;
            this.property_mode = property_mode;
        }
    }

    /// <summary>
    /// Pairs a name with a mode but no value; get_property_modes returns an array of these and
    /// set_property_modes takes one.
    /// </summary>
    [Serializable, StructLayout(LayoutKind.Auto), RepositoryID("IDL:omg.org/CosPropertyService/PropertyMode:1.0"), ExplicitSerializationOrdered, IdlStruct]
    public struct PropertyMode : IIdlEntity {
        [ExplicitSerializationOrderNr(0)]  [StringValue] [WideChar(false)] public String property_name;
        [ExplicitSerializationOrderNr(1)] public PropertyModeType property_mode;
        public PropertyMode(String property_name, PropertyModeType property_mode) {
            this.property_name = property_name;
            this.property_mode = property_mode;
        }
    }
    
    /* exceptions */
    
    [Serializable, RepositoryID("IDL:omg.org/CosPropertyService/ConstraintNotSupported:1.0"), ExplicitSerializationOrdered]
    public class ConstraintNotSupported : AbstractUserException, IIdlEntity {

        /// <summary>
        /// The class has no fields of its own, so only the base exception data is stored.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context) {
            base.GetObjectData(info,context);
        }

        /// <summary>
        /// Serialization constructor; ISerializable deserialization needs it, and it only restores
        /// base data.
        /// </summary>
        protected ConstraintNotSupported(SerializationInfo info,StreamingContext context) : base(info, context) {}

        /// <summary>
        /// Used when raising the exception; there are no members to set.
        /// </summary>
        public ConstraintNotSupported() {
        }
    }
    
    /// <summary>
    /// Listed in the ThrowsIdlException attributes of define_property, get_property_value,
    /// delete_property, is_property_defined, define_property_with_mode, get_property_mode and
    /// set_property_mode.
    /// </summary>
    [Serializable, RepositoryID("IDL:omg.org/CosPropertyService/InvalidPropertyName:1.0"), ExplicitSerializationOrdered]
    public class InvalidPropertyName : AbstractUserException, IIdlEntity {

        public override void GetObjectData(SerializationInfo info, StreamingContext context) {
            base.GetObjectData(info,context);
        }

        protected InvalidPropertyName(SerializationInfo info,StreamingContext context) : base(info, context) {}

        public InvalidPropertyName() {
        }
    }
    
    /// <summary>
    /// Listed in the ThrowsIdlException attributes of define_property and
    /// define_property_with_mode.
    /// </summary>
    [Serializable, RepositoryID("IDL:omg.org/CosPropertyService/ConflictingProperty:1.0"), ExplicitSerializationOrdered]
    public class ConflictingProperty : AbstractUserException, IIdlEntity {

        public override void GetObjectData(SerializationInfo info, StreamingContext context) {
            base.GetObjectData(info,context);
        }

        protected ConflictingProperty(SerializationInfo info,StreamingContext context) : base(info, context) {}

        public ConflictingProperty() {
        }
    }
    
    /// <summary>
    /// Listed in the ThrowsIdlException attributes of get_property_value, delete_property,
    /// get_property_mode and set_property_mode.
    /// </summary>
    [Serializable, RepositoryID("IDL:omg.org/CosPropertyService/PropertyNotFound:1.0"), ExplicitSerializationOrdered]
    public class PropertyNotFound : AbstractUserException, IIdlEntity {

        public override void GetObjectData(SerializationInfo info, StreamingContext context) {
            base.GetObjectData(info,context);
        }

        protected PropertyNotFound(SerializationInfo info,StreamingContext context) : base(info, context) {}

        public PropertyNotFound() {
        }
    }
    
    /// <summary>
    /// Listed in the ThrowsIdlException attributes of define_property and
    /// define_property_with_mode.
    /// </summary>
    [Serializable, RepositoryID("IDL:omg.org/CosPropertyService/UnsupportedTypeCode:1.0"), ExplicitSerializationOrdered]
    public class UnsupportedTypeCode : AbstractUserException, IIdlEntity {

        public override void GetObjectData(SerializationInfo info, StreamingContext context) {
            base.GetObjectData(info,context);
        }

        protected UnsupportedTypeCode(SerializationInfo info,StreamingContext context) : base(info, context) {}

        public UnsupportedTypeCode() {
        }
    }
    
    /// <summary>
    /// Listed in the ThrowsIdlException attributes of define_property and
    /// define_property_with_mode.
    /// </summary>
    [Serializable, RepositoryID("IDL:omg.org/CosPropertyService/UnsupportedProperty:1.0"), ExplicitSerializationOrdered]
    public class UnsupportedProperty : AbstractUserException, IIdlEntity {

        public override void GetObjectData(SerializationInfo info, StreamingContext context) {
            base.GetObjectData(info,context);
        }

        protected UnsupportedProperty(SerializationInfo info,StreamingContext context) : base(info, context) {}

        public UnsupportedProperty() {
        }
    }
    
    /// <summary>
    /// Listed in the ThrowsIdlException attributes of define_property_with_mode and
    /// set_property_mode.
    /// </summary>
    [Serializable, RepositoryID("IDL:omg.org/CosPropertyService/UnsupportedMode:1.0"), ExplicitSerializationOrdered]
    public class UnsupportedMode : AbstractUserException, IIdlEntity {

        public override void GetObjectData(SerializationInfo info, StreamingContext context) {
            base.GetObjectData(info,context);
        }

        protected UnsupportedMode(SerializationInfo info,StreamingContext context) : base(info, context) {}

        public UnsupportedMode() {
        }
    }
    
    /// <summary>
    /// Listed in the ThrowsIdlException attribute of delete_property only.
    /// </summary>
    [Serializable, RepositoryID("IDL:omg.org/CosPropertyService/FixedProperty:1.0"), ExplicitSerializationOrdered]
    public class FixedProperty : AbstractUserException, IIdlEntity {

        public override void GetObjectData(SerializationInfo info, StreamingContext context) {
            base.GetObjectData(info,context);
        }

        protected FixedProperty(SerializationInfo info,StreamingContext context) : base(info, context) {}

        public FixedProperty() {
        }
    }
    
    /// <summary>
    /// Listed in the ThrowsIdlException attributes of define_property and
    /// define_property_with_mode.
    /// </summary>
    [Serializable, RepositoryID("IDL:omg.org/CosPropertyService/ReadOnlyProperty:1.0"), ExplicitSerializationOrdered]
    public class ReadOnlyProperty : AbstractUserException, IIdlEntity {

        public override void GetObjectData(SerializationInfo info, StreamingContext context) {
            base.GetObjectData(info,context);
        }

        protected ReadOnlyProperty(SerializationInfo info,StreamingContext context) : base(info, context) {}

        public ReadOnlyProperty() {
        }
    }

    /// <summary>
    /// A plain struct, not an exception: one entry in MultipleExceptions, recording why one named
    /// property in a batch failed.
    /// </summary>
    [Serializable, StructLayout(LayoutKind.Auto), RepositoryID("IDL:omg.org/CosPropertyService/PropertyException:1.0"), ExplicitSerializationOrdered, IdlStruct]
    public struct PropertyException : IIdlEntity {
        /// <summary>
        /// Each ExceptionReason value matches one of the exception classes above, except
        /// ConstraintNotSupported.
        /// </summary>
        [ExplicitSerializationOrderNr(0)] public ExceptionReason reason;
        [ExplicitSerializationOrderNr(1)]  [StringValue] [WideChar(false)] public String failing_property_name;
        public PropertyException(ExceptionReason reason, String failing_property_name) {
            this.reason = reason;
            this.failing_property_name = failing_property_name;
        }
    }
    
    /// <summary>
    /// The only exception with a field; the batch operations define_properties, delete_properties,
    /// define_properties_with_modes, set_property_modes, create_initial_propertysetdef and
    /// create_initial_propertyset list it instead of the single-property exceptions.
    /// </summary>
    [Serializable, RepositoryID("IDL:omg.org/CosPropertyService/MultipleExceptions:1.0"), ExplicitSerializationOrdered]
    public class MultipleExceptions : AbstractUserException, IIdlEntity {
        /// <summary>
        /// A bound of 0 makes this an unbounded IDL sequence.
        /// </summary>
        [IdlSequence(0L)]
        [ExplicitSerializationOrderNr(0)] public PropertyException[] exceptions;

        public override void GetObjectData(SerializationInfo info, StreamingContext context) {
            base.GetObjectData(info,context);
            // The key "exceptions" must stay the same as the one read back in the serialization
            // constructor, or deserialization fails.
            info.AddValue("exceptions", exceptions, typeof(PropertyException[]));
        }

        protected MultipleExceptions(SerializationInfo info,StreamingContext context) : base(info, context) {
            // GetValue throws a SerializationException if the key is missing, so data written
            // without it cannot be restored.
            this.exceptions = (PropertyException[]) info.GetValue("exceptions", typeof(PropertyException[]));
        }
        
        /// <summary>
        /// Leaves exceptions null; the raiser must assign the array.
        /// </summary>
        public MultipleExceptions() {
        }
    }
    
    /* enums */
    
    [Serializable, RepositoryID("IDL:omg.org/CosPropertyService/ExceptionReason:1.0"), IdlEnum]
    public enum ExceptionReason { invalid_property_name, conflicting_property, property_not_found, unsupported_type_code, unsupported_property, unsupported_mode, fixed_property, read_only_property };
    
    /* interfaces */
    
    [RepositoryID("IDL:omg.org/CosPropertyService/PropertiesIterator:1.0"), InterfaceType(IdlTypeInterface.ConcreteInterface)]
    public interface PropertiesIterator : IIdlEntity {
        /// <summary>
        /// FromIdlName gives the IDL operation name sent in requests, independent of the .NET
        /// method name.
        /// </summary>
        [FromIdlName("reset")]
        void reset();
        /// <summary>
        /// The single property comes back through the out parameter, alongside the boolean result.
        /// </summary>
        [FromIdlName("next_one")]
        bool next_one(out _Property aproperty);
        /// <summary>
        /// how_many is a signed 32-bit count passed to the remote side; the batch comes back as an
        /// unbounded sequence.
        /// </summary>
        [FromIdlName("next_n")]
        bool next_n(int how_many, [IdlSequence(0L)] out _Property[] nproperties);
        /// <summary>
        /// A remote operation declared with no exceptions, like reset.
        /// </summary>
        [FromIdlName("destroy")]
        void destroy();
    }
    
    /// <summary>
    /// Marshalled by ordinal: normal is 0, read_only 1, fixed_normal 2, fixed_readonly 3 and
    /// undefined 4, so reordering or inserting members changes the values on the wire.
    /// </summary>
    [Serializable, RepositoryID("IDL:omg.org/CosPropertyService/PropertyModeType:1.0"), IdlEnum]
    public enum PropertyModeType { normal, read_only, fixed_normal, fixed_readonly, undefined };
    
    /// <summary>
    /// Same operations as PropertiesIterator, but each result is a narrow string name instead of a
    /// _Property.
    /// </summary>
    [RepositoryID("IDL:omg.org/CosPropertyService/PropertyNamesIterator:1.0"), InterfaceType(IdlTypeInterface.ConcreteInterface)]
    public interface PropertyNamesIterator : IIdlEntity {
        [FromIdlName("reset")]
        void reset();
        /// <summary>
        /// The name is marked as a narrow string, matching the name fields of the structs.
        /// </summary>
        [FromIdlName("next_one")]
        bool next_one([StringValue] [WideChar(false)] out String property_name);
        [FromIdlName("next_n")]
        bool next_n(int how_many, [StringValue] [WideChar(false)] [IdlSequence(0L)] out String[] property_names);
        [FromIdlName("destroy")]
        void destroy();
    }
    
    /// <summary>
    /// The basic remote property container; single-name operations declare specific exceptions,
    /// while array operations declare only MultipleExceptions.
    /// </summary>
    [RepositoryID("IDL:omg.org/CosPropertyService/PropertySet:1.0"), InterfaceType(IdlTypeInterface.ConcreteInterface)]
    public interface PropertySet : IIdlEntity {
        /// <summary>
        /// Declares five possible user exceptions; a user exception not listed here cannot be
        /// mapped for this operation.
        /// </summary>
        [FromIdlName("define_property"), ThrowsIdlException(typeof(ConflictingProperty)), ThrowsIdlException(typeof(ReadOnlyProperty)), ThrowsIdlException(typeof(InvalidPropertyName)), ThrowsIdlException(typeof(UnsupportedProperty)), ThrowsIdlException(typeof(UnsupportedTypeCode))]
        void define_property([StringValue] [WideChar(false)] String property_name, omg.org.CORBA.Any property_value);
        [FromIdlName("define_properties"), ThrowsIdlException(typeof(MultipleExceptions))]
        void define_properties([IdlSequence(0L)] _Property[] nproperties);
        [FromIdlName("get_number_of_properties")]
        int get_number_of_properties();
        /// <summary>
        /// Returns results in two ways at once: up to an array of names, plus a
        /// PropertyNamesIterator reference for the rest.
        /// </summary>
        [FromIdlName("get_all_property_names")]
        void get_all_property_names(int how_many, [StringValue] [WideChar(false)] [IdlSequence(0L)] out String[] property_names, out PropertyNamesIterator rest);
        [FromIdlName("get_property_value"), ThrowsIdlException(typeof(PropertyNotFound)), ThrowsIdlException(typeof(InvalidPropertyName))]
        omg.org.CORBA.Any get_property_value([StringValue] [WideChar(false)] String property_name);
        /// <summary>
        /// Returns a boolean along with the filled array through the out parameter.
        /// </summary>
        [FromIdlName("get_properties")]
        bool get_properties([WideChar(false)] [StringValue] [IdlSequence(0L)] String[] property_names, [IdlSequence(0L)] out _Property[] nproperties);
        /// <summary>
        /// Same split as get_all_property_names, with full _Property entries and a
        /// PropertiesIterator.
        /// </summary>
        [FromIdlName("get_all_properties")]
        void get_all_properties(int how_many, [IdlSequence(0L)] out _Property[] nproperties, out PropertiesIterator rest);
        [FromIdlName("delete_property"), ThrowsIdlException(typeof(FixedProperty)), ThrowsIdlException(typeof(PropertyNotFound)), ThrowsIdlException(typeof(InvalidPropertyName))]
        void delete_property([StringValue] [WideChar(false)] String property_name);
        [FromIdlName("delete_properties"), ThrowsIdlException(typeof(MultipleExceptions))]
        void delete_properties([StringValue] [WideChar(false)] [IdlSequence(0L)] String[] property_names);
        [FromIdlName("delete_all_properties")]
        bool delete_all_properties();
        /// <summary>
        /// Only InvalidPropertyName is declared; the boolean reports whether the name exists.
        /// </summary>
        [FromIdlName("is_property_defined"), ThrowsIdlException(typeof(InvalidPropertyName))]
        bool is_property_defined([StringValue] [WideChar(false)] String property_name);
    }
    
    /// <summary>
    /// Extends PropertySet, so any object of this type also answers every PropertySet operation;
    /// adds allowed types, allowed definitions and per-property modes.
    /// </summary>
    [RepositoryID("IDL:omg.org/CosPropertyService/PropertySetDef:1.0"), InterfaceType(IdlTypeInterface.ConcreteInterface)]
    public interface PropertySetDef : IIdlEntity, PropertySet {
        [FromIdlName("get_allowed_property_types")]
        void get_allowed_property_types([IdlSequence(0L)] out omg.org.CORBA.TypeCode[] property_types);
        [FromIdlName("get_allowed_properties")]
        void get_allowed_properties([IdlSequence(0L)] out PropertyDef[] property_defs);
        /// <summary>
        /// The widest exception list in the module, covering the checks of define_property plus
        /// UnsupportedMode.
        /// </summary>
        [FromIdlName("define_property_with_mode"), ThrowsIdlException(typeof(ReadOnlyProperty)), ThrowsIdlException(typeof(UnsupportedTypeCode)), ThrowsIdlException(typeof(UnsupportedMode)), ThrowsIdlException(typeof(UnsupportedProperty)), ThrowsIdlException(typeof(InvalidPropertyName)), ThrowsIdlException(typeof(ConflictingProperty))]
        void define_property_with_mode([StringValue] [WideChar(false)] String property_name, omg.org.CORBA.Any property_value, PropertyModeType property_mode);
        [FromIdlName("define_properties_with_modes"), ThrowsIdlException(typeof(MultipleExceptions))]
        void define_properties_with_modes([IdlSequence(0L)] PropertyDef[] property_defs);
        [FromIdlName("get_property_mode"), ThrowsIdlException(typeof(PropertyNotFound)), ThrowsIdlException(typeof(InvalidPropertyName))]
        PropertyModeType get_property_mode([StringValue] [WideChar(false)] String property_name);
        [FromIdlName("get_property_modes")]
        bool get_property_modes([StringValue] [WideChar(false)] [IdlSequence(0L)] String[] property_names, [IdlSequence(0L)] out PropertyMode[] property_modes);
        [FromIdlName("set_property_mode"), ThrowsIdlException(typeof(UnsupportedMode)), ThrowsIdlException(typeof(PropertyNotFound)), ThrowsIdlException(typeof(InvalidPropertyName))]
        void set_property_mode([StringValue] [WideChar(false)] String property_name, PropertyModeType property_mode);
        [FromIdlName("set_property_modes"), ThrowsIdlException(typeof(MultipleExceptions))]
        void set_property_modes([IdlSequence(0L)] PropertyMode[] property_modes);
    }
    
    /// <summary>
    /// Creates PropertySetDef objects: unconstrained, constrained by allowed types and definitions,
    /// or preloaded from initial definitions.
    /// </summary>
    [RepositoryID("IDL:omg.org/CosPropertyService/PropertySetDefFactory:1.0"), InterfaceType(IdlTypeInterface.ConcreteInterface)]
    public interface PropertySetDefFactory : IIdlEntity {
        [FromIdlName("create_propertysetdef")]
        PropertySetDef create_propertysetdef();
        /// <summary>
        /// ConstraintNotSupported is the only declared exception, and only the two
        /// constrained-create methods list it.
        /// </summary>
        [FromIdlName("create_constrained_propertysetdef"), ThrowsIdlException(typeof(ConstraintNotSupported))]
        PropertySetDef create_constrained_propertysetdef([IdlSequence(0L)] omg.org.CORBA.TypeCode[] allowed_property_types, [IdlSequence(0L)] PropertyDef[] allowed_property_defs);
        [FromIdlName("create_initial_propertysetdef"), ThrowsIdlException(typeof(MultipleExceptions))]
        PropertySetDef create_initial_propertysetdef([IdlSequence(0L)] PropertyDef[] initial_property_defs);
    }
    
    /// <summary>
    /// Same three creation paths as PropertySetDefFactory, but uses _Property instead of
    /// PropertyDef and returns plain PropertySet objects.
    /// </summary>
    [RepositoryID("IDL:omg.org/CosPropertyService/PropertySetFactory:1.0"), InterfaceType(IdlTypeInterface.ConcreteInterface)]
    public interface PropertySetFactory : IIdlEntity {
        [FromIdlName("create_propertyset")]
        PropertySet create_propertyset();
        [FromIdlName("create_constrained_propertyset"), ThrowsIdlException(typeof(ConstraintNotSupported))]
        PropertySet create_constrained_propertyset([IdlSequence(0L)] omg.org.CORBA.TypeCode[] allowed_property_types, [IdlSequence(0L)] _Property[] allowed_properties);
        [FromIdlName("create_initial_propertyset"), ThrowsIdlException(typeof(MultipleExceptions))]
        PropertySet create_initial_propertyset([IdlSequence(0L)] _Property[] initial_properties);
    }
}
