/*
 * Describes an I/O device event supplier that adds a joystick-support flag. It passes its id and
 * false to the EventSupplier base.
 */
namespace Offers
{
	[ConfiguratorInterface.Offer("IDL:garvito.ru/Notification/EventSupplier:1.0", InterfaceName = "EventSupplier")]
	public class IoDeviceOffer : EventSupplier
	{
		public IoDeviceOffer(string id, bool supportsJoystick)
			: base(id, false)
		{
			this.supportsJoystick = supportsJoystick;
		}


		[ConfiguratorInterface.Property]
		public bool supportsJoystick = false;
	}
}
