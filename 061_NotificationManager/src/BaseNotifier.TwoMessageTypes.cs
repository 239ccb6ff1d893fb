/*
 * Dispatches an untyped notification from CallNotify to whichever of two typed Notify overloads,
 * implemented by subclasses, matches its runtime type.
 */
namespace NotificationManager {
    using System;
    using garvito.ngp.Application;
    using CommonNotification;

    public abstract class BaseNotifier<TMessage1, TMessage2> : BaseNotifier
    {
        protected internal abstract void Notify(TMessage1 theMessage);
        protected internal abstract void Notify(TMessage2 theMessage);
        public BaseNotifier(IContainerNamed theAppContainer): base(theAppContainer)
        {}
        internal override void CallNotify(Object theNotification)
        {
            // Both checks run, and a notification matching neither type is ignored.
            if (theNotification is TMessage1)
                Notify((TMessage1)theNotification);
            if (theNotification is TMessage2)
                Notify((TMessage2)theNotification);
        }
    }
}
