// Stand-in for the IIOP.NET runtime: the mapping between CLR types and CORBA TypeCodes (Ch.Elca.Iiop.Idl.Repository).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Ch.Elca.Iiop.Marshalling.Types;
using omg.org.CORBA;
using TypeCode = omg.org.CORBA.TypeCode;

namespace Ch.Elca.Iiop.Idl {

    public static class Repository {
        private static readonly Dictionary<Type, TypeCodeImpl> s_typeCodes = new Dictionary<Type, TypeCodeImpl>();

        private static readonly Dictionary<Type, TCKind> s_basicKinds = new Dictionary<Type, TCKind> {
            { typeof(void), TCKind.tk_void },
            { typeof(short), TCKind.tk_short },
            { typeof(int), TCKind.tk_long },
            { typeof(long), TCKind.tk_longlong },
            { typeof(ushort), TCKind.tk_ushort },
            { typeof(uint), TCKind.tk_ulong },
            { typeof(ulong), TCKind.tk_ulonglong },
            { typeof(float), TCKind.tk_float },
            { typeof(double), TCKind.tk_double },
            { typeof(bool), TCKind.tk_boolean },
            { typeof(byte), TCKind.tk_octet },
            { typeof(char), TCKind.tk_wchar },
            { typeof(string), TCKind.tk_wstring },
            { typeof(object), TCKind.tk_any },
            { typeof(Any), TCKind.tk_any },
            { typeof(TypeCode), TCKind.tk_TypeCode }
        };

        /// <summary>
        /// The TypeCode of a CLR type: basic types, arrays as sequences, IDL enums, structs (members in
        /// ExplicitSerializationOrderNr order), unions, user exceptions, interfaces and remote objects as
        /// object references, other IDL classes as value types.
        /// </summary>
        public static TypeCode CreateTypeCodeForType(Type type) {
            return CreateTypeCodeForType(type, false);
        }

        private static TypeCode CreateTypeCodeForType(Type type, bool narrowString) {
            if (narrowString && (type == typeof(string) || type == typeof(char))) {
                return new TypeCodeImpl(type == typeof(string) ? TCKind.tk_string : TCKind.tk_char);
            }
            TCKind basicKind;
            if (s_basicKinds.TryGetValue(type, out basicKind)) {
                return new TypeCodeImpl(basicKind);
            }
            if (type.IsArray) {
                return new TypeCodeImpl(TCKind.tk_sequence, "", "", CreateTypeCodeForType(type.GetElementType(), narrowString), 0);
            }
            lock (s_typeCodes) {
                TypeCodeImpl result;
                if (s_typeCodes.TryGetValue(type, out result)) {
                    return result;
                }
                string repositoryId = GetRepositoryId(type);
                result = new TypeCodeImpl(GetKind(type), repositoryId, GetIdlName(repositoryId));
                result.ClsTypeName = type.AssemblyQualifiedName;
                // Cached before the members are made, so that a type that contains itself ends the recursion here.
                s_typeCodes[type] = result;
                if (type.IsEnum) {
                    result.SetMembers(Enum.GetNames(type), new TypeCode[0]);
                }
                else if (result.kind() == TCKind.tk_struct || result.kind() == TCKind.tk_except) {
                    FieldInfo[] fields = GetMarshalledFields(type);
                    result.SetMembers(fields.Select(field => field.Name).ToArray(), fields.Select(CreateTypeCodeForField).ToArray());
                }
                return result;
            }
        }

        private static TCKind GetKind(Type type) {
            if (type.IsEnum) {
                return TCKind.tk_enum;
            }
            if (type.IsDefined(typeof(IdlUnionAttribute), false)) {
                return TCKind.tk_union;
            }
            if (typeof(AbstractUserException).IsAssignableFrom(type)) {
                return TCKind.tk_except;
            }
            if (type.IsInterface || typeof(MarshalByRefObject).IsAssignableFrom(type)) {
                return TCKind.tk_objref;
            }
            if (type.IsValueType) {
                return TCKind.tk_struct;
            }
            return TCKind.tk_value;
        }

