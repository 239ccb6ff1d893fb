/*
 * Reports whether a Type is a numeric primitive or a nullable wrapper of one.
 */
using System;

namespace DRAREREX.Intellect.DataTypes.Extensions
{
    public static class IsNumericType
    {
        public static bool IsNumeric(this Type type)
        {
            // Type.GetTypeCode returns an enum's underlying integer code, so enum types count as
            // numeric. A null type gives TypeCode.Empty and returns false.
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.SByte:
                case TypeCode.Byte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                case TypeCode.Decimal:
                case TypeCode.Double:
                case TypeCode.Single:
                    return true;

                case TypeCode.Object:
                    // Nullable<T> recurses on T, so int? is numeric and bool? is not.
                    return type.IsGenericType &&
                           type.GetGenericTypeDefinition() == typeof(Nullable<>) &&
                           IsNumeric(Nullable.GetUnderlyingType(type));

                default:
                    return false;
            }
        }
    }
}
