/*
 * Declares a service offer with interface name ACFADevice and no fields.
 */
namespace Offers
{
	[ConfiguratorInterface.Offer("IDL:garvito.ru/acfa/ACFA:1.0", InterfaceName = "ACFADevice")]
	public class ACFADevice : ConfiguratorInterface.ServiceOffer
	{
		public ACFADevice()
		{
		}
	}
}
