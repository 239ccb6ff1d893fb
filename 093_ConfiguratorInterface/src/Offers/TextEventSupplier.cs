/*
 * Describes an event supplier with a caller-given id. It passes false and a one-element array
 * holding EVENT_TYPE to the base.
 */
using ConfiguratorInterface;

namespace Offers
{
	[Offer("IDL:garvito.ru/Notification/EventSupplier:1.0", InterfaceName = "EventSupplier")]
	public class TextEventSupplier : EventSupplier
	{
		public TextEventSupplier(string id)
			: base(id, false, new string[] { EVENT_TYPE })
		{
		}

		private const string EVENT_TYPE = "IDL:garvito.ru/MMSS/DetectorEvent:1.0";
	}
}
