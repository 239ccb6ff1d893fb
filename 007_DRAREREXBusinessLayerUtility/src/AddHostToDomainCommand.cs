/*
 * Adds a host to a domain as a command and reports the outcome through the Executed event. The
 * constructor stores the domain, hostname, address and port. Execute calls the domain's add
 * method, then raises Executed with true on success or false on any exception. The event is raised
 * through an ISynchronizeInvoke obtained from the service locator. ExecuteAsync simply runs
 * Execute synchronously.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.Utility
{
    /// <summary>
    /// Предоставляет функции выполнения команды добавления узла в домен
    /// </summary>
    public class AddHostToDomainCommand : ICommand
    {
        private readonly IDomain _domain;
        private readonly string _host;
        private readonly string _ipaddress;
        private readonly int _port;

        /// <summary>
        /// Конструктор класса AddHostToDomainCommand
        /// </summary>
        /// <param name="domain">Домен добавляемого хоста</param>
        /// <param name="ipaddress">ip-адрес хоста</param>
        /// <param name="host">Hostname хоста</param>
        /// <param name="port">Порт хоста</param>
        public AddHostToDomainCommand(IDomain domain, string host, string ipaddress, int port)
        {
            _domain = domain;
            _host = host;
            _ipaddress = ipaddress;
            _port = port;
        }

        #region Implementation of ICommand

        /// <summary>
        /// Срабатывает после выполнения команды
        /// </summary>
        public event DataEventHandler<bool> Executed;

        /// <summary>
        /// Выполнение команды
        /// </summary>
        public void Execute()
        {
            var invoker = DRAREREX.Framework.Utility.DependencyInjector.ServiceLocator.GetInstanceOrDefault<ISynchronizeInvoke>();

            try
            {
                // A port of zero or less is replaced with 20111, so _port = 0 or -5 becomes 20111,
                // while _port = 8080 is passed unchanged.
                _domain.AddHostToDomain(_host, _ipaddress, _port > 0 ? _port : 20111);

                // The result goes through the invoker rather than being raised directly, so
                // handlers see it in the invoker's context.
                invoker.AsyncMarshalToUIThreadIfRequired(() => Executed.Call(this, true));
            }
            catch (Exception)
            {
                // Any exception is swallowed here, so the only failure signal is false; the
                // exception itself is not logged or rethrown.
                invoker.AsyncMarshalToUIThreadIfRequired(() => Executed.Call(this, false));
            }
        }

        /// <summary>
        /// The token is ignored and the returned task is already completed, because all work
        /// finishes inside Execute.
        /// </summary>
        public Task ExecuteAsync(CancellationToken token = default) { Execute(); return Task.CompletedTask; }

        #endregion
    }
}
