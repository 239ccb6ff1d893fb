using DRAREREX.Framework.BaseUtils.Logging;

using System;
using System.ComponentModel;

namespace DRAREREX.Framework.UI.Utility
{
    /// <summary>
    /// Методы-расширения для гарантированного запуска процедур из определённого потока.
    /// </summary>
    /// <remarks>
    /// Ранее они назывались MarshalToUIThreadIfRequired и AsyncMarshalToUIThreadIfRequired и были методами-расширениями Control.
    /// </remarks>
    [Obsolete("https://docs.microsoft.com/en-us/archive/msdn-magazine/2011/february/msdn-magazine-parallel-computing-it-s-all-about-the-synchronizationcontext")]
    public static class SyncInvokeExtensions
    {
        /// <summary>
        /// Выполняет переданные действия из потока, который обслуживает управляющий элемент, в разделе ссоздания которого находится исполняемый код.
        /// </summary>
        /// <param name="syncInvoke">Управляющий элемент, с которым синхронизируется выполнение (задаёт, из потока какого управляющего элемента будет происходить вызов).</param>
        /// <param name="action">Выполняемые действия.</param>
        public static void SyncMarshalToUIThreadIfRequired(this ISynchronizeInvoke syncInvoke, Action action)
        {
            // Blocks until the action has run on the owner's thread.
            invokeIfRequired(syncInvoke, action, new object[0], true);
        }

        /// <summary>
        /// Асинхронно выполняет переданные действия из потока, который обслуживает управляющий элемент, в разделе ссоздания которого находится исполняемый код.
        /// </summary>
        /// <param name="syncInvoke">Управляющий элемент, с которым синхронизируется выполнение (задаёт, из потока какого управляющего элемента будет происходить вызов).</param>
        /// <param name="action">Выполняемые действия.</param>
        public static void AsyncMarshalToUIThreadIfRequired(this ISynchronizeInvoke syncInvoke, Action action)
        {
            // Returns at once when a switch of thread is needed. If the caller is already on the
            // owner's thread, the action runs synchronously right away.
            invokeIfRequired(syncInvoke, action, new object[0], false);
        }

        /// <summary>
        /// As AsyncMarshalToUIThreadIfRequired(action), passing argument to the action.
        /// </summary>
        public static void AsyncMarshalToUIThreadIfRequired<T>(this ISynchronizeInvoke syncInvoke, Action<T> action, T argument)
        {
            invokeIfRequired(syncInvoke, action, new object[] { argument }, false);
        }

        /// <summary>
        /// The form 083's and 119's older commands call: off the owner's thread it runs action(argument) there, waits
        /// for it and returns true; on the owner's thread, or with no synchronizer, it runs nothing and returns false,
        /// so the caller goes on itself.
        /// </summary>
        public static bool SyncMarshalToUIThreadIfRequired<T>(this ISynchronizeInvoke syncInvoke, Action<T> action, T argument)
        {
            if (syncInvoke == null || !syncInvoke.InvokeRequired)
            {
                return false;
            }
            invokeIfRequired(syncInvoke, action, new object[] { argument }, true);
            return true;
        }

        /// <summary>
        /// As AsyncMarshalToUIThreadIfRequired, but the action is never dropped: with no
        /// synchronizer, or when it cannot take the call (e.g. its handle is gone), the action runs
        /// on the calling thread.
        /// </summary>
        public static void AsyncMarshalToUIThreadIfRequiredCallActionAlways(this ISynchronizeInvoke syncInvoke, Action action)
        {
            invokeAlways(syncInvoke, action, new object[0]);
        }

        public static void AsyncMarshalToUIThreadIfRequiredCallActionAlways<T>(this ISynchronizeInvoke syncInvoke, Action<T> action, T argument)
        {
            invokeAlways(syncInvoke, action, new object[] { argument });
        }

        private static void invokeAlways(ISynchronizeInvoke syncInvoke, Delegate action, object[] args)
        {
            try
            {
                if (syncInvoke != null && syncInvoke.InvokeRequired)
                {
                    syncInvoke.BeginInvoke(new Action(() => runLogged(action, args)), new object[0]);
                    return;
                }
            }
            catch (Exception ex)
            {
                Log.Warn(ex, "The action could not be marshalled and runs on the calling thread.");
            }
            runLogged(action, args);
        }

        private static void runLogged(Delegate action, object[] args)
        {
            try
            {
                action.DynamicInvoke(args);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error executing action.");
            }
        }

        /// <summary>
        /// Выполняет переданные действия из потока, который обслуживает управляющий элемент, в разделе ссоздания которого находится исполняемый код.
        /// </summary>
        /// <param name="syncInvoke">Управляющий элемент, с которым синхронизируется выполнение (задаёт, из потока какого управляющего элемента будет происходить вызов).</param>
        /// <param name="action">Выполняемые действия.</param>
        /// <param name="args">Аргументы для передачи в метод.</param>
        /// <param name="sync">Определяет, выполнить действия синхронно или асинхронно.</param>
        private static void invokeIfRequired(ISynchronizeInvoke syncInvoke, Delegate action, object[] args, bool sync)
        {
            if (syncInvoke == null)
            {
                Log.Error("SyncInvoke is null, action will be ignored.");

                return;
            }
            
            try
            {
                if (syncInvoke.InvokeRequired)
                {
                    // The wrapper catches inside the UI-thread call, so an exception from a
                    // BeginInvoke call, which no caller observes, is logged instead of lost.
                    Action a = () =>
                    {
                        try
                        {
                            action.DynamicInvoke(args);
                        }
                        catch (Exception ex)
                        {
                            Log.Error(ex, "Error executing action.");
                        }
                    };

                    if (sync)
                    {
                        syncInvoke.Invoke(a, new object[0]);
                    }
                    else
                    {
                        syncInvoke.BeginInvoke(a, new object[0]);
                    }
                }
                else
                {
                    // An exception thrown on this path reaches the outer catch wrapped by
                    // DynamicInvoke in a TargetInvocationException.
                    action.DynamicInvoke(args);
                }
            }
            catch (Exception ex)
            {
                // Logs the calling thread's stack, because a failure of Invoke or BeginInvoke, for
                // example when the control's handle has gone, would otherwise show only the
                // marshalling frames.
                Log.Error(ex, "Exception during Invoke call. \n---Stack trace start\n" + Environment.StackTrace + "\n---Stack trace end");
            }
        }

        private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext(nameof(SyncInvokeExtensions));
    }
}
