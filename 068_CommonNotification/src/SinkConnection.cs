/*
 * Keeps a notification job that delivers batches to a sink created on a named event consumer
 * channel. SendEvents wraps the bodies into events and queues them, and Dispose shuts the job
 * down.
 */
using System;
using garvito.ngp.Common;
using garvito.ngp.Application;
using garvito.ngp.Common.Logging;
using garvito.ru.Notification;

namespace CommonNotification
{
    public class SinkConnection: IDisposable
    {
        private INotificationJob _job;

        public SinkConnection(IContainer container, string channelName)
        {
            // The job calls this acquire callback when it needs a delegate. The callback looks up
            // the consumer by channel name through the container, creates a sink on it, and
            // returns a delegate that calls PutEvents; failures are logged.
            this._job = NotificationWorkerFactory.CreateJob(null, () =>
            {
                Log.Debug("Creating event sink on event consuner {0} channel. HashCode: {1}", channelName, this.GetHashCode());
                var eventConsumer = new Robust<EventConsumer>(() => (container.FindExternalObject(channelName) as EventConsumer));
                var eventSink = new Robust<EventSink>(() =>
                {
                    EventSink eventSinkRaw = null;
                    eventConsumer.ExecuteMethod(eventConsumerRaw => { eventSinkRaw = eventConsumerRaw.CreateSink(); }, (exeption) => Log.Error("Can't create sink on event consumer {0} channel", channelName));

                    return eventSinkRaw;
                });
                return (events => eventSink.ExecuteMethod(eventSinkRaw => eventSinkRaw.PutEvents(events), (exeption) => Log.Error("Can't put events on event consumer: {0} channel", channelName)));
            });
        }
        
        /// <summary>Sends the bodies as events (see Utility.MakeEvents).</summary>
        public void SendEvents(params object[] events)
        {
            // Dispose sets _job to null, so sending after disposal throws ObjectDisposedException.
            if (this._job != null)
            {
                this._job.Enqueue(Utility.MakeEvents(events));
                return;
            }

            throw new ObjectDisposedException("SinkConnection");
        }

        public void Dispose()
        {
            if (this._job != null)
            {
                this._job.Shutdown();
                this._job = null;
            }
        }
    }
}
