/*
 * Attribute pairing a class with a CLR type, plus converters between the notification wire types
 * for time spans, timestamps and GUIDs and their .NET counterparts. Describe turns a wire value
 * into the .NET type; Undescribe goes the other way.
 */
using System;

namespace CommonNotification
{
    [AttributeUsage(AttributeTargets.Class)]
    public class DescribedEventAttribute : Attribute
    {
        private Type type;
        /// <summary>Get or set event type CLR type</summary>
        public Type Type { get { return type; } set { type = value; } }

        /// <summary>Constructor</summary>
        /// <param name="type">CLR type for event</param>
        public DescribedEventAttribute(Type type)
        {
            this.type = type;
        }
    }

    public static class DTConverter
    {
        public static TimeSpan Describe(garvito.ru.Notification.TimeSpan x)
        {
            // Round-trips through the string form: Undescribe writes TimeSpan.ToString, and this
            // parses it back.
            return TimeSpan.Parse(x.value);
        }

        public static garvito.ru.Notification.TimeSpan Undescribe(TimeSpan x)
        {
            return new garvito.ru.Notification.TimeSpan(x.ToString());
        }

        /// <summary>The Notification DateTime carries a posix time string in UTC.</summary>
        public static DateTime Describe(garvito.ru.Notification.DateTime x)
        {
            return garvito.ngp.Common.Utils.ParsePosixTime(x.value);
        }

        public static garvito.ru.Notification.DateTime Undescribe(DateTime x)
        {
            // Local times are converted to UTC first, so the posix string is always in UTC.
            return new garvito.ru.Notification.DateTime(garvito.ngp.Common.Utils.ToPosixString(x.ToUniversalTime()));
        }

        public static Guid Describe(garvito.ru.Notification.Guid x)
        {
            return new Guid(x.value);
        }

        public static garvito.ru.Notification.Guid Undescribe(Guid x)
        {
            // Uses the 16-byte array from ToByteArray; Describe builds the Guid back from that
            // value.
            return new garvito.ru.Notification.Guid(x.ToByteArray());
        }
    }
}
