namespace DRAREREX.Reporting.FacePlugin.Contract
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The server list before and after a change of the proxy provider.
    /// </summary>
    public class FaceServiceProxyProviderChandedEventArgs : EventArgs
    {
        public FaceServiceProxyProviderChandedEventArgs(IEnumerable<IFaceServiceProxy> oldServers, IEnumerable<IFaceServiceProxy> newServers)
        {
            OldServers = oldServers;
            NewServers = newServers;
        }

        public IEnumerable<IFaceServiceProxy> OldServers { get; private set; }
        public IEnumerable<IFaceServiceProxy> NewServers { get; private set; }
    }
}
