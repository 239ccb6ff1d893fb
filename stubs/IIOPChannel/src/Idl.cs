// Stand-in for the IIOP.NET runtime: the attributes and marker types that IDL-generated code carries (Ch.Elca.Iiop.Idl).
using System;
using System.Reflection;

namespace Ch.Elca.Iiop.Idl {

    /// <summary>Marks a type that maps an IDL type.</summary>
    public interface IIdlEntity {
    }

    public enum IdlTypeInterface {
        ConcreteInterface,
        AbstractInterface,
        /// <summary>A plain IDL interface, as written by one generator version.</summary>
        Interface,
        /// <summary>A plain IDL interface, as written by another generator version.</summary>
        NORMAL_INTERFACE
    }

    public enum IdlTypeObject {
        Any
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface | AttributeTargets.Enum)]
    public sealed class RepositoryIDAttribute : Attribute {
        public RepositoryIDAttribute(string id) {
            Id = id;
        }

        public string Id { get; }
    }

    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class FromIdlNameAttribute : Attribute {
        public FromIdlNameAttribute(string idlName) {
            IdlName = idlName;
        }

        public string IdlName { get; }
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ThrowsIdlExceptionAttribute : Attribute {
        public ThrowsIdlExceptionAttribute(Type exceptionType) {
            ExceptionType = exceptionType;
        }

        public Type ExceptionType { get; }
    }

    [AttributeUsage(AttributeTargets.Interface)]
    public sealed class InterfaceTypeAttribute : Attribute {
        public InterfaceTypeAttribute(IdlTypeInterface idlType) {
            IdlType = idlType;
        }

        public IdlTypeInterface IdlType { get; }
    }

    public sealed class ObjectIdlTypeAttribute : Attribute {
        public ObjectIdlTypeAttribute(IdlTypeObject idlType) {
            IdlType = idlType;
        }

        public IdlTypeObject IdlType { get; }
    }

    [AttributeUsage(AttributeTargets.Struct | AttributeTargets.Class)]
    public sealed class IdlStructAttribute : Attribute {
    }

    [AttributeUsage(AttributeTargets.Struct | AttributeTargets.Class)]
    public sealed class IdlUnionAttribute : Attribute {
    }

    [AttributeUsage(AttributeTargets.Enum)]
    public sealed class IdlEnumAttribute : Attribute {
    }

    /// <summary>An IDL sequence; nested sequences carry one each, numbered from the outermost (0).</summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class IdlSequenceAttribute : Attribute {
        public IdlSequenceAttribute(long orderNr) {
            OrderNr = orderNr;
        }

        public long OrderNr { get; }
    }

    /// <summary>An IDL array of fixed length; nested arrays carry one each, numbered from the outermost (0).</summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class IdlArrayAttribute : Attribute {
        public IdlArrayAttribute(long orderNr, int firstDimensionSize) {
            OrderNr = orderNr;
            FirstDimensionSize = firstDimensionSize;
        }

        public long OrderNr { get; }

        public int FirstDimensionSize { get; }
    }

    /// <summary>A string mapped from IDL string (not a value type box).</summary>
    public sealed class StringValueAttribute : Attribute {
    }

    /// <summary>Whether a string or char maps IDL wstring/wchar (true) or string/char (false).</summary>
    public sealed class WideCharAttribute : Attribute {
        public WideCharAttribute(bool isAllowed) {
            IsAllowed = isAllowed;
        }

        public bool IsAllowed { get; }
    }

    /// <summary>The fields of the type are marshalled in the order of their ExplicitSerializationOrderNr.</summary>
    [AttributeUsage(AttributeTargets.Struct | AttributeTargets.Class)]
    public sealed class ExplicitSerializationOrderedAttribute : Attribute {
    }

    /// <summary>Position of a field in the marshalled form of its type.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class ExplicitSerializationOrderNr : Attribute {
        public ExplicitSerializationOrderNr(int orderNr) {
            OrderNr = orderNr;
        }

        public int OrderNr { get; }
    }

    /// <summary>
    /// Lets the generated code that writes [ExplicitSerializationOrderNrAttribute(n)] compile beside the code
    /// that writes [ExplicitSerializationOrderNr(n)] and reads typeof(ExplicitSerializationOrderNr).
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ExplicitSerializationOrderNrAttributeAttribute : ExplicitSerializationOrderNr {
        public ExplicitSerializationOrderNrAttributeAttribute(int orderNr) : base(orderNr) {
        }
    }
}
