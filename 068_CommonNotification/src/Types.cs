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
            // The value is a text form that TimeSpan.Parse accepts, such as "1.02:03:04". Any
            // other text throws FormatException.
            return TimeSpan.Parse(x.value);
        }
    }
}
