/*
 * Describes an observer service offer built from an id and a telemetry control value, both
 * supplied by the caller at construction.
 */
namespace Offers
{
	[ConfiguratorInterface.Offer("IDL:garvito.ru/Equipment/Observer:1.0", InterfaceName = "Observer")]
	public class TagAndTrackPro : ConfiguratorInterface.ServiceOffer
	{
		public TagAndTrackPro(string id, string telemetryControl)
			:base(id)
		{
			this.telemetry_control = telemetryControl;
		}

		[ConfiguratorInterface.Property(true)]
		public string telemetry_control;
	}
}
