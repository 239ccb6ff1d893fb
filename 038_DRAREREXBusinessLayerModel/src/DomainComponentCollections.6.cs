using System;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.CountersServerApi;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.DomainComponentCollections;
using DRAREREX.BusinessLayer.Contracts.Layout;
using DRAREREX.BusinessLayer.Contracts.Lock;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.Index;
using DRAREREX.BusinessLayer.Contracts.Metadata;
using DRAREREX.BusinessLayer.Contracts.Model;
using DRAREREX.BusinessLayer.Contracts.NblServices.Connection;
using DRAREREX.BusinessLayer.Contracts.NblServices.Lock;
using DRAREREX.BusinessLayer.Contracts.NblServices.MeasureData;
using DRAREREX.BusinessLayer.Contracts.NblServices.SyncData;
using DRAREREX.BusinessLayer.Contracts.Principals;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.BusinessLayer.Contracts.Services.Interfaces.DomainComponentCollections.Loaders;
using DRAREREX.BusinessLayer.Contracts.Services.Translation;
using DRAREREX.BusinessLayer.Contracts.Services.Validation.SystemConfigurationValidation;
using DRAREREX.BusinessLayer.Contracts.System;
using DRAREREX.BusinessLayer.Contracts.System.ExternalResources;
using DRAREREX.BusinessLayer.Contracts.System.Integrations.ProtectFromGreatNature;
using DRAREREX.BusinessLayer.Contracts.System.Integrations.TwilioTokenStore;
using DRAREREX.BusinessLayer.Contracts.System.Lists;
using DRAREREX.BusinessLayer.Contracts.System.Notifications;
using DRAREREX.BusinessLayer.Contracts.System.Sources;
using DRAREREX.BusinessLayer.Contracts.Users;
using DRAREREX.BusinessLayer.Model.DomainComponentCollections;
using DRAREREX.BusinessLayer.Model.Licensing;
using DRAREREX.BusinessLayer.Model.NblServices.SyncData;
using DRAREREX.BusinessLayer.Model.Services.DomainComponentCollections;
using DRAREREX.BusinessLayer.Model.Services.Interfaces.DomainComponentCollections.Loaders;
using DRAREREX.BusinessLayer.Model.Services.Validation.SystemConfigurationValidation;
using DRAREREX.BusinessLayer.Model.System.Integrations.ProtectFromGreatNature;
using DRAREREX.BusinessLayer.Model.System.Integrations.Teams;
using DRAREREX.BusinessLayer.Model.System.Integrations.TwilioTokenStore;
using DRAREREX.BusinessLayer.Model.System.SourcesIntegrations.Cameras.Genetec;
using DRAREREX.BusinessLayer.Utility.Discovery.Protocols.ProtectedPerimeter;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.Framework.Utility.Trigger;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.BusinessLayer.Model
{
    public partial class DomainComponentCollections : IDomainComponentCollections, IDisposable
    {
        /// <summary>
        /// Resolves the host identity of this instance: it first asks the system informer for the
        /// instance id, then sends a host request keyed by that id through the component mediator.
        /// It returns null when no handler is registered for the request, so callers must handle
        /// null.
        /// </summary>
        public async Task<IComponentIdentity> GetHostAsync()
        {
            try
            {
                var instanceIdentity =
                    await ServiceLocator.GetInstance<ISystemInstanceInformer>().GetInstanceIdentityAsync();
                // The mediator can only be asked once the instance id is known, because the
                // request message carries that id.
                return await ComponentMediator.Instance.Request<IComponentIdentity>(
                    new HostGuidRequestMessage(instanceIdentity.InstanceId));
            }
            catch (PortableServices.Common.Messenger.HandlerNotFoundException ex)
            {
                // A missing handler is treated as "host unknown" rather than as a failure. Any
                // other exception, including one thrown by the informer, is not caught and reaches
                // the caller.
                Log.Warn("Could not get host instance identity", ex);
                return null;
            }
        }
    }
}
