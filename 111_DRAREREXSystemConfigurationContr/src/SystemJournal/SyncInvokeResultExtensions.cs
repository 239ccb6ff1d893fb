namespace DRAREREX.System.Configuration.Controllers.SystemJournal
{
    using global::System;
    using global::System.ComponentModel;

    /// <summary>
    /// The older, result-giving form of 016's marshalling extensions that SystemJournalDataService calls: off the
    /// owner's thread the call is queued there and true is returned; on the owner's thread (or with no synchronizer)
    /// nothing runs and false is returned, so the caller goes on itself. Found before 016's void forms of the same
    /// parameters because it stands in the caller's namespace.
    /// </summary>
    internal static class SyncInvokeResultExtensions
    {
        public static bool AsyncMarshalToUIThreadIfRequired(this ISynchronizeInvoke syncInvoke, Action action)
        {
            return marshal(syncInvoke, action, new object[0]);
        }

        public static bool AsyncMarshalToUIThreadIfRequired<T>(this ISynchronizeInvoke syncInvoke, Action<T> action, T argument)
        {
            return marshal(syncInvoke, action, new object[] { argument });
        }

        private static bool marshal(ISynchronizeInvoke syncInvoke, Delegate action, object[] args)
        {
            if (syncInvoke == null || !syncInvoke.InvokeRequired)
                return false;
            syncInvoke.BeginInvoke(action, args);
            return true;
        }
    }
}
