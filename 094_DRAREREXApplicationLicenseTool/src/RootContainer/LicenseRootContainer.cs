/*
 * Root container for the license tool. On top of the base services it adds a DomainManager proxy
 * bound to this container, and it supplies a LicenseSecurityManager. The proxy's lifetime follows
 * the base service cycle: it is created in CreateServicesAsync and cleared in ResetServices.
 */
using System.Threading.Tasks;
using DRAREREX.Application.LicenseTool.Contracts;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Model;
using DRAREREX.BusinessLayer.NblServices;
using DRAREREX.BusinessLayer.Security;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Application.LicenseTool.RootContainer
{
    internal class LicenseRootContainer : BaseRootContainer, ILicenseRootContainer
    {
        public LicenseRootContainer(ConnectionNode connectionNode)
            : base(connectionNode)
        {
        }

        #region Services

        public DRAREREX.BusinessLayer.Contracts.Services.IDomainManagerProxy DomainManager { get; private set; }

        #endregion

        #region Overrided methods

        /// <summary>
        /// The base services are awaited first. Only then is DomainManager built, with this
        /// container passed in.
        /// </summary>
        protected override async Task CreateServicesAsync()
        {
            await base.CreateServicesAsync();
            DomainManager = new DomainManagerProxy(this);
        }

        /// <summary>
        /// After the base reset, DomainManager is set back to null so that no proxy outlives its
        /// services. It stays null until CreateServicesAsync runs again.
        /// </summary>
        protected override void ResetServices()
        {
            base.ResetServices();
            DomainManager = null;
        }

        #endregion

        /// <summary>
        /// Returns a security manager bound to this container, typed for ILicenseRootContainer.
        /// </summary>
        protected override IBaseSecurityManager CreateSecurityManager()
        {
            return new LicenseSecurityManager(this);
        }
    }

    internal class LicenseSecurityManager : BaseSecurityManager<ILicenseRootContainer>
    {
        public LicenseSecurityManager(ILicenseRootContainer root) : base(root)
        {
        }
    }
}
