/*
 * Declares the disposable contract that configuration code uses to reach infrastructure services:
 * querying, starting and stopping them, searching trading offers, and obtaining configurables,
 * config managers and the config container.
 */
using System;
using garvito.ngp.Common;
using omg.org.CosTrading;
using garvito.ru.InfraServer;
using garvito.ru.InfraServer.StructuredConfig;
using garvito.ngp.Application;
using GuiClient;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl
{
    /// <summary>
    /// Extends IDisposable, so the owning ServiceManager releases it from its own Dispose.
    /// </summary>
    public interface IInfraService : IDisposable
    {
        IJunkRepositoryExpander RepositoryExpander { get; }
        ServiceStatus GetServiceStatus(ObjectName name);
        void StartService(ObjectName name, bool withDependencies);
        void StopService(ObjectName name, bool withDependencies);
        Configurable GetConfigurableFor(string service);

        Offer[] FindOffers(string type, string condition, bool federalSearch);

        void Discover(string type);

        bool IsServiceAlive(string name);

        garvito.ru.InfraServer.ConfigManager GetConfigManager(string host);

        IContainerTrans ConfigContainer { get; }
    }
}
