/*
 * Looks up this system instance's identity, then sends a host request carrying its instance id
 * through the component mediator and returns the identity that comes back. If no handler is
 * registered for that request, the exception is logged as a warning and the method returns null.
 */
using System;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.Framework.Utility.DependencyInjector;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.Model
{
    public partial class DomainComponentCollections : IDomainComponentCollections, IDisposable
    {
        public async Task<IComponentIdentity> GetHostAsync()
        {
            try
            {
                var instanceIdentity =
                    await ServiceLocator.GetInstance<ISystemInstanceInformer>().GetInstanceIdentityAsync();
                // Depends on the instance identity fetched just above, so the two awaits must stay
                // in this order.
                return await ComponentMediator.Instance.Request<IComponentIdentity>(
                    new HostGuidRequestMessage(instanceIdentity.InstanceId));
            }
            catch (PortableServices.Common.Messenger.HandlerNotFoundException ex)
            {
                Log.Warn("Could not get host instance identity", ex);
                // Callers must treat a null result as "host unknown".
                return null;
            }
        }
    }
}
