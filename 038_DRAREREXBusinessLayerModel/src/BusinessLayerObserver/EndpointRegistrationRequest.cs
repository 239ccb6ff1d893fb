/*
 * Carries one request to register or unregister, as IsRegistration says, a list of endpoints for a
 * host.
 */
using System.Collections.Generic;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.Model.BusinessLayerObserver
{
	internal class EndpointRegistrationRequest
	{
		public bool IsRegistration { get; set; }
		public IHost Host { get; set; }
		public List<string> Endpoints { get; set; }
	}
}
