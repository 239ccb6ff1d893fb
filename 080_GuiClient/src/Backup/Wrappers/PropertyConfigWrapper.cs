/*
 * Turns a CORBA trading property, a name plus an Any value, into serialization entries and back.
 * The property's TypeCode is flattened by getTypes into a list of TCKindWrapper entries, innermost
 * kind first. The deserializing constructor rebuilds the TypeCode from that list with
 * createCorbaType, one level per entry, then wraps the stored value in a new Any. TCKindWrapper
 * writes only the parts of a type code level that are present, and reads back only those it finds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using omg.org.CORBA;
using omg.org.CosTrading;
using TCKind = omg.org.CORBA.TCKind;
using TypeCode = omg.org.CORBA.TypeCode;

namespace GuiClient.Backup.Wrappers
{
    [Serializable]
    public class PropertyConfigWrapper : ObjectConfigPartWrapperBase<_Property>
    {
        public const string KEY_NAME = "Name";
        public const string KEY_VALUE = "Value";
        public const string KEY_TYPE = "Type";
        public const string KEY_TYPE_CODE_KINDS = "TypeCodeKinds";

        public PropertyConfigWrapper(_Property source)
            : base(source)
        {
        }

        /// <summary>
        /// Reads the value with the runtime type saved under KEY_TYPE, so the value is stored and
        /// read back as that exact type.
        /// </summary>
        public PropertyConfigWrapper(SerializationInfo info, StreamingContext context)
        {
            var name = info.GetString(KEY_NAME);
            var valueType = (Type) info.GetValue(KEY_TYPE, typeof (Type));
            var value = info.GetValue(KEY_VALUE, valueType);
            // A stored null list becomes an empty list, and then the Any is built without an
            // explicit type code.
            var codeKinds = info.GetValue(KEY_TYPE_CODE_KINDS, typeof (List<TCKindWrapper>)) as IEnumerable<TCKindWrapper>
                            ?? new List<TCKindWrapper>();
            var orbServices = OrbServices.GetSingleton();
            TypeCode typeCode = null;
            // The list runs from innermost to outermost, so each pass wraps the previous result.
            // For example, [string, sequence, alias] gives an unbounded string, then a sequence of
            // it, then an alias of that sequence.
            foreach (var kindWrapper in codeKinds)
            {
                typeCode = createCorbaType(orbServices, kindWrapper, typeCode);
            }
            Value = new _Property(name, typeCode == null ? new Any(value) : new Any(value, typeCode));
        }

        /// <summary>
        /// The first entry, when typeCode is still null, always gives a base type. Each later entry
        /// must be a container around the code built so far.
        /// </summary>
        private TypeCode createCorbaType(OrbServices orbServices, TCKindWrapper kindWrapper, TypeCode typeCode)
        {
            if (typeCode == null)
                switch (kindWrapper.Kind)
                {
                    case TCKind.tk_string:
                        // A bound of 0 makes the string unbounded. The same holds for wstring and
                        // for the sequence below.
                        return orbServices.create_string_tc(0);
                    case TCKind.tk_wstring:
                        return orbServices.create_wstring_tc(0);
                    default:
                        return orbServices.create_tc_for_type(kindWrapper.ClsType);
                }
            switch (kindWrapper.Kind)
            {
                case TCKind.tk_sequence:
                    return orbServices.create_sequence_tc(0, typeCode);
                case TCKind.tk_alias:
                    return orbServices.create_alias_tc(kindWrapper.Id, kindWrapper.Name, typeCode);
                default:
                    // Any other kind, such as a struct appearing after the first entry, cannot
                    // wrap the inner code, so the type list is rejected.
                    throw new ArgumentException(string.Format("TCKind <{0}> is not suitable container for <{1}>",
                                                              kindWrapper.Kind, typeCode.kind()));
            }
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            var codeKinds = new List<TCKindWrapper>();
            // The list is filled innermost first, so Last() is the outermost kind of the
            // property's type.
            getTypes(Value.value.Type, codeKinds);
            var value = Value.value.Value;
            // Only values of an outer alias type go through TryUnqualify, and only when they are a
            // non-empty string or a non-empty string sequence. Other values are written unchanged.
            if (codeKinds.Any() && codeKinds.Last().Kind == TCKind.tk_alias)
            {
                var text = value as string;
                var list = value as IEnumerable<string>;
                if (!string.IsNullOrEmpty(text))
                {
                    value = TryUnqualify(text);
                }
                else if (list != null && list.Any())
                {
                    value = TryUnqualify(list.ToArray());
                }
            }
            info.AddValue(KEY_NAME, Value.name);
            info.AddValue(KEY_TYPE_CODE_KINDS, codeKinds);
            info.AddValue(KEY_VALUE, value);
            // The runtime type is recorded so the constructor can ask for this exact type when it
            // reads KEY_VALUE.
            info.AddValue(KEY_TYPE, value.GetType());
        }

        /// <summary>
        /// Recurses into content types before adding the current level, so the outermost kind is
        /// appended last.
        /// </summary>
        private void getTypes(TypeCode type, List<TCKindWrapper> types)
        {
            var kindWrapper = new TCKindWrapper(type.kind());
            // id() and name() throw for kinds that carry neither. The exception is ignored, and Id
            // and Name stay null.
            try
            {
                kindWrapper.Id = type.id();
                kindWrapper.Name = type.name();
            }
            catch (Exception)
            {
            }
            switch (kindWrapper.Kind)
            {
                case TCKind.tk_alias:
                case TCKind.tk_sequence:
                    getTypes(type.content_type(), types);
                    break;
                default:
                    // Only the innermost, non-container level gets a CLR type, and createCorbaType
                    // uses it to build the base TypeCode.
                    kindWrapper.ClsType = Ch.Elca.Iiop.Idl.Repository.GetTypeForTypeCode(type);
                    break;
            }
            types.Add(kindWrapper);
        }
    }

    /// <summary>
    /// Holds one level of a flattened TypeCode: its kind, plus an optional repository id, name and
    /// CLR type.
    /// </summary>
    [Serializable]
    public class TCKindWrapper : ISerializable
    {
        private const string KEY_ID = "Id";
        private const string KEY_NAME = "Name";
        private const string KEY_KIND = "Kind";
        private const string KEY_TYPE = "Type";

        public string Id { get; set; }
        public string Name { get; set; }

        public TCKind Kind { get; private set; }
        public Type ClsType { get; set; }

        public TCKindWrapper(TCKind kind)
        {
            Kind = kind;
        }

        public TCKindWrapper(SerializationInfo info, StreamingContext context)
        {
            // Kind is always written, so it is read directly. The optional keys are read only when
            // the enumeration finds them, because reading a missing key throws.
            var enumerator = info.GetEnumerator();
            Kind = (TCKind) info.GetValue(KEY_KIND, typeof (TCKind));
            while (enumerator.MoveNext())
            {
                switch (enumerator.Current.Name)
                {
                    case KEY_ID:
                        Id = info.GetString(KEY_ID);
                        break;
                    case KEY_NAME:
                        Name = info.GetString(KEY_NAME);
                        break;
                    case KEY_TYPE:
                        ClsType = info.GetValue(KEY_TYPE, typeof (Type)) as Type;
                        break;
                }
            }
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(KEY_KIND, Kind);
            // Empty or null parts are left out, and after deserialization they come back as null.
            if (!string.IsNullOrEmpty(Id))
            {
                info.AddValue(KEY_ID, Id);
            }
            if (!string.IsNullOrEmpty(Name))
            {
                info.AddValue(KEY_NAME, Name);
            }
            if (ClsType != null)
            {
                info.AddValue(KEY_TYPE, ClsType, typeof (Type));
            }
        }
    }
}
