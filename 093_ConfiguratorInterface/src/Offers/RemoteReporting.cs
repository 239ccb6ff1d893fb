/*
 * Declares GSM and e-mail notifier service offers, each with no interface name and no properties
 * of its own.
 */
using ConfiguratorInterface;

namespace Offers
{
	[Offer("IDL:garvito.ru/RemoteReporting/GSMNotifier:1.0")]
	public class GSMModule : ServiceOffer
	{
		public GSMModule()
			: base()
		{
		}
	}

	[Offer("IDL:garvito.ru/RemoteReporting/EMailNotifier:1.0")]
	public class EMailModule : ServiceOffer
	{
		public EMailModule()
			: base()
		{
		}
	}
}
