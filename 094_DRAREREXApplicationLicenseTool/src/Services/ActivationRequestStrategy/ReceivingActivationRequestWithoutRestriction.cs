using DRAREREX.Application.LicenseTool.Contracts;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Application.LicenseTool.Services.ActivationRequestStrategy
{
    /// <summary>
    /// ReceivingActivationRequestWithoutRestriction
    /// </summary>
    public class ReceivingActivationRequestWithoutRestriction : IReceivingActivationRequestStrategy
    {
        private readonly ILicenseBusinessLayerFacade _businessLayerFacade;


        public ReceivingActivationRequestWithoutRestriction(ILicenseBusinessLayerFacade businessLayerFacade)
        {
            _businessLayerFacade = Guard.ArgumentNotNull(businessLayerFacade, "businessLayerFacade");
        }

        /// <summary>
        /// Get request document by product serial number.
        /// </summary>
        public string GetRequest(string productId)
        {
            // Passes the serial number straight to the facade. No MomentQuest restrictions are
            // applied here, unlike in ChooseConfigurationCollectionState.
            return _businessLayerFacade.GetActivationRequestForCurrentDomainConfiguration(productId);
        }
    }
}
