/*
 * Declares a service offer with interface name HeatMapBuilder and no properties of its own.
 */
namespace Offers
{
	[ConfiguratorInterface.Offer("IDL:garvito.ru/heatMap/HeatMapBuilder:1.0", InterfaceName = "HeatMapBuilder")]
	public class HeatMapBuilder : ConfiguratorInterface.ServiceOffer
	{
		public HeatMapBuilder()
		{
		}
	}
}