        private static string GetRepositoryId(Type type) {
            RepositoryIDAttribute attribute = (RepositoryIDAttribute)Attribute.GetCustomAttribute(type, typeof(RepositoryIDAttribute), false);
            if (attribute != null) {
                return attribute.Id;
            }
            if (type == typeof(MarshalByRefObject)) {
                return "IDL:omg.org/CORBA/Object:1.0";
            }
            return "IDL:" + type.FullName.Replace('.', '/').Replace('+', '/') + ":1.0";
        }

        /// <summary>The IDL name: the last part of the repository id, e.g. "Property" of "IDL:omg.org/CosTrading/Property:1.0".</summary>
        private static string GetIdlName(string repositoryId) {
            string path = repositoryId.Substring(0, repositoryId.LastIndexOf(':'));
            return path.Substring(path.LastIndexOfAny(new[] { '/', ':' }) + 1);
        }

        /// <summary>The instance fields of a struct or exception in marshalling order.</summary>
        private static FieldInfo[] GetMarshalledFields(Type type) {
            BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly;
            IEnumerable<FieldInfo> fields = type.GetFields(flags).OrderBy(field => field.MetadataToken);
            if (type.IsDefined(typeof(ExplicitSerializationOrderedAttribute), false)) {
                fields = fields.OrderBy(field => ((ExplicitSerializationOrderNr)Attribute.GetCustomAttribute(field, typeof(ExplicitSerializationOrderNr))).OrderNr);
            }
            return fields.ToArray();
        }

        /// <summary>A field's type, with the IDL string kind and array length its attributes give.</summary>
        private static TypeCode CreateTypeCodeForField(FieldInfo field) {
            WideCharAttribute wideChar = (WideCharAttribute)Attribute.GetCustomAttribute(field, typeof(WideCharAttribute));
            bool narrowString = wideChar != null && !wideChar.IsAllowed;
            IdlArrayAttribute array = (IdlArrayAttribute)Attribute.GetCustomAttribute(field, typeof(IdlArrayAttribute));
            if (array != null && field.FieldType.IsArray) {
                return new TypeCodeImpl(TCKind.tk_array, "", "", CreateTypeCodeForType(field.FieldType.GetElementType(), narrowString), array.FirstDimensionSize);
            }
            return CreateTypeCodeForType(field.FieldType, narrowString);
        }

        /// <summary>
        /// The CLR type for a TypeCode: basic kinds map back, sequences to arrays, an alias to the type it names;
        /// other kinds to the type they were made from or, for TypeCodes made elsewhere, to the loaded type that
        /// carries their repository id. Null if there is none.
        /// </summary>
        public static Type GetTypeForTypeCode(TypeCode typeCode) {
            switch (typeCode.kind()) {
                case TCKind.tk_null:
                    return null;
                case TCKind.tk_string:
                    return typeof(string);
                case TCKind.tk_char:
                    return typeof(char);
                case TCKind.tk_any:
                    return typeof(object);
                case TCKind.tk_sequence:
                case TCKind.tk_array:
                    Type elementType = GetTypeForTypeCode(typeCode.content_type());
                    return elementType == null ? null : elementType.MakeArrayType();
                case TCKind.tk_alias:
                    return GetTypeForTypeCode(typeCode.content_type());
            }
            foreach (KeyValuePair<Type, TCKind> basic in s_basicKinds) {
                if (basic.Value == typeCode.kind()) {
                    return basic.Key;
                }
            }
            TypeCodeImpl own = typeCode as TypeCodeImpl;
            Type type = own != null && own.ClsTypeName != null ? Type.GetType(own.ClsTypeName, false) : null;
            if (type != null) {
                return type;
            }
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies()) {
                if (assembly.IsDynamic) {
                    continue;
                }
                Type[] types;
                try {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e) {
                    types = e.Types.Where(t => t != null).ToArray();
                }
                foreach (Type candidate in types) {
                    if (!candidate.IsGenericTypeDefinition && GetRepositoryId(candidate) == typeCode.id()) {
                        return candidate;
                    }
                }
            }
            return null;
        }
    }
}
