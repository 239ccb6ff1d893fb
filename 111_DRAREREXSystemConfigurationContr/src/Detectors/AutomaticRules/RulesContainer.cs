/*
 * Holds one automatic rules trigger, hands it back on request and gives it a display name. The
 * name comes from the naming service resolved through the service locator, and only when the
 * trigger is also a friendly-named component; otherwise the name is an empty string.
 */
namespace DRAREREX.System.Configuration.Controllers.Detectors.AutomaticRules
{
    using BusinessLayer.Contracts.Domain;
    using Framework.BaseUtils;
    using Framework.Utility;
    using Framework.Utility.DependencyInjector;
    using garvito.ngp.BusinessLayer;

    public class RulesContainer
    {
        private readonly IAutomaticRulesTrigger _rulesTrigger;

        public RulesContainer(IAutomaticRulesTrigger rulesTrigger)
        {
            // Guard.ArgumentNotNull hands back the checked argument, which is stored.
            _rulesTrigger = Guard.ArgumentNotNull(rulesTrigger, "rulesTrigger");
        }

        /// <summary>
        /// Gets automatic rules
        /// </summary>
        public IAutomaticRulesTrigger GetAutomaticRules()
        {
            return _rulesTrigger;
        }

        /// <summary>
        /// Get display name
        /// </summary>
        public string GetDisplayName()
        {
            var friendlyNamedComponent = _rulesTrigger as IFriendlyNamedComponent;

            if (friendlyNamedComponent != null)
            {
                // The naming service is resolved on each call, not cached.
                var service = ServiceLocator.GetInstance<BusinessLayer.Contracts.IObjectNamingService>();
                return service.GetDisplayName(friendlyNamedComponent);
            }

            return string.Empty;
        }
    }
}
