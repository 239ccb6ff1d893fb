using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.Domain;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Configuration.Controllers.Detectors.AutomaticRules
{
    /// <summary>
    /// The older rules owner (IpDeviceRulesContainerOwner): made from the components whose events trigger its rules,
    /// it names its parent component, its kind, its display name and the host that keeps its rules; this base names
    /// none of them.
    /// </summary>
    public partial class RulesContainerOwner
    {
        protected RulesContainerOwner(IEnumerable<IAutomaticRulesTrigger> triggers)
        {
            Triggers = triggers;
        }

        /// <summary>The components whose events trigger the rules (older owners only).</summary>
        protected IEnumerable<IAutomaticRulesTrigger> Triggers { get; }

        /// <summary>The rules container the older owner was made from (older owners only).</summary>
        public RulesContainer RulesContainer { get; protected set; }

        public virtual IFriendlyNamedComponent Parent => null;

        public virtual ContainerOwnerType OwnerType => ContainerOwnerType.Camera;

        public virtual string GetOwnerName()
        {
            return MacroName;
        }

        public virtual IHost GetOwnerHost()
        {
            return null;
        }
    }
}
