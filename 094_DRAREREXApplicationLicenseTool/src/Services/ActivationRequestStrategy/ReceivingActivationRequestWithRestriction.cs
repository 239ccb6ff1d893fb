using System.Collections.Generic;
using DRAREREX.Application.LicenseTool.Contracts;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Application.LicenseTool.Services.ActivationRequestStrategy
{
    /// <summary>
    /// ReceivingActivationRequestWithRestriction class
    /// </summary>
    public class ReceivingActivationRequestWithRestriction 
                : IReceivingActivationRequestStrategy
    {
        private readonly ILicenseBusinessLayerFacade _businessLayerFacade;
        private readonly IEnumerable<IHostRestriction> _enabledRestrictions;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="businessLayerFacade">Business layer facade</param>
        /// <param name="enabledRestrictions">Restrictions</param>
        public ReceivingActivationRequestWithRestriction(
            ILicenseBusinessLayerFacade businessLayerFacade,
            IEnumerable<IHostRestriction> enabledRestrictions)
        {
            // Both arguments are checked in the constructor, so a missing dependency fails when
            // the strategy is built and not on the first request.
            _enabledRestrictions = enabledRestrictions
                                        .ArgumentNotNull("enabledRestrictions");

            _businessLayerFacade = businessLayerFacade
                                        .ArgumentNotNull("businessLayerFacade");
        }


        /// <summary>
        /// GetRequest method
        /// </summary>
        /// <param name="productId">Product id</param>
        /// <returns>Generated license request</returns>
        public string GetRequest(string productId)
        {
            // Every request uses the same restriction set fixed at construction; only the product
            // id changes between calls.
            return _businessLayerFacade
                        .GetActivationRequestForSpecificRestrictions(
                                        _enabledRestrictions, productId);
        }
    }
}
