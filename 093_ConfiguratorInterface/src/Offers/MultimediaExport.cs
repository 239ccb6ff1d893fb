/*
 * Declares an export agent service offer with no interface name and no properties.
 */
using ConfiguratorInterface;

namespace Offers
{
	[Offer("IDL:garvito.ru/MMSS/ExportService/MMExportAgent:1.0")]
	public class MultimediaExport : ServiceOffer
	{
		public MultimediaExport()
			: base()
		{
		}
	}
}
