using System;
using garvito.ngp.Application;
using garvito.ngp.Common;

namespace garvito.ngp.BusinessLayer.Impl
{
    /// <summary>
    /// The business layer of the domain whose naming service answers at address:port. Everything it shows is read
    /// from the server through the IDL interfaces: the domain from the host agent, each host's cameras, zones and
    /// VMDA databases from the naming service, and the cameras' events from the host's event supplier.
    /// </summary>
    public class Root : IRoot
    {
        private IContainer _container;
        private DomainImpl _domain;

        public Root(string address, int port)
        {
            _container = CorbaUtils.InitCorbaClient(address, port);
            try
            {
                _domain = new DomainImpl(_container);
            }
            catch
            {
                _container.Dispose();
                throw;
            }
        }

        /// <summary>
        /// An empty host is this machine, port 0 the platform's naming port (NGP_PORT_BASE). The log level comes
        /// before the log file, as the newer root takes them: a named file opens the log at that level, else the
        /// level changes the log's threshold; TRACE, finer than any level the log has, logs everything.
        /// </summary>
        public static IRoot CreateRoot(string host, int port, string logLevel, string logFile)
        {
            Utils.ELogLevel level;
            if (!Enum.TryParse(logLevel, true, out level))
                level = Utils.ELogLevel.LOG_LEVEL_DEBUG;
            if (!string.IsNullOrEmpty(logFile))
                Utils.InitLogger(logFile, level);
            else if (!string.IsNullOrEmpty(logLevel))
                Utils.ChangeLogLevel(level);
            return new Root(string.IsNullOrEmpty(host) ? "127.0.0.1" : host, port == 0 ? Utils.TaoMainPort : port);
        }

        public IDomain Domain
        {
            get { return _domain; }
        }

        /// <summary>
        /// Closes the domain and the connection; the driver descriptions set up for this root (155's
        /// RepositoryManagerTestInitializer, which needs a root) go with it, so the next root can have its own.
        /// </summary>
        public void Dispose()
        {
            Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.RepositoryManagerTestInitializer.Deinitialize();
            if (_domain != null)
            {
                _domain.Dispose();
                _domain = null;
            }
            if (_container != null)
            {
                _container.Dispose();
                _container = null;
            }
        }
    }
}
