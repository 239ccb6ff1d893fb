/*
 * Supplies TypeConverter classes that turn dates and typed arrays into display strings and back,
 * plus a reflection-based caster between IDL struct types that share a full name. The date
 * converter reads any string the culture understands but writes one fixed pattern. The generic
 * collection converter joins elements with "; " and splits on ';', so its output reads back into a
 * T array. TypeCast copies field values in serialization order and recurses into nested IDL
 * structs and into arrays of them.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Collections;

namespace CommonNotification
{
    /// <summary>
    /// Преобразователь для типа данных DateTime
    /// унифицированный для .Net и Orbacus 3.2.3 (OMG)
    /// </summary>
    public class DateTimeTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Можно прочитать из произвольной строки
            if (sourceType == typeof(string))
                return true;
            return base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Преобразует строковую в дату
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context,
            System.Globalization.CultureInfo culture, object value)
        {
            if (value == null)
                return null;
            if (value is string)
            {
                string str = (string)value;
                // An empty string yields null instead of reaching DateTime.Parse, which would
                // throw FormatException on it.
                if (str == "")
                    return null;
                // AssumeLocal treats a string with no zone information as local time.
                return DateTime.Parse(str, culture.DateTimeFormat, System.Globalization.DateTimeStyles.AssumeLocal);
            }
            return base.ConvertFrom(context, culture, value);

        }

        /// <summary>
        /// Преобразование даты в строку
        /// Не зависит от DataTimeFormat текущей културы
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context,
            System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                // The pattern is fixed to year-month-day, 24-hour time and six fractional digits
                // whatever the culture's date pattern is. Only the ':' time separator comes from
                // the culture. The value must be a DateTime, or the cast throws
                // InvalidCastException.
                return ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss.ffffff", culture.DateTimeFormat);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    /// <summary>
    /// а) Переопределено ConvertTo для вывода типизированного массива
    /// в виде "a; b; c"
    /// б) CreateInstance для типизированного массива
    /// </summary>
    public class BasicCollectionTypeConverter<T> : TypeConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            // Можно преобразовать в строку
            return destinationType == typeof(string);
        }

        /// <summary>
        /// Calling ToString on each element gives {1, 2, 3} as "1; 2; 3" and an empty collection as
        /// "". The value must implement ICollection.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context,
            System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            StringBuilder result = new StringBuilder();
            bool isFirst = true;
            foreach (object o in (ICollection)value)
            {
                if (isFirst)
                {
                    isFirst = false;
                }
                else
                {
                    result.Append("; ");
                }
                result.Append(o.ToString());
            }
            return result.ToString();
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string);
        }

        public override object ConvertFrom(ITypeDescriptorContext context,
            System.Globalization.CultureInfo culture, object value)
        {
            string[] parts = ((string)value).Split(';');
            // Splitting an empty string gives one empty piece, so "" becomes an empty array, which
            // matches what ConvertTo writes for an empty collection. Otherwise "1; 2; 3" with T as
            // int splits into "1", " 2", " 3", and each piece is trimmed and passed to
            // Convert.ChangeType.
            if (parts.Length == 1 && parts[0] == "")
            {
                return new T[] { };
            }
            T[] result = new T[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                result[i] = (T)Convert.ChangeType(parts[i].Trim(), typeof(T));
            }
            return result;
        }
    }

    /// <summary>
    /// Shows an array only as its element type name and length, such as "Foo[3]". It offers no
    /// conversion back from a string.
    /// </summary>
    public class CollectionTypeConverter : TypeConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
        {
            return destType == typeof(string);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
        {
            Type t = value.GetType().GetElementType();
            string s;
            // For element types that implement IDescribedEvent, the label is the CORBA TypeCode
            // name of the type returned by their parameterless ToEvent method, taken from the ORB
            // singleton.
            if (t.GetInterface(typeof(IDescribedEvent).FullName) != null)
            {
                System.Reflection.MethodInfo mi = t.GetMethod("ToEvent", new Type[0]);
                omg.org.CORBA.TypeCode tc = omg.org.CORBA.OrbServices.GetSingleton().create_tc_for_type(mi.ReturnType);
                s = tc.name();
            }
            else
            {
                s = t.Name;
            }
            return s + '[' + ((Array)value).Length.ToString() + ']';
        }
    }

    /// <summary>
    /// Преобразование структуры в структуру
    /// </summary>
    public static class TypeCast
    {
        /// <summary>
        /// Pairs fields by ExplicitSerializationOrderNr, not by name. Both types must have the same
        /// public field count, or InvalidCastException is thrown. Every field needs the attribute,
        /// and the order numbers must run from zero to count minus one, because they index fs_in
        /// and fs_out.
        /// </summary>
        private static void Convert(object o_in, object o_out)
        {
            Type t_in = o_in.GetType();
            Type t_out = o_out.GetType();

            System.Reflection.FieldInfo[] flds_in = t_in.GetFields();
            System.Reflection.FieldInfo[] flds_out = t_out.GetFields();

            if (flds_in.Length != flds_out.Length)
                throw new InvalidCastException();

            System.Reflection.FieldInfo[] fs_in = new System.Reflection.FieldInfo[flds_in.Length];
            System.Reflection.FieldInfo[] fs_out = new System.Reflection.FieldInfo[flds_out.Length];

            for (int i = 0; i < flds_in.Length; ++i)
            {
                // Reflection does not guarantee the order GetFields returns fields in, so each
                // side is placed by its own order number.
                Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr attr = (Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr)
                    flds_in[i].GetCustomAttributes(typeof(Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr), false)[0];
                fs_in[attr.OrderNr] = flds_in[i];
                attr = (Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr)
                    flds_out[i].GetCustomAttributes(typeof(Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr), false)[0];
                fs_out[attr.OrderNr] = flds_out[i];
            }

            for (int i = 0; i < fs_in.Length; ++i)
            {
                object o = fs_in[i].GetValue(o_in);
                object o2;
                // A value whose runtime type carries IdlStructAttribute is rebuilt as a new
                // instance of the output field's type and filled recursively.
                if (o.GetType().GetCustomAttributes(typeof(Ch.Elca.Iiop.Idl.IdlStructAttribute), false).Length > 0)
                {
                    o2 = Activator.CreateInstance(fs_out[i].FieldType);
                    Convert(o, o2);
                }
                else if (o is Array)
                {
                    Array fo = (Array)o;
                    Type et = fs_out[i].FieldType.GetElementType();
                    // Only the first element decides whether the array holds IDL structs. An empty
                    // array just becomes an empty array of the output element type.
                    if (fo.Length == 0)
                    {
                        o2 = Array.CreateInstance(et, 0);
                    }
                    else if (fo.GetValue(0).GetType().GetCustomAttributes(typeof(Ch.Elca.Iiop.Idl.IdlStructAttribute), false).Length > 0)
                    {
                        Array n = Array.CreateInstance(et, fo.Length);
                        for (int j = 0; j < n.Length; ++j)
                        {
                            object el = Activator.CreateInstance(et);
                            Convert(fo.GetValue(j), el);
                            n.SetValue(el, j);
                        }
                        o2 = n;
                    }
                    else
                    {
                        // Arrays of other elements are assigned as the same array object, so input
                        // and output share it.
                        o2 = o;
                    }
                }
                else
                {
                    o2 = o;
                }

                // o_out is boxed, so SetValue changes the object the caller holds.
                fs_out[i].SetValue(o_out, o2);
            }
        }

        /// <summary>
        /// Returns the value unchanged when it is already T. A different Type with the same full
        /// name, such as one loaded from another assembly, is copied field by field. Any other type
        /// throws InvalidCastException.
        /// </summary>
        public static T Cast<T>(object any) where T : struct, Ch.Elca.Iiop.Idl.IIdlEntity
        {
            if (any == null)
                throw new NullReferenceException();

            Type type_in = any.GetType();
            if (type_in == typeof(T))
                return (T)any;

            if (type_in.FullName != typeof(T).FullName)
                throw new InvalidCastException();

            // Filling the boxed copy lets Convert's reflection writes survive until the unbox
            // below.
            object o = (T)Activator.CreateInstance(typeof(T));
            Convert(any, o);

            return (T)o;
        }

        public static T[] CastArray<T>(object any) where T : struct, Ch.Elca.Iiop.Idl.IIdlEntity
        {
            if (any == null)
                throw new NullReferenceException();

            Type type_in = any.GetType();
            if (type_in == typeof(T[]))
                return (T[])any;

            // Each element then goes through Cast, so mismatched element Types are converted one
            // by one.
            if (!type_in.IsArray || type_in.GetElementType().FullName != typeof(T).FullName)
                throw new InvalidCastException();

            Array a = (Array)any;
            T[] fo = new T[a.Length];
            for (int i = 0; i < fo.Length; ++i)
            {
                fo[i] = Cast<T>(a.GetValue(i));
            }

            return fo;
        }

        public static T Cast<T>(omg.org.CORBA.Any any) where T : struct, Ch.Elca.Iiop.Idl.IIdlEntity
        {
            if (any == null)
                throw new NullReferenceException();

            return Cast<T>(any.Value);
        }

        public static T[] CastArray<T>(omg.org.CORBA.Any any) where T : struct, Ch.Elca.Iiop.Idl.IIdlEntity
        {
            if (any == null)
                throw new NullReferenceException();

            return CastArray<T>(any.Value);
        }
    }
}
