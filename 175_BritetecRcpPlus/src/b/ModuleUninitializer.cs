/*
 * Keeps a process-wide stack of EventHandler callbacks and runs them all when the current
 * AppDomain unloads or the process exits. The static constructor creates the lock and then the
 * single instance, whose constructor subscribes SingletonDomainUnload to both events. AddHandler
 * pushes handlers under the lock, and the unload handler enumerates them under the same lock.
 * Because Stack enumerates from the top, the most recently added handler runs first.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Security;
using System.Threading;

namespace b
{
	class ModuleUninitializer : System.Collections.Stack
	{
		[SecuritySafeCritical]
		internal void AddHandler(EventHandler handler)
		{
			// Records whether Monitor.Enter took the lock, so the finally block exits only a lock
			// that is actually held.
			bool set = false;
            RuntimeHelpers.PrepareConstrainedRegions();
			try 
			{
                RuntimeHelpers.PrepareConstrainedRegions();
				Monitor.Enter(lock_object, ref set);
                // Prepares the delegate ahead of time so it can be invoked in the constrained
                // unload path.
                RuntimeHelpers.PrepareDelegate(handler);
				Push(handler);
			}
			finally
			{
				if(set)
					Monitor.Exit(lock_object);
			}
		}

		[SecurityCritical]
        static ModuleUninitializer()
		{
			// The lock is created before the instance, so it already exists once the instance is
			// reachable through _ModuleUninitializer.
			lock_object = new Object();
			_ModuleUninitializer = new ModuleUninitializer ();
		}

		[SecuritySafeCritical]
		private ModuleUninitializer()
		{
			EventHandler eh = new System.EventHandler(this.SingletonDomainUnload);
			System.AppDomain.CurrentDomain.DomainUnload += eh;
			System.AppDomain.CurrentDomain.ProcessExit += eh;
			
		}

        [PrePrepareMethod()]
        [SecurityCritical]
        private void SingletonDomainUnload(Object source, EventArgs arguments)
		{
			bool __gc = false;
          
            RuntimeHelpers.PrepareConstrainedRegions();
			try 
			{
                RuntimeHelpers.PrepareConstrainedRegions();
				Monitor.Enter(lock_object, ref __gc);
				// The lock is held while every handler runs, so an AddHandler call from another
				// thread waits until all of them finish.
				System.Collections.IEnumerator se = GetEnumerator(); 
				try { 
					while(se.MoveNext())
					{
						((System.EventHandler)se.Current).Invoke(source, arguments);
					}
				} 
				finally { 
					System.IDisposable disposable = se as System.IDisposable; 
					if (disposable != null) { 
						disposable.Dispose(); 
					} 
				}
			}
			finally
			{
				if(__gc)
					Monitor.Exit(lock_object);
			}
		}

		private static object lock_object;
		internal static ModuleUninitializer _ModuleUninitializer ;
	}
} // namespace b
