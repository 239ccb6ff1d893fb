using DRAREREX.BusinessLayer.Contracts.Domain;

namespace DRAREREX.BusinessLayer.Contracts
{
    public partial interface IObjectNamingService
    {
        /// <summary>
        /// A component's name with the one of the component holding it, e.g. a notifier's with its host's (the older
        /// rule views: 133 SmsRuleView, 111's automatic rules).
        /// </summary>
        string GetLongDisplayName(INamedComponent component, INamedComponent parent);
    }
}
