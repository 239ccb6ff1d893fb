/*
 * A configuration store keyed by node name: values and streams are read, saved or removed per
 * node, with an optional synchronous save. Subscribers hear of changed nodes and of a broken
 * connection to the sponsor host.
 */
using System;
using System.IO;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    public interface IApplicationConfiguration : IDisposable
    {
        event EventHandler ConnectionToSponsorHostBroken;

        object GetNodeValue(string node);

        Stream GetNodeStream(string node);

        void SaveNodeValue(string node, object value, bool saveSync = false);

        void SaveNodeStream(string node, Stream stream, bool saveSync = false);

        void RemoveNode(string node, bool sync = false);

        event DataEventHandler<string> Changed;
    }
}
