/*
 * Exposes a settable collection of face service proxies and a Changed event that subscribers can
 * follow.
 */
namespace DRAREREX.Reporting.FacePlugin.Contract
{
    using System;
    using System.Collections.Generic;

    public interface IFaceServiceProxyProvider
    {
        IEnumerable<IFaceServiceProxy> Services { get; set; }

        event EventHandler<FaceServiceProxyProviderChandedEventArgs> Changed;
    }
}
