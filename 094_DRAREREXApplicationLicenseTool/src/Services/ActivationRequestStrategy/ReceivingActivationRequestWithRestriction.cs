/*
 * Builds an activation request for a product by handing a fixed set of enabled domain
 * restrictions, together with the product id, to the license business layer. Both dependencies are
 * passed through ArgumentNotNull once in the constructor and kept read-only, so GetRequest only
 * forwards each call and returns the business layer's string as it comes back.
 */
using System.Collections.Generic;
using DRAREREX.Application.LicenseTool.Contracts;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Application.LicenseTool.Services.ActivationRequestStrategy
{
    /// <summary>
    /// ReceivingActivationRequestWithRestriction class
    /// </summary>
    internal class ReceivingActivationRequestWithRestriction 
                : IReceivingActivationRequestStrategy
    {
        private readonly ILicenseBusinessLayerProvider _businessLayerFacade;
        private readonly IEnumerable<IDomainRestriction> _enabledRestrictions;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="businessLayerFacade">Business layer facade</param>
        /// <param name="enabledRestrictions">Restrictions</param>
        public ReceivingActivationRequestWithRestriction(
            ILicenseBusinessLayerProvider businessLayerFacade,
            IEnumerable<IDomainRestriction> enabledRestrictions)
        {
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
            // Nothing is cached here: each call asks the business layer again, with the same
            // restrictions and the product id given.
            return _businessLayerFacade
                        .GetActivationRequest(
                                        _enabledRestrictions, productId);
        }
    }
}
