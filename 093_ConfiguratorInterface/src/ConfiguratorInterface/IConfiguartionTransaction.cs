/*
 * Contract for a configuration transaction bracketed by Begin and Commit or Rollback. It gathers
 * local change sets per host, shared change sets per role, service stop, start and restart
 * operations, and custom data, and each TryAdd method reports whether the item was accepted. The
 * TryGet methods read packets back by host or role and service name. A separate event and flag
 * expose single-commit mode.
 */
using garvito.ru.InfraServer;
using garvito.ru.InfraServer._New;
using System;
using System.Collections.Generic;
using omg.org.CosNaming;


namespace ConfiguratorInterface
{
    public interface IConfiguartionTransaction
    {
        event EventHandler SingleTransactionCommited;
        /// <summary>
        /// Starts new transaction.
        /// </summary>
        void Begin();
        /// <summary>
        /// Commits transaction.
        /// </summary>
        void Commit();

        void Rollback();

        bool TryAddLocalChangeSet(string hostName, SChangeSet changeset);

        bool TryAddSharedChangeSet(string roleName, SChangeSet changeset);

        bool TryAddStopOperation(NameComponent[] theName, bool withDependencies);

        bool TryAddStartOperation(NameComponent[] theName, bool withDependencies);

        bool TryAddRestartOperation(NameComponent[] theName);

        /// <summary>
        /// Unlike the other TryAdd members, this one returns a List&lt;T&gt; rather than a bool.
        /// </summary>
        List<T> TryAddCustomData<T>(string uniqueId, List<T> customData) where T : class;
        
        
        bool TryGetLocalChangeSet(string hostName, NameComponent[] serviceName, out SConfigPacket packet);

        bool TryGetSharedChangeSet(string roleName, NameComponent[] serviceName, out SConfigPacket packet);

        bool TryGetServiceStatus(string name, out ServiceStatus status);
        
        bool IsSingleCommitTransactionActivated { get; }

    }
}
