/*
 * Supplies the rules-container owner details for an IP device: the device itself as parent, the
 * IpDevice owner type, the device's host, and a display name from the naming service. The triggers
 * are passed unchanged to the base class.
 */
using garvito.ngp.BusinessLayer;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.Utility.DependencyInjector;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.Domain;

namespace DRAREREX.System.Configuration.Controllers.Detectors.AutomaticRules
{
    public partial class IpDeviceRulesContainerOwner : RulesContainerOwner
    {
        private readonly IIpDevice _ipDevice;

        public IpDeviceRulesContainerOwner(IIpDevice ipDevice, IEnumerable<IAutomaticRulesTrigger> triggers)
            : base(triggers)
        {
            _ipDevice = ipDevice;
        }

        #region IRulesContainerOwner Members

        public override IFriendlyNamedComponent Parent
        {
            get { return _ipDevice; }
        }

        public override ContainerOwnerType OwnerType
        {
            get { return ContainerOwnerType.IpDevice; }
        }

        public override string GetOwnerName()
        {
            // The naming service is resolved through the service locator on every call rather than
            // once at construction.
            return ServiceLocator.GetInstance<IObjectNamingService>().GetDisplayName(_ipDevice);
        }

        public override IHost GetOwnerHost()
        {
            return _ipDevice.Host;
        }

        #endregion
    }
}
