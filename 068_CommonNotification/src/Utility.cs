using garvito.ru.Notification;

namespace CommonNotification
{
    public class Utility
    {
        /// <summary>
        /// Builds an event with the single subject and a final flag of false, domain-wide scope by
        /// default.
        /// </summary>
        public static _Event MakeEvent(string type, string subject, object obj, EEventScope scope=EEventScope.SCOPE_DOMAIN)
        {
            return new _Event(scope, type, new string[] { subject }, obj, false);
        }

        /// <summary>
        /// Each body becomes an event typed by the repository id of its type code, with an empty
        /// subject; bodies that already are events stay as they are.
        /// </summary>
        public static _Event[] MakeEvents(object[] bodies)
        {
            _Event[] events = new _Event[bodies.Length];
            for (int i = 0; i < bodies.Length; i++)
            {
                events[i] = bodies[i] is _Event
                    ? (_Event)bodies[i]
                    : MakeEvent(omg.org.CORBA.OrbServices.GetSingleton().create_tc_for(bodies[i]).id(), string.Empty, bodies[i]);
            }
            return events;
        }
    }
}
