using DRAREREX.Application.LicenseTool.Contracts;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Application.LicenseTool.Services.ActivationRequestStrategy
{
    /// <summary>
    /// ReceivingActivationRequestWithoutRestriction
    /// </summary>
    internal class ReceivingActivationRequestWithoutRestriction : IReceivingActivationRequestStrategy
    {
        private readonly ILicenseBusinessLayerProvider _businessLayerFacade;


        public ReceivingActivationRequestWithoutRestriction(ILicenseBusinessLayerProvider businessLayerFacade)
        {
            _businessLayerFacade = Guard.ArgumentNotNull(businessLayerFacade, "businessLayerFacade");
        }

        /// <summary>
        /// Get request document by product serial number.
        /// </summary>
        public string GetRequest(string productId)
        {
            // Passes the serial number to the provider with the domain's configured restrictions,
            // as ChooseConfigurationCollectionState does.
            return _businessLayerFacade.GetActivationRequest(_businessLayerFacade.GetDomainRestrictionsByDomainRestrictions(), productId);
        }
    }
}
