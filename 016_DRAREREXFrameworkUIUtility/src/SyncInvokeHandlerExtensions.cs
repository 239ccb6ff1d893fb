using System;
using System.ComponentModel;

namespace DRAREREX.Framework.UI.Utility
{
    /// <summary>
    /// The older event-handler form of the marshalling extensions: a handler called off the owner's thread hands
    /// itself, with its arguments, to that thread and returns at once when told true; on the owner's thread it is told
    /// false and goes on.
    /// </summary>
    public static class SyncInvokeHandlerExtensions
    {
        /// <summary>The handed call runs before this returns.</summary>
        public static bool SyncMarshalToUIThreadIfRequired<T1, T2>(this ISynchronizeInvoke syncInvoke, Action<T1, T2> handler, T1 sender, T2 e)
        {
            return marshal(syncInvoke, handler, new object[] { sender, e }, true);
        }

        /// <summary>The handed call is queued; this returns at once.</summary>
        public static bool AsyncMarshalToUIThreadIfRequired<T1, T2>(this ISynchronizeInvoke syncInvoke, Action<T1, T2> handler, T1 sender, T2 e)
        {
            return marshal(syncInvoke, handler, new object[] { sender, e }, false);
        }

        private static bool marshal(ISynchronizeInvoke syncInvoke, Delegate handler, object[] args, bool wait)
        {
            if (syncInvoke == null || !syncInvoke.InvokeRequired)
                return false;
            if (wait)
                syncInvoke.Invoke(handler, args);
            else
                syncInvoke.BeginInvoke(handler, args);
            return true;
        }
    }
}
