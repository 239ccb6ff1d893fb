using System;
using System.Collections.Generic;

namespace CommonNotification
{
    public partial class EventSet
    {
        /// <summary>
        /// The value a member of an event takes in its table (see MakeColumn): the text of a sequence
        /// or array, the CLR DateTime, TimeSpan or Guid of the Notification structs, and any other value
        /// as it is.
        /// </summary>
        private object ConvertObject(object value)
        {
            if (value == null)
            {
                return DBNull.Value;
            }
            if (value is garvito.ru.Notification.DateTime)
            {
                return DTConverter.Describe((garvito.ru.Notification.DateTime)value);
            }
            if (value is garvito.ru.Notification.TimeSpan)
            {
                return DTConverter.Describe((garvito.ru.Notification.TimeSpan)value);
            }
            if (value is garvito.ru.Notification.Guid)
            {
                return DTConverter.Describe((garvito.ru.Notification.Guid)value);
            }
            Array array = value as Array;
            if (array != null)
            {
                List<string> items = new List<string>();
                foreach (object item in array)
                {
                    items.Add(Convert.ToString(ConvertObject(item)));
                }
                return "[" + string.Join(", ", items.ToArray()) + "]";
            }
            return value;
        }
    }
}
