/*
 * Base for remoted services. InitializeLifetimeService returns null, so the remoting lease never
 * expires, and containers end a service only by disconnecting it. Subscribers to Touched receive
 * an increment: 0 on Touch, +1 on Lock and -1 on Unlock. A container uses these to track last use
 * and a lock count for idle collection. A static exit event lets any service signal shutdown of
 * the process.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Threading;
using Ch.Elca.Iiop;
using Ch.Elca.Iiop.Idl;
using omg.org.CosNaming;
using garvito.ru.InfraServer;

namespace garvito.ngp.Application {
    public abstract class BaseCorbaService : MarshalByRefObject, IDisposable {
        private TouchServiceDelegate _touched;

        private static AutoResetEvent exit_event = null;

        #region IDisposable Members

        public virtual void Dispose() {
        }

        #endregion

        public BaseCorbaService() {
        }

        public override object InitializeLifetimeService() {
            return null; // life forever in this process
        }

        /// <summary>
        /// The Synchronized accessors lock on the instance, so concurrent subscribe and unsubscribe
        /// calls do not race.
        /// </summary>
        internal event TouchServiceDelegate Touched {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
                _touched += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                _touched -= value;
            }
        }

        protected virtual void Touch() {
            if (_touched != null) {
                _touched.Invoke(this, 0);
            }
        }

        internal void Lock() {
            if (_touched != null) {
                _touched.Invoke(this, 1);
            }
        }

        internal void Unlock() {
            if (_touched != null) {
                _touched.Invoke(this, -1);
            }
        }

        /// <summary>
        /// Each read creates a new KeepLock for this service.
        /// </summary>
        protected IDisposable Keep {
            get { return new KeepLock(this); }
        }

        internal static void RegisterExitEvent(AutoResetEvent _exit_event) {
            exit_event = _exit_event;
        }

        /// <summary>
        /// Throws unless RegisterExitEvent was called before.
        /// </summary>
        protected static void ShutdownService() {
            if (exit_event != null) {
                exit_event.Set();
            }
            else {
                throw new ApplicationException("Service not initialized");
            }
        }
    }
}
