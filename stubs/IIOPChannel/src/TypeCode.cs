// Stand-in for the IIOP.NET runtime: CORBA TypeCodes and Any (omg.org.CORBA), built from CLR types by Ch.Elca.Iiop.Idl.Repository.
using System;
using Ch.Elca.Iiop.Marshalling.Types;

namespace omg.org.CORBA {

    public enum TCKind {
        tk_null,
        tk_void,
        tk_short,
        tk_long,
        tk_ushort,
        tk_ulong,
        tk_float,
        tk_double,
        tk_boolean,
        tk_char,
        tk_octet,
        tk_any,
        tk_TypeCode,
        tk_objref,
        tk_struct,
        tk_union,
        tk_enum,
        tk_string,
        tk_sequence,
        tk_array,
        tk_alias,
        tk_except,
        tk_longlong,
        tk_ulonglong,
        tk_wchar,
        tk_wstring,
        tk_value
    }

    /// <summary>Describes an IDL type; members, content type and length are there for the kinds that have them.</summary>
    public interface TypeCode {
        TCKind kind();

        /// <summary>Repository id, e.g. "IDL:garvito.ru/Notification/Guid:1.0"; empty for basic types.</summary>
        string id();

        string name();

        int member_count();

        string member_name(int index);

        TypeCode member_type(int index);

        /// <summary>Element type of a sequence or array, aliased type of an alias.</summary>
        TypeCode content_type();

        /// <summary>Bound of a string or sequence (0: unbounded), length of an array.</summary>
        int length();

        bool equal(TypeCode other);
    }

    /// <summary>A value together with the TypeCode that describes it.</summary>
    [Serializable]
    public class Any {
        private readonly object _value;
        private readonly TypeCode _type;

        public Any(object value) : this(value, OrbServices.GetSingleton().create_tc_for(value)) {
        }

        public Any(object value, TypeCode type) {
            _value = value;
            _type = type;
        }

        public object Value {
            get { return _value; }
        }

        public TypeCode Type {
            get { return _type; }
        }
    }
}

namespace Ch.Elca.Iiop.Marshalling.Types {
    using omg.org.CORBA;

    /// <summary>The one implementation of TypeCode: a kind with the parts that kind uses.</summary>
    [Serializable]
    internal sealed class TypeCodeImpl : TypeCode {
        private readonly TCKind _kind;
        private readonly string _id;
        private readonly string _name;
        private string[] _memberNames = new string[0];
        private TypeCode[] _memberTypes = new TypeCode[0];
        private TypeCode _contentType;
        private int _length;

        /// <summary>Assembly-qualified name of the CLR type the TypeCode was made from, if any.</summary>
        internal string ClsTypeName;

        internal TypeCodeImpl(TCKind kind, string id, string name) {
            _kind = kind;
            _id = id ?? "";
            _name = name ?? "";
        }

        internal TypeCodeImpl(TCKind kind) : this(kind, "", "") {
        }

        internal TypeCodeImpl(TCKind kind, string id, string name, TypeCode contentType, int length) : this(kind, id, name) {
            _contentType = contentType;
            _length = length;
        }

        internal void SetMembers(string[] names, TypeCode[] types) {
            _memberNames = names;
            _memberTypes = types;
        }

        public TCKind kind() {
            return _kind;
        }

        public string id() {
            return _id;
        }

        public string name() {
            return _name;
        }

        public int member_count() {
            return _memberNames.Length;
        }

        public string member_name(int index) {
            CheckIndex(index);
            return _memberNames[index];
        }

        public TypeCode member_type(int index) {
            CheckIndex(index);
            return _memberTypes[index];
        }

        public TypeCode content_type() {
            if (_contentType == null) {
                throw new BAD_OPERATION(0, CompletionStatus.Completed_No);
            }
            return _contentType;
        }

        public int length() {
            return _length;
        }

        /// <summary>
        /// Kind, id, name, bound and the parts must match. Two types that carry the same repository id are taken as
        /// equal without comparing their members, which also ends the comparison of recursive types.
        /// </summary>
        public bool equal(TypeCode other) {
            if (other == null || other.kind() != _kind || other.id() != _id) {
                return false;
            }
            if (_id.Length > 0 || ReferenceEquals(this, other)) {
                return true;
            }
            if (other.length() != _length || other.member_count() != _memberNames.Length) {
                return false;
            }
            if (_contentType != null && !_contentType.equal(other.content_type())) {
                return false;
            }
            for (int i = 0; i < _memberNames.Length; i++) {
                if (other.member_name(i) != _memberNames[i] || !_memberTypes[i].equal(other.member_type(i))) {
                    return false;
                }
            }
            return true;
        }

        private void CheckIndex(int index) {
            if (index < 0 || index >= _memberNames.Length) {
                throw new BAD_PARAM(0, CompletionStatus.Completed_No);
            }
        }

        public override string ToString() {
            return _id.Length > 0 ? _id : _kind.ToString();
        }
    }
}
