using System;
using System.ComponentModel;

namespace DRAREREX.Framework.UI.Utility
{
    /// <summary>
    /// The older one-argument form of the marshalling calls: a method called off the owner's thread hands itself, with
    /// its argument, to that thread (and waits for it) and returns at once when told true; on the owner's thread it is
    /// told false and goes on.
    /// </summary>
    public static class SyncInvokeCallExtensions
    {
        public static bool SyncMarshalToUIThreadIfRequired<T>(this ISynchronizeInvoke syncInvoke, Action<T> action, T argument)
        {
            if (syncInvoke == null || !syncInvoke.InvokeRequired)
                return false;
            syncInvoke.Invoke(action, new object[] { argument });
            return true;
        }
    }
}
