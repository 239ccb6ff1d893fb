using garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Configuration.Controllers.Detectors.AutomaticRules
{
    /// <summary>
    /// The older detectors tab's form: the rules of one sensor of the device, as its rules container gives them.
    /// </summary>
    public partial class IpDeviceRulesContainerOwner
    {
        public IpDeviceRulesContainerOwner(IIpDevice ipDevice, RulesContainer rulesContainer)
            : this(ipDevice, new[] { rulesContainer.GetAutomaticRules() })
        {
            RulesContainer = rulesContainer;
        }
    }
}
