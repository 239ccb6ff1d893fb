using System;
using System.ComponentModel;

namespace DRAREREX.Framework.UI.Utility
{
    /// <summary>
    /// The event-handler form of SyncInvokeExtensions.SyncMarshalToUIThreadIfRequired: a handler called on another
    /// thread runs itself again on the owner's thread and returns.
    /// </summary>
    public static class SyncInvokeHandlerExtensions
    {
        /// <summary>
        /// On another thread than the owner's, runs the handler there (waiting for it) and tells true, so the caller
        /// returns; on the owner's thread tells false and the caller goes on.
        /// </summary>
        public static bool SyncMarshalToUIThreadIfRequired<TArgs>(this ISynchronizeInvoke syncInvoke, Action<object, TArgs> handler, object sender, TArgs e)
        {
            if (syncInvoke == null || !syncInvoke.InvokeRequired)
                return false;

            syncInvoke.Invoke(handler, new object[] { sender, e });
            return true;
        }
    }
}
