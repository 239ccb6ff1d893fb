/*
 * Wraps a native root handle identified by a Guid. The root is prepared with Initialize, then
 * holds gRPC connections keyed by domain, can refresh a domain's token, and can change its log
 * level or drop its logs.
 */
using System;
using System.Collections.Generic;

namespace DRAREREX.BusinessLayer.Contracts.MonitorContainer
{
    public interface ICorbaRoot : IDisposable
    {
        Guid Id { get; }
        IntPtr Handle { get; }
        void Initialize();

        void AddGrpcConnection(string domain, string grpcUrl, Dictionary<string, string> metadata, string authenticationRealm, string certificate, bool tunelledMmTransportOnly);
        void UpdateGrpcCredentials(string domain, string tokenKey, string tokenValue);
        void RemoveGrpcConnection(string domain);
        void ChangeLogLevel(int logLevel);
        void DropLogs();
    }
}
