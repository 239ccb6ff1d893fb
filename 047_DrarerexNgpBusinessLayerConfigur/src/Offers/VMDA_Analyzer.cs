/*
 * Declares a StateControl offer for the analyzer. It passes an empty first argument to the base,
 * along with the given default state and connector.
 */
using System;
using ConfiguratorInterface;

namespace Offers
{
	[OfferAttribute("IDL:garvito.ru/Notification/StateControl:1.0", InterfaceName = "StateControl")]
	public class VMDA_Analyzer : StateControl
	{
		public VMDA_Analyzer(Boolean defaultState, string connector)
			: base(string.Empty, defaultState, connector) {}
	}
}
