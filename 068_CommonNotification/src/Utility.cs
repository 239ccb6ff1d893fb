using garvito.ru.Notification;

namespace CommonNotification
{
    public class Utility
    {
        /// <summary>
        /// Builds an event with the single subject and a final flag of false, distributed scope by
        /// default.
        /// </summary>
        public static _Event MakeEvent(string type, string subject, object obj, EEventScope scope=EEventScope.ems_Distributed)
        {
            return new _Event(scope, type, new string[] { subject }, obj, false);
        }
    }
}
