/*
 * Describes a storage service offer. The named constructor leaves id empty and passes the friendly
 * name on, where ServiceOffer turns null into an empty string.
 */
namespace Offers
{
	[ConfiguratorInterface.Offer("IDL:garvito.ru/MMSS/Storage:1.0", InterfaceName = "MultimediaStorage")]
	public class MultimediaStorage : ConfiguratorInterface.ServiceOffer
	{
		public MultimediaStorage()
			: base()
		{
		}

		public MultimediaStorage(string friendlyName)
			: base(string.Empty, friendlyName)
		{
		}
	}
}
