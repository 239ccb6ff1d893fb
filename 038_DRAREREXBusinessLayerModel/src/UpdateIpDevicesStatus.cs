using System;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.Model
{
    /// <summary>
    /// Provides operation to update status of all ipdevices in domain
    /// </summary>
    public class UpdateIpDevicesStatus : ICommand
    {
        #region Fields

        private readonly IDomain _domain;

        #endregion

        #region Constructors

        /// <summary>
        /// Inits UpdateIpDevicesStatus instance
        /// </summary>
        /// <param name="domain">Domain in which you need to update status of contained ipdevices</param>
        public UpdateIpDevicesStatus(IDomain domain)
        {
            _domain = domain;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Executes operation
        /// </summary>
        public Task ExecuteAsync(CancellationToken token = default) { Execute(); return Task.CompletedTask; }

        public void Execute()
        {
            // Devices are updated one at a time. One device failing is recorded and skipped, so
            // the rest are still updated.
            foreach(var ipdev in _domain.Hosts.SelectMany(host => host.IpDevices))
            {
                try
                {
                    ipdev.UpdateState();
                }
                catch (Exception exception)
                {
                    Guard.RegisterException(exception, "[UpdateIpDevicesStatus]: Can't update status");
                }
            }
        }
        #endregion
    }
}
