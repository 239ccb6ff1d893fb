/*
 * Receives notifications through sinks and passes them by type to a derived notifier. The base
 * constructor registers the object as "EventConsumer" in the application container and makes a
 * child container. Each sink that CreateSink builds stays in that child container until Destroy
 * removes it. The generic subclass turns the untyped CallNotify into a typed Notify call.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

using garvito.ngp.Application;
using garvito.ngp.Common.Serialization;
using garvito.ru.Notification;

namespace NotificationManager
{
    public abstract class BaseNotifier : BaseCorbaService, EventConsumer
    {
        protected IContainerNamed theAppContainer;
        private IContainerTrans trans;
        internal abstract void CallNotify(object theNotification);

        public BaseNotifier(IContainerNamed theAppContainer)
        {
            this.theAppContainer = theAppContainer;
            trans = theAppContainer.CreateContainer();

            // Every instance is added under the same "EventConsumer" name.
            theAppContainer.Add("EventConsumer", this);
        }

        private static XmlSerializer tc_serializer = new XmlSerializer(typeof(TypeCodeContainer), new XmlRootAttribute("types"));

        public EventSink CreateSink()
        {
            CommonNotificationSink sink = new CommonNotificationSink(this);
            // Adding the sink to the child container keeps it held until Destroy is called with
            // it.
            trans.Add(sink);

            return sink;
        }

        public bool Expandable
        {
            get { return false; }
        }

        public void Destroy(CommonNotificationSink sink)
        {
            trans.Remove(sink);
        }        
    }

    public abstract class BaseNotifier<TMessage> : BaseNotifier 
    {
        protected internal abstract void Notify(TMessage theMessage);

        public BaseNotifier(IContainerNamed theAppContainer) : base(theAppContainer)
        {
        }

        internal override void CallNotify(object theNotification)
        {
            // A null notification or one of another type fails this test and is dropped without
            // error.
            if (theNotification is TMessage)
            {
                Notify((TMessage)theNotification);
            }
        }
    }
}
